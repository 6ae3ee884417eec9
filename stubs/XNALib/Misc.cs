// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALib
{
    public static class Misc
    {
        /// <summary>
        /// Breaks the text into lines no wider than maxLineWidth in this font, at spaces where
        /// possible; a word wider than a line is split between characters. Existing line breaks are
        /// kept. Null gives an empty string.
        /// </summary>
        public static string WrapText(SpriteFont font, string text, float maxLineWidth)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;

            StringBuilder result = new StringBuilder();
            string[] paragraphs = text.Replace("\r\n", "\n").Split('\n');
            for (int p = 0; p < paragraphs.Length; p++)
            {
                if (p > 0)
                    result.Append('\n');

                StringBuilder line = new StringBuilder();
                foreach (string word in paragraphs[p].Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (font.MeasureString(candidate).X <= maxLineWidth)
                    {
                        line.Clear();
                        line.Append(candidate);
                        continue;
                    }

                    // The word does not fit on this line: close the line, then place the word on
                    // the next ones, splitting it if it is wider than a whole line.
                    if (line.Length > 0)
                    {
                        result.Append(line).Append('\n');
                        line.Clear();
                    }
                    foreach (char c in word)
                    {
                        if (line.Length > 0 && font.MeasureString(line.ToString() + c).X > maxLineWidth)
                        {
                            result.Append(line).Append('\n');
                            line.Clear();
                        }
                        line.Append(c);
                    }
                }
                result.Append(line);
            }
            return result.ToString();
        }

        /// <summary>A rectangle of the given size centred on the point.</summary>
        public static Rectangle RectFromCenter(Vector2 center, int width, int height)
        {
            return new Rectangle((int)(center.X - width / 2f), (int)(center.Y - height / 2f), width, height);
        }

        /// <summary>
        /// A new StringBuilder holding the text with the characters at the two indices swapped, e.g.
        /// ("dgo", 1, 2) gives "dog". The argument is left untouched.
        /// </summary>
        public static StringBuilder SwapCharacters(StringBuilder text, int idx1, int idx2)
        {
            StringBuilder swapped = new StringBuilder(text.ToString());
            char c = swapped[idx1];
            swapped[idx1] = swapped[idx2];
            swapped[idx2] = c;
            return swapped;
        }
    }
}

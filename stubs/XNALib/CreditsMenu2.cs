// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNALib
{
    /// <summary>
    /// Scrolling credits: titles and credit lines, each centred, rise from the bottom of the area
    /// to its top. Escape, or the last line leaving the area, calls OnExit.
    /// </summary>
    public class CreditsMenu2 : IActiveState
    {
        private const float ScrollSpeed = 50f; // pixels per second
        private const int LineGap = 6;

        private class Line
        {
            public string Text;
            public bool IsTitle;
            public Vector2 Location; // relative to the top of the list
            public int Height;
        }

        /// <summary>The screen to go back to.</summary>
        public IActiveState Parent;

        private readonly SpriteBatch SpriteBatch;
        private readonly Rectangle Area;
        private readonly Texture2D Background;
        private readonly SpriteFont CreditFont, TitleFont;
        private readonly List<Line> Lines = new List<Line>();
        private float ListHeight;
        private float ScrollOffset;

        public CreditsMenu2(IActiveState parent, SpriteBatch spriteBatch, Rectangle area, Texture2D background, string creditFontName, string titleFontName)
        {
            Parent = parent;
            SpriteBatch = spriteBatch;
            Area = area;
            Background = background;
            CreditFont = Common.str2Font(creditFontName);
            TitleFont = Common.str2Font(titleFontName);
        }

        /// <summary>Adds a title line (an empty title adds a blank line of title height).</summary>
        public void AddCreditTitle(string title)
        {
            Lines.Add(new Line { Text = title, IsTitle = true });
        }

        public void AddCredit(string credit)
        {
            Lines.Add(new Line { Text = credit, IsTitle = false });
        }

        /// <summary>
        /// Lays the lines out one under the other, each centred in the area, and starts the scroll
        /// with the first line just below the area.
        /// </summary>
        public void SetLocations()
        {
            float y = 0;
            foreach (Line line in Lines)
            {
                SpriteFont font = line.IsTitle ? TitleFont : CreditFont;
                float width = font.MeasureString(line.Text).X;
                line.Height = font.LineSpacing;
                line.Location = new Vector2((int)(Area.X + (Area.Width - width) / 2f), y);
                y += line.Height + LineGap;
            }
            ListHeight = y;
            ScrollOffset = 0;
        }

        /// <summary>Called on Escape and when the credits have scrolled past; the base does nothing.</summary>
        public virtual void OnExit()
        {
        }

        /// <summary>Top of the list on screen.</summary>
        private float ListTop
        {
            get { return Area.Bottom - ScrollOffset; }
        }

        public virtual void Update(GameTime gameTime)
        {
            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Escape))
            {
                OnExit();
                return;
            }

            ScrollOffset += ScrollSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (ListTop + ListHeight < Area.Top)
                OnExit();
        }

        public virtual void Draw()
        {
            if (Background != null)
                SpriteBatch.Draw(Background, Area, Color.White);

            float top = ListTop;
            foreach (Line line in Lines)
            {
                float y = top + line.Location.Y;
                // Only lines inside the area are drawn.
                if (y + line.Height < Area.Top || y > Area.Bottom || line.Text.Length == 0)
                    continue;
                SpriteFont font = line.IsTitle ? TitleFont : CreditFont;
                SpriteBatch.DrawString(font, line.Text, new Vector2(line.Location.X, (int)y), line.IsTitle ? Color.Goldenrod : Color.White);
            }
        }
    }
}

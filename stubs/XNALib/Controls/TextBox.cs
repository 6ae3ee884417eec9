// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNALib.Controls
{
    /// <summary>
    /// A one-line text field. A left click inside gives it the keyboard focus (and takes it from
    /// the other text boxes), a click outside takes it away. The focused box takes the keys
    /// pressed each frame: typed characters pass the filter and MaxLength, Back deletes.
    /// </summary>
    public class TextBox : IControl
    {
        public delegate void OnTextChanged(TextBox textBox, string oldText, string newText);

        public enum eCaptionLocation
        {
            /// <summary>Left of the box, right-aligned against it.</summary>
            Left,
            /// <summary>Under the box, centred.</summary>
            Bottom
        }

        public enum eTextLocation
        {
            Center,
            MiddleRight
        }

        public enum eTextFilter
        {
            /// <summary>Anything that can be typed.</summary>
            None,
            /// <summary>Letters only, as in a player's name.</summary>
            KatakanaLetters,
            /// <summary>
            /// A whole number with an optional minus sign, kept within MinIntValue..MaxIntValue. '-'
            /// flips the sign and '+' drops it, so the text is always empty or a number.
            /// </summary>
            optSigned
        }

        private const int TextMargin = 6;

        /// <summary>Raised whenever Text changes, by typing or by assignment.</summary>
        public event OnTextChanged TextChanged;

        public StringBuilder Caption;
        public Color CaptionColor = Color.White;
        public eCaptionLocation CaptionLocation = eCaptionLocation.Left;
        public eTextLocation TextLocation = eTextLocation.Center;
        public eTextFilter TextFilter = eTextFilter.None;
        public Color ForeColor = Color.Black;
        public Color BGColor = Color.White;
        public int MaxLength = int.MaxValue;
        public int MinIntValue = int.MinValue;
        public int MaxIntValue = int.MaxValue;
        public bool HasFocus;
        public bool IsVisible { get; set; }

        private readonly Texture2D Texture;
        private string m_Text = string.Empty;
        private Rectangle m_AABB;

        public TextBox(Rectangle area, string texture)
        {
            m_AABB = area;
            Texture = Common.str2Tex(texture);
            IsVisible = true;
        }

        public Rectangle AABB
        {
            get { return m_AABB; }
        }

        /// <summary>
        /// The text, never null. An assigned value goes through the same filter as typed text
        /// (letters only, or a number kept within its bounds) and is cut to MaxLength.
        /// </summary>
        public string Text
        {
            get { return m_Text; }
            set
            {
                string newText = Filter(value);
                if (newText == m_Text)
                    return;
                string oldText = m_Text;
                m_Text = newText;
                if (TextChanged != null)
                    TextChanged(this, oldText, newText);
            }
        }

        /// <summary>Adds the box to ControlMgr's controls (once).</summary>
        public void AddToControls()
        {
            if (!ControlMgr.Instance.Controls.Contains(this))
                ControlMgr.Instance.Controls.Add(this);
        }

        public void Update(GameTime gameTime)
        {
            if (!IsVisible)
            {
                HasFocus = false;
                return;
            }

            Mouse2 mouse = InputMgr.Instance.Mouse;
            if (mouse != null && mouse.LeftButtonIsPressed)
            {
                if (Collision.PointIsInRect(mouse.Location, AABB))
                {
                    foreach (TextBox other in ControlMgr.Instance.Controls.OfType<TextBox>())
                        other.HasFocus = false;
                    HasFocus = true;
                }
                else
                {
                    HasFocus = false;
                }
            }

            if (!HasFocus)
                return;

            foreach (Keys key in InputMgr.Instance.Keyboard.GetAllPressedKeys())
            {
                if (key == Keys.Back)
                {
                    if (m_Text.Length > 0)
                        Text = m_Text.Substring(0, m_Text.Length - 1);
                }
                else
                {
                    Type(InputMgr.KeyToString(key));
                }
            }
        }

        private void Type(string typed)
        {
            if (typed.Length == 0)
                return;

            if (TextFilter == eTextFilter.optSigned)
            {
                if (typed == "-")
                {
                    if (m_Text.Length > 0)
                        Text = m_Text.StartsWith("-") ? m_Text.Substring(1) : "-" + m_Text;
                    return;
                }
                if (typed == "+")
                {
                    Text = m_Text.TrimStart('-');
                    return;
                }
                if (!typed.All(char.IsDigit))
                    return;
            }
            else if (TextFilter == eTextFilter.KatakanaLetters && !typed.All(char.IsLetter))
            {
                return;
            }

            if (m_Text.Length + typed.Length > MaxLength)
                return;
            Text = m_Text + typed;
        }

        private string Filter(string text)
        {
            switch (TextFilter)
            {
                case eTextFilter.None:
                    break;
                case eTextFilter.KatakanaLetters:
                    text = new string(text.Where(char.IsLetter).ToArray());
                    break;
                case eTextFilter.optSigned:
                    text = FilterNumber(text);
                    break;
                default:
                    throw new CaseStatementMissingException();
            }
            if (text.Length > MaxLength)
                text = text.Substring(0, Math.Max(0, MaxLength));
            return text;
        }

        /// <summary>Keeps the sign and the digits, and brings the number within the bounds.</summary>
        private string FilterNumber(string text)
        {
            text = text.Trim();
            bool negative = text.StartsWith("-");
            string digits = new string(text.Where(char.IsDigit).ToArray());
            if (digits.Length == 0)
                return string.Empty;

            long value;
            if (!long.TryParse(digits, NumberStyles.None, CultureInfo.InvariantCulture, out value))
                value = long.MaxValue;
            if (negative)
                value = -value;
            if (value < MinIntValue)
                value = MinIntValue;
            if (value > MaxIntValue)
                value = MaxIntValue;
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public void Draw()
        {
            if (!IsVisible)
                return;
            SpriteBatch sb = ControlMgr.Instance.SpriteBatch;
            SpriteFont font = Common.str2Font("XNALib/Default");

            sb.Draw(Common.White1px, AABB, BGColor);
            sb.Draw(Texture, AABB, Color.White);

            // The text, with a caret after it while the box has the focus.
            string shown = HasFocus ? m_Text + "|" : m_Text;
            Vector2 size = font.MeasureString(shown.Length > 0 ? shown : " ");
            float y = AABB.Y + (AABB.Height - size.Y) / 2f;
            float x;
            switch (TextLocation)
            {
                case eTextLocation.Center:
                    x = AABB.X + (AABB.Width - size.X) / 2f;
                    break;
                case eTextLocation.MiddleRight:
                    x = AABB.Right - TextMargin - size.X;
                    break;
                default:
                    throw new CaseStatementMissingException();
            }
            sb.DrawString(font, shown, new Vector2((int)x, (int)y), ForeColor);

            if (Caption == null || Caption.Length == 0)
                return;
            Vector2 captionSize = font.MeasureString(Caption);
            Vector2 captionPos;
            switch (CaptionLocation)
            {
                case eCaptionLocation.Left:
                    captionPos = new Vector2(AABB.X - 8 - captionSize.X, AABB.Y + (AABB.Height - captionSize.Y) / 2f);
                    break;
                case eCaptionLocation.Bottom:
                    captionPos = new Vector2(AABB.X + (AABB.Width - captionSize.X) / 2f, AABB.Bottom + 4);
                    break;
                default:
                    throw new CaseStatementMissingException();
            }
            sb.DrawString(font, Caption, new Vector2((int)captionPos.X, (int)captionPos.Y), CaptionColor);
        }
    }
}

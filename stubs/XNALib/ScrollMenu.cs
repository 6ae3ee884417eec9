// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNALib
{
    public delegate void OnSelectChoice(ScrollChoice choice);
    public delegate void OnSelectionChanged(ScrollChoice oldChoice, ScrollChoice newChoice);

    /// <summary>One line of a ScrollMenu: a caption, and optionally a list of values to step through.</summary>
    public class ScrollChoice
    {
        public string Name;
        public string Caption;
        public List<string> Values;
        /// <summary>Anything the menu's owner wants to keep with the choice.</summary>
        public object Tag;

        private int m_SelectedValueIdx;

        internal ScrollChoice(string name, string caption, string[] values)
        {
            Name = name;
            Caption = caption;
            Values = new List<string>(values);
        }

        /// <summary>The value shown, or null when the choice has no values.</summary>
        public string SelectedValue
        {
            get
            {
                if (Values.Count == 0)
                    return null;
                return Values[Maths.Clamp(m_SelectedValueIdx, 0, Values.Count - 1)];
            }
        }

        /// <summary>Shows the value at this index; an index outside the values throws.</summary>
        public void SetSelectedIdx(int idx)
        {
            if (idx < 0 || idx >= Values.Count)
                throw new ArgumentOutOfRangeException("idx", string.Format("Choice \"{0}\" has no value {1}.", Name, idx));
            m_SelectedValueIdx = idx;
        }

        /// <summary>Steps the value by one, wrapping around at both ends.</summary>
        internal void StepValue(int step)
        {
            if (Values.Count == 0)
                return;
            m_SelectedValueIdx = ((Maths.Clamp(m_SelectedValueIdx, 0, Values.Count - 1) + step) % Values.Count + Values.Count) % Values.Count;
        }
    }

    /// <summary>
    /// A keyboard menu: a vertical list of choices. Up and Down move the selection (wrapping),
    /// Left and Right step the selected choice's value, Enter selects it; with AllowToSelectByIdx
    /// the keys 1..9 select the first nine choices directly. A list taller than the area scrolls.
    /// </summary>
    public class ScrollMenu : IActiveState
    {
        private const int ChoiceSpacing = 16;
        private const int MarkerMargin = 7;
        private const int ValueGap = 24;

        /// <summary>Raised when a choice is selected (Enter, or its number key).</summary>
        public event OnSelectChoice SelectChoice;
        /// <summary>Raised when Up, Down or a number key moves the selection to another choice.</summary>
        public event OnSelectionChanged SelectionChanged;

        public List<ScrollChoice> Choices = new List<ScrollChoice>();
        /// <summary>Drawn over the whole menu area before the choices; may be null.</summary>
        public Texture2D Texture;
        /// <summary>The screen to go back to.</summary>
        public IActiveState Parent;
        /// <summary>When true the keys 1..9 select choice 0..8.</summary>
        public bool AllowToSelectByIdx;

        private readonly SpriteBatch SpriteBatch;
        private readonly SpriteFont Font;
        private readonly int Width, Height, X, Y, ValueOffsetX;
        private int m_SelectedIdx = -1;
        private int FirstShownIdx;

        /// <param name="width">Width of the menu's area (from the screen's left edge).</param>
        /// <param name="height">Height of the menu's area (from the screen's top edge).</param>
        /// <param name="x">Left edge of the captions.</param>
        /// <param name="y">Top of the first caption.</param>
        /// <param name="valueOffsetX">Distance from a caption's left edge to where its value is drawn.</param>
        public ScrollMenu(SpriteBatch spriteBatch, string fontName, int width, int height, int x, int y, int valueOffsetX = 300)
        {
            SpriteBatch = spriteBatch;
            Font = Common.str2Font(fontName);
            Width = width;
            Height = height;
            X = x;
            Y = y;
            ValueOffsetX = valueOffsetX;
        }

        /// <summary>
        /// The selected choice's index. Below zero wraps to the last choice, past the end to the
        /// first; with no choices it is -1.
        /// </summary>
        public int SelectedIdx
        {
            get
            {
                if (m_SelectedIdx >= Choices.Count)
                    return Choices.Count > 0 ? 0 : -1;
                return m_SelectedIdx;
            }
            set
            {
                if (value < 0)
                    m_SelectedIdx = Choices.Count - 1;
                else if (value >= Choices.Count)
                    m_SelectedIdx = Choices.Count > 0 ? 0 : -1;
                else
                    m_SelectedIdx = value;
            }
        }

        private ScrollChoice SelectedChoice
        {
            get { return SelectedIdx == -1 ? null : Choices[SelectedIdx]; }
        }

        /// <summary>Adds a choice at the end; the first choice added becomes selected.</summary>
        public void AddChoice(string name, string caption, params string[] values)
        {
            Choices.Add(new ScrollChoice(name, caption, values));
            if (m_SelectedIdx < 0 || m_SelectedIdx >= Choices.Count)
                m_SelectedIdx = 0;
        }

        private int LineHeight
        {
            get { return Font.LineSpacing + ChoiceSpacing; }
        }

        /// <summary>How many choices fit between Y and the bottom of the area.</summary>
        private int ShownCount
        {
            get { return Math.Max(1, (Height - Y) / LineHeight); }
        }

        private void MoveSelection(int newIdx)
        {
            ScrollChoice oldChoice = SelectedChoice;
            SelectedIdx = newIdx;
            ScrollChoice newChoice = SelectedChoice;
            if (oldChoice != newChoice && SelectionChanged != null)
                SelectionChanged(oldChoice, newChoice);
        }

        public virtual void Update(GameTime gameTime)
        {
            KeyboardHelper keyboard = InputMgr.Instance.Keyboard;
            if (Choices.Count == 0)
                return;

            if (keyboard.IsPressed(Keys.Up))
                MoveSelection(SelectedIdx - 1);
            if (keyboard.IsPressed(Keys.Down))
                MoveSelection(SelectedIdx + 1);

            ScrollChoice selected = SelectedChoice;
            if (selected != null)
            {
                if (keyboard.IsPressed(Keys.Left))
                    selected.StepValue(-1);
                if (keyboard.IsPressed(Keys.Right))
                    selected.StepValue(1);
            }

            if (AllowToSelectByIdx)
            {
                for (int i = 0; i < 9 && i < Choices.Count; i++)
                {
                    if (keyboard.IsPressed(Keys.D1 + i))
                    {
                        MoveSelection(i);
                        RaiseSelectChoice();
                        return;
                    }
                }
            }

            if (keyboard.IsPressed(Keys.Enter))
                RaiseSelectChoice();
        }

        private void RaiseSelectChoice()
        {
            ScrollChoice selected = SelectedChoice;
            if (selected != null && SelectChoice != null)
                SelectChoice(selected);
        }

        /// <summary>Keeps the selected choice within the shown part of the list.</summary>
        private void ScrollToSelection()
        {
            int shown = ShownCount;
            int idx = SelectedIdx;
            if (idx < 0)
            {
                FirstShownIdx = 0;
                return;
            }
            if (idx < FirstShownIdx)
                FirstShownIdx = idx;
            else if (idx >= FirstShownIdx + shown)
                FirstShownIdx = idx - shown + 1;
            FirstShownIdx = Maths.Clamp(FirstShownIdx, 0, Math.Max(0, Choices.Count - shown));
        }

        /// <summary>
        /// Where the values' column starts, from the captions' left edge: ValueOffsetX, or further
        /// right when a caption with values is wider, so no value is drawn over its caption.
        /// </summary>
        private int ValueColumnX()
        {
            float widest = 0;
            foreach (ScrollChoice choice in Choices)
                if (choice.Values.Count > 0)
                    widest = Math.Max(widest, Font.MeasureString(choice.Caption).X);
            return Math.Max(ValueOffsetX, (int)Math.Ceiling(widest) + ValueGap);
        }

        /// <summary>
        /// Draws the background texture (if any), then the shown choices: the selected one on a
        /// goldenrod marker, values as "&lt; value &gt;" in a column ValueOffsetX right of the captions.
        /// </summary>
        public virtual void Draw()
        {
            if (Texture != null)
                SpriteBatch.Draw(Texture, new Rectangle(0, 0, Width, Height), Color.White);

            ScrollToSelection();
            int shown = ShownCount;
            int valueX = ValueColumnX();
            int selectedIdx = SelectedIdx;
            for (int i = FirstShownIdx; i < Choices.Count && i < FirstShownIdx + shown; i++)
            {
                ScrollChoice choice = Choices[i];
                Vector2 captionPos = new Vector2(X, Y + (i - FirstShownIdx) * LineHeight);
                string value = choice.SelectedValue;
                string valueText = value == null ? null : string.Format("< {0} >", value);

                if (i == selectedIdx)
                {
                    Vector2 size = Font.MeasureString(choice.Caption);
                    float right = captionPos.X + size.X;
                    if (valueText != null)
                        right = Math.Max(right, captionPos.X + valueX + Font.MeasureString(valueText).X);
                    Rectangle marker = new Rectangle(
                        (int)captionPos.X - MarkerMargin,
                        (int)captionPos.Y - MarkerMargin,
                        (int)(right - captionPos.X) + MarkerMargin * 2,
                        Font.LineSpacing + MarkerMargin * 2);
                    SpriteBatch.Draw(Common.White1px50Trans, marker, Color.Goldenrod);
                }

                SpriteBatch.DrawString(Font, choice.Caption, captionPos, Color.White);
                if (valueText != null)
                    SpriteBatch.DrawString(Font, valueText, captionPos + new Vector2(valueX, 0), Color.White);
            }
        }
    }
}

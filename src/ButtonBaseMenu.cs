/*
 * Keeps a list of buttons with one selected index that wraps at both ends, and hooks the virtual
 * OnButtonClick to each added button's Click event. It draws an optional full-screen background,
 * then a goldenrod frame around the selected button, then the controls through ControlMgr.
 * Subclasses add buttons with AddButton and override OnButtonClick; SelectUp and SelectDown move
 * the highlight, and Update forwards to ControlMgr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALib;
using XNALib.Controls;

namespace JKTG
{
    public class ButtonBaseMenu
    {
        protected Texture2D BG;
        private bool CenterVertically, AllowScroll;

        private int m_SelIdx;
        public int SelIdx
        {
            get { return m_SelIdx; }
            // Out-of-range values wrap around: below zero goes to the last button and past the end
            // goes to the first, while an empty list gives -1 in both cases. With 3 buttons,
            // setting 3 gives 0 and setting -1 gives 2.
            set
            {
                if (value < 0)
                {
                    m_SelIdx = Buttons.Count - 1;
                }
                else if (value >= Buttons.Count)
                {
                    if (Buttons.Count > 0)
                        m_SelIdx = 0;
                    else
                        m_SelIdx = -1;
                }
                else
                    m_SelIdx = value;
            }
        }

        /// <summary>
        /// Returns null when SelIdx is -1, which the setter produces only when the list is empty.
        /// </summary>
        protected Button SelBtn
        {
            get
            {
                if (SelIdx != -1)
                    return Buttons[SelIdx];
                else
                    return null;
            }
        }

        protected virtual void OnButtonClick(Button button)
        {
            // Buttons added through AddButton call this on click, so every subclass that adds
            // buttons must override it without calling base.
            throw new Exception("Please override me and do not call my base method.");
        }

        #region Initialization logic
        protected List<Button> Buttons = new List<Button>();

        /// <summary>
        /// Detaches the click handler from each button when the menu is collected.
        /// </summary>
        ~ButtonBaseMenu()
        {
            foreach (Button b in Buttons)
                b.Click -= OnButtonClick;
        }
        #endregion

        #region Movement //////////////////////////
        public void SelectDown()
        {
            SelIdx += 1;
        }

        public void SelectUp()
        {
            SelIdx -= 1;
        }

        #endregion

        public void AddButton(Button newButton)
        {
            Buttons.Add(newButton);
            // Each AddButton call attaches the handler once, so adding the same button twice makes
            // one click fire OnButtonClick twice.
            newButton.Click += OnButtonClick;
        }

        public virtual void Update(GameTime gameTime)
        {
            ControlMgr.Instance.Update(gameTime);
        }

        public virtual void Draw()
        {
            if (BG != null)
                Engine.Instance.SpriteBatch.Draw(BG, Engine.Instance.ScreenArea, Color.White);

            // Draw the selection marker
            Rectangle SelMarker = new Rectangle(
                SelBtn.AABB.X - 7,
                SelBtn.AABB.Y - 7,
                SelBtn.AABB.Width + 14,
                SelBtn.AABB.Height + 14);

            // The marker grows the button's box by 7 pixels on every side, so a 100x40 button at
            // (50,60) gets a 114x54 frame at (43,53). It is drawn before the controls so the
            // button appears on top of it.
            Engine.Instance.SpriteBatch.Draw(Common.White1px50Trans, SelMarker, Color.Goldenrod);
            
            ControlMgr.Instance.Draw();
        }
    }
}

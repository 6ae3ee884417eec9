/*
 * Shows a menu for choosing the first and last word of the vocabulary range, using 1-based numbers
 * in two text boxes and 0-based indices in WordsMgr. The constructor parks the vocabulary level's
 * controls in LevelControls and installs its own boxes and buttons. Cancel restores those controls
 * and makes the level the active state again, while accept first applies the range and restarts
 * the level. The TextChanged handlers keep start no greater than end, Update lets the arrow keys
 * step the focused box, and Draw lists the words around each chosen bound.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALib;
using XNALib.Controls;

namespace JKTG.Games.Vocabulary
{
    public class WordRangeMenu : IActiveState
    {
        List<IControl> LevelControls;
        Level VocLevel;

        TextBox TxtStart;
        TextBox TxtEnd;
        Button BtnCancel;
        Button BtnAccept;

        static readonly Texture2D BG = Common.str2Tex("Menu/mainMenuBG");
        
        static readonly SpriteFont Font = Common.str2Font("Menu/Textbox01");        
        static readonly Texture2D ArrowLeft = Common.str2Tex("Vocabulary/arrowLeft");
        static readonly Texture2D ArrowKeys = Common.str2Tex("Vocabulary/arrowKeys");

        public WordRangeMenu(Level vocLevel)
        {
            // Start carries a minimum of 1 and end a maximum of the total word count, which are
            // the 1-based bounds of the list.
            TxtStart = new TextBox(
                new Rectangle(540, 384, 80, 32),
                "Menu/Textbox01") { 
                                    TextFilter = TextBox.eTextFilter.optSigned, 
                                    MinIntValue = 1, 
                                    TextLocation = TextBox.eTextLocation.Center, 
                                    Caption = new System.Text.StringBuilder("Start")
                                  };

            TxtEnd = new TextBox(
                new Rectangle(660, 384, 80, 32),
                "Menu/Textbox01") { 
                                    TextFilter = TextBox.eTextFilter.optSigned, 
                                    MaxIntValue = WordsMgr.Instance.AllWordCnt, 
                                    TextLocation = TextBox.eTextLocation.Center, 
                                    Caption = new System.Text.StringBuilder("End"),
                                    CaptionLocation = TextBox.eCaptionLocation.Bottom
                                  };

            BtnCancel = new Button(
                    new Vector2(32, Engine.Instance.NativeArea.Height - 32 - 64),
                    "Vocabulary/cancelUp",
                    "Vocabulary/cancelHover",
                    "Vocabulary/cancelDown");

            BtnAccept = new Button(
                    new Vector2(Engine.Instance.NativeArea.Width - 32 - 64, Engine.Instance.NativeArea.Height - 32 - 64),
                    "Vocabulary/acceptUp",
                    "Vocabulary/acceptHover",
                    "Vocabulary/acceptDown");
            
            // Installs a hand cursor as the global mouse for this menu.
            InputMgr.Instance.Mouse = new Mouse2("GUI/handCursor");

            VocLevel = vocLevel;
            // A copy is taken before Clear, so clearing the shared list does not empty the saved
            // level controls that BtnCancel_Click puts back.
            LevelControls = new List<IControl>(ControlMgr.Instance.Controls);
            ControlMgr.Instance.Controls.Clear();

            TxtStart.AddToControls();
            // The stored 0-based bounds are shown 1-based. The handlers are attached after the
            // initial text is set, so these assignments happen before any handler is listening.
            TxtStart.Text = (WordsMgr.Instance.RangeStart + 1).ToString();
            TxtStart.TextChanged += TxtStart_TextChanged;
                
            TxtEnd.AddToControls();
            TxtEnd.Text = (WordsMgr.Instance.RangeEnd + 1).ToString();
            TxtEnd.TextChanged += TxtEnd_TextChanged;

            BtnAccept.Click += BtnAccept_Click;
            BtnAccept.AddToControls();

            BtnCancel.Click += BtnCancel_Click;
            BtnCancel.AddToControls();

            GC.Collect();
        }

        ~WordRangeMenu()
        {
            BtnAccept.Click -= BtnAccept_Click;
            BtnCancel.Click -= BtnCancel_Click;
            TxtStart.TextChanged -= TxtStart_TextChanged;
            TxtEnd.TextChanged -= TxtEnd_TextChanged;
        }

        /// <summary>
        /// Keeps end at or above start: with start 50, typing 20 into the end box sets it back to
        /// 50. An empty start box is filled with 1 first, and an empty end entry is left alone.
        /// </summary>
        void TxtEnd_TextChanged(TextBox textBox, string oldText, string newText)
        {
            if (newText != string.Empty) {
                int newVal = int.Parse(newText);
                
                int minVal;
                if (TxtStart.Text != string.Empty) {
                    minVal = int.Parse(TxtStart.Text);
                }
                else {
                    TxtStart.Text = "1";
                    minVal = 1;
                }

                if (newVal < minVal) {
                    textBox.Text = minVal.ToString();
                }
            }
        }

        /// <summary>
        /// Mirror of the end handler: start is capped at the end value, and an empty end box is
        /// first filled with the total word count. For example, start 900 with 800 words becomes
        /// 800.
        /// </summary>
        void TxtStart_TextChanged(TextBox textBox, string oldText, string newText)
        {
            if (newText != string.Empty) {
                int newVal = int.Parse(newText);
                
                int maxVal;
                if (TxtEnd.Text != string.Empty) {
                    maxVal = int.Parse(TxtEnd.Text);
                }
                else {
                    TxtEnd.Text = WordsMgr.Instance.AllWordCnt.ToString();
                    maxVal = WordsMgr.Instance.AllWordCnt;
                }

                if (newVal > maxVal) {
                    textBox.Text = maxVal.ToString();
                }
            }
        }

        void BtnCancel_Click(Button button)
        {
            // Clear drops the menu's own controls before the saved level list is reattached as the
            // live list.
            ControlMgr.Instance.Controls.Clear();
            ControlMgr.Instance.Controls = LevelControls;

            Engine.Instance.ActiveState = VocLevel;
            Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);

            GC.Collect();
        }

        void BtnAccept_Click(Button button)
        {
            // Empty boxes fall back to the whole list (start 1, end the word count) before both
            // are turned into 0-based indices for ApplyRange.
            if (TxtStart.Text == string.Empty) {
                TxtStart.Text = "1";
            }

            if (TxtEnd.Text == string.Empty) {
                TxtEnd.Text = WordsMgr.Instance.AllWordCnt.ToString();
            }

            WordsMgr.Instance.ApplyRange(int.Parse(TxtStart.Text) - 1, int.Parse(TxtEnd.Text) - 1);

            VocLevel.Restart(false);

            // Reuses the cancel path to restore the level's controls and switch back; the button
            // argument is never read.
            BtnCancel_Click(null);
        }

        public void Update(GameTime gameTime)
        {
            ControlMgr.Instance.Update(gameTime);

            InputMgr.Instance.Mouse.Update(gameTime);

            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Escape)) {
                BtnCancel_Click(null);
            }

            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Enter)) {
                BtnAccept_Click(null);
            }

            // Up and Down step by 10 and Right and Left by 1, summed over the keys pressed this
            // frame, so Up with Left gives 9. An empty focused box takes delta itself, so Down on
            // an empty box gives -10.
            int delta = 0;

            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Up)) {
                delta += 10;
            }

            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Right)) {
                delta++;
            }

            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Down)) {
                delta -= 10;
            }

            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Left)) {
                delta--;
            }

            if (delta != 0) {
                if (TxtStart.HasFocus) {
                    if (TxtStart.Text != string.Empty) {
                        TxtStart.Text = (int.Parse(TxtStart.Text) + delta).ToString();
                    }
                    else {
                        TxtStart.Text = delta.ToString();
                    }
                }
                if (TxtEnd.HasFocus) {
                    if (TxtEnd.Text != string.Empty) {
                        TxtEnd.Text = (int.Parse(TxtEnd.Text) + delta).ToString();
                    }
                    else {
                        TxtEnd.Text = delta.ToString();
                    }
                }
            }
        }

        public void Draw()
        {
            Engine.Instance.SpriteBatch.Draw(BG, Engine.Instance.NativeArea, Color.White);
            
            Engine.Instance.SpriteBatch.Draw(ArrowKeys, new Vector2(Engine.Instance.NativeArea.Width / 2 - ArrowKeys.Width / 2, 15), Color.White);

            // The arrow image sits 128 px left of the start box and, mirrored, 128 px right of the
            // end box. It starts 10 px above the box and is 19 px taller than it.
            Engine.Instance.SpriteBatch.Draw(ArrowLeft, new Rectangle(TxtStart.AABB.Left - 128, TxtStart.AABB.Top - 10, 128, TxtStart.AABB.Height + 20 - 1), Color.White);
            Engine.Instance.SpriteBatch.Draw(ArrowLeft, new Rectangle(TxtEnd.AABB.Right, TxtEnd.AABB.Top - 10, 128, TxtEnd.AABB.Height + 20 - 1), null, Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);

            // Empty boxes are drawn as the full range (index 0 and the last word), matching what
            // accept would apply.
            int start;
            if (TxtStart.Text != string.Empty) {
                start = int.Parse(TxtStart.Text) - 1;
            }
            else {
                start = 0;
            }

            int end;
            if (TxtEnd.Text != string.Empty) {
                end = int.Parse(TxtEnd.Text) - 1;
            }
            else {
                end = WordsMgr.Instance.AllWordCnt - 1;
            }

            // Around the start bound, the previous word, the bound itself in pink and the next
            // word go at y 306, 386 and 466. Each is right-aligned to x 400 by subtracting the
            // string's measured width, and neighbours past either end of the list are skipped.
            if (start > 0) {
                Engine.Instance.SpriteBatch.DrawString(Font, WordsMgr.Instance.GetWordByIndex(start - 1).ToString(), new Vector2(400 - Font.MeasureString(WordsMgr.Instance.GetWordByIndex(start - 1).ToString()).X, 306), Color.White);
            }

            Engine.Instance.SpriteBatch.DrawString(Font, WordsMgr.Instance.GetWordByIndex(start).ToString(), new Vector2(400 - Font.MeasureString(WordsMgr.Instance.GetWordByIndex(start).ToString()).X, 386), Color.Pink);

            if (start < WordsMgr.Instance.AllWordCnt - 1) {
                Engine.Instance.SpriteBatch.DrawString(Font, WordsMgr.Instance.GetWordByIndex(start + 1).ToString(), new Vector2(400 - Font.MeasureString(WordsMgr.Instance.GetWordByIndex(start + 1).ToString()).X, 466), Color.White);
            }
            
            // The end bound uses the same three rows, left-aligned at x 880.
            if (end > 0) {
                Engine.Instance.SpriteBatch.DrawString(Font, WordsMgr.Instance.GetWordByIndex(end - 1).ToString(), new Vector2(880, 306), Color.White);
            }

            Engine.Instance.SpriteBatch.DrawString(Font, WordsMgr.Instance.GetWordByIndex(end).ToString(), new Vector2(880, 386), Color.Pink);

            if (end < WordsMgr.Instance.AllWordCnt - 1) {
                Engine.Instance.SpriteBatch.DrawString(Font, WordsMgr.Instance.GetWordByIndex(end + 1).ToString(), new Vector2(880, 466), Color.White);
            }

            // Controls and the cursor are drawn last so they sit above the background and the word
            // lists.
            ControlMgr.Instance.Draw();

            InputMgr.Instance.Mouse.Draw(Engine.Instance.SpriteBatch);
        }
    }
}

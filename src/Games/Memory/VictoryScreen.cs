/*
 * End screen for the memory game. Its constructor credits the player with study points and lays
 * out a win or lose title plus a prompt. Update then either restarts the shared Level instance on
 * R or returns to the main menu on any other key.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALib;
using JKTG.Menu;

namespace JKTG.Games.Memory
{
    public class VictoryScreen : IActiveState
    {
        private static readonly SpriteFont FontWin = Common.str2Font("Memory/YouWon");
        private static readonly SpriteFont FontLose = Common.str2Font("Memory/YouLost");
        private static readonly SpriteFont FontPressKey = Common.str2Font("Memory/PressKey");
        private static readonly String PressKeyText = "Press any key to continue or [R] to restart.";
        private static readonly Texture2D BG = Common.str2Tex("Menu/mainMenuBG");

        string TitleText;
        Vector2 PressKeyLocation;
        SpriteFont TitleFont;
        Vector2 TitleLocation;

        public VictoryScreen(bool playerWon)
        {
            // Points are added at construction, so every new VictoryScreen awards them again: 50
            // for a win, 10 for a loss.
            if (playerWon)
                Player.Instance.StudyPoints += 50;
            else
                Player.Instance.StudyPoints += 10;

            // The prompt is centred across the native width at a y of 350, below the title placed
            // at 150.
            PressKeyLocation = XNALib.Common.CenterStringX(
                    FontPressKey, PressKeyText, Engine.Instance.NativeArea.Width, 350);

            if (playerWon)
            {
                TitleFont = FontWin;
                TitleText = "You won!";
                TitleLocation = XNALib.Common.CenterStringX(
                    TitleFont, TitleText, Engine.Instance.NativeArea.Width, 150);
            }
            else
            {
                TitleFont = FontLose;
                TitleText = "You lost...";
                TitleLocation = XNALib.Common.CenterStringX(
                    TitleFont, TitleText, Engine.Instance.NativeArea.Width, 150);
            }
        }

        #region IActiveState members

        public void Update(GameTime gameTime)
        {
            // Restart?
            if (InputMgr.Instance.Keyboard.IsPressed(Keys.R))
            {
                // Level.Instance is reset and reused as the active state rather than replaced.
                Level.Instance.Restart();
                Engine.Instance.ActiveState = Level.Instance;
            }
            // Go back to menu?
            else if (InputMgr.Instance.Keyboard.AnyKeyIsPressed)
            {
                Engine.Instance.ActiveState = new MainMenu(true);
            }
        }

        public void Draw()
        {
            // Drawn in the order background, title, prompt, so both texts lie on top of the
            // background.
            Engine.Instance.SpriteBatch.Draw(BG, Engine.Instance.NativeArea, Color.White);
            Engine.Instance.SpriteBatch.DrawString(TitleFont, TitleText, TitleLocation, Color.White);
            Engine.Instance.SpriteBatch.DrawString(FontPressKey, PressKeyText, PressKeyLocation, Color.White);
        }

        #endregion
    }
}

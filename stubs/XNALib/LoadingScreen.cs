// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALib.Controls;

namespace XNALib
{
    /// <summary>
    /// A "Loading..." screen, drawn for one frame before a slow load: after Reset, the screen
    /// that loads waits until LoadingScreenHasBeenDrawn before it starts.
    /// </summary>
    public class LoadingScreen
    {
        public static readonly LoadingScreen Instance = new LoadingScreen();

        private const string Text = "Loading...";

        /// <summary>True once Draw ran after the last Reset.</summary>
        public bool LoadingScreenHasBeenDrawn { get; private set; }

        private LoadingScreen()
        {
        }

        public void Reset()
        {
            LoadingScreenHasBeenDrawn = false;
        }

        /// <summary>Blacks out the screen and draws "Loading..." in its centre.</summary>
        public void Draw()
        {
            SpriteBatch sb = ControlMgr.Instance.SpriteBatch;
            SpriteFont font = Common.str2Font("XNALib/Default");
            Viewport viewport = sb.GraphicsDevice.Viewport;
            Vector2 screen = new Vector2(viewport.Width / Mouse2.Scale.X, viewport.Height / Mouse2.Scale.Y);

            sb.Draw(Common.White1px, new Rectangle(0, 0, (int)screen.X, (int)screen.Y), Color.Black);
            Vector2 size = font.MeasureString(Text);
            sb.DrawString(font, Text, new Vector2((int)((screen.X - size.X) / 2), (int)((screen.Y - size.Y) / 2)), Color.White);
            LoadingScreenHasBeenDrawn = true;
        }
    }
}

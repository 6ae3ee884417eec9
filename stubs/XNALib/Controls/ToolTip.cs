// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALib.Controls
{
    /// <summary>A help text shown next to the mouse while it rests on a button.</summary>
    public class ToolTip
    {
        private const float MaxWidth = 400;
        private const int Margin = 6;

        /// <summary>The text; empty or null shows nothing.</summary>
        public string ToolTipText = string.Empty;

        internal ToolTip()
        {
        }

        /// <summary>Draws the wrapped text on a dark box below and right of the mouse, kept on screen.</summary>
        internal void Draw(SpriteBatch spriteBatch, Vector2 mouseLocation)
        {
            if (string.IsNullOrEmpty(ToolTipText))
                return;

            SpriteFont font = Common.str2Font("XNALib/Default");
            string text = Misc.WrapText(font, ToolTipText, MaxWidth);
            Vector2 size = font.MeasureString(text);
            Rectangle box = new Rectangle(
                (int)mouseLocation.X + 16, (int)mouseLocation.Y + 20,
                (int)size.X + Margin * 2, (int)size.Y + Margin * 2);

            // Keep the box inside the native screen.
            Viewport viewport = spriteBatch.GraphicsDevice.Viewport;
            int screenWidth = (int)(viewport.Width / Mouse2.Scale.X);
            int screenHeight = (int)(viewport.Height / Mouse2.Scale.Y);
            if (box.Right > screenWidth)
                box.X = screenWidth - box.Width;
            if (box.Bottom > screenHeight)
                box.Y = (int)mouseLocation.Y - box.Height - 4;
            if (box.X < 0)
                box.X = 0;
            if (box.Y < 0)
                box.Y = 0;

            spriteBatch.Draw(Common.White1px, box, Color.Black * 0.85f);
            spriteBatch.DrawString(font, text, new Vector2(box.X + Margin, box.Y + Margin), Color.White);
        }
    }
}

// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALib
{
    /// <summary>A box showing one image over a background; a left click inside raises Click.</summary>
    public class Thumbnail
    {
        public delegate void OnClick(Thumbnail thumbnail);

        public enum eMode
        {
            /// <summary>The image is scaled to fit the box, keeping its ratio, and centred in it.</summary>
            CenterKeepRatio
        }

        public event OnClick Click;

        /// <summary>The image shown; null shows only the background.</summary>
        public Texture2D Image;
        public bool IsVisible = true;

        private readonly Rectangle Area;
        private readonly SpriteBatch SpriteBatch;
        private readonly Texture2D Background;
        private readonly eMode Mode;

        public Thumbnail(Vector2 location, int width, int height, SpriteBatch spriteBatch, Texture2D background, eMode mode)
        {
            Area = new Rectangle((int)location.X, (int)location.Y, width, height);
            SpriteBatch = spriteBatch;
            Background = background;
            Mode = mode;
        }

        public void Update(GameTime gameTime)
        {
            Mouse2 mouse = InputMgr.Instance.Mouse;
            if (IsVisible && mouse != null && mouse.LeftButtonIsPressed &&
                Collision.PointIsInRect(mouse.Location, Area) && Click != null)
                Click(this);
        }

        public void Draw()
        {
            if (!IsVisible)
                return;
            SpriteBatch sb = SpriteBatch;
            if (Background != null)
                sb.Draw(Background, Area, Color.White);
            if (Image == null)
                return;
            switch (Mode)
            {
                case eMode.CenterKeepRatio:
                    sb.Draw(Image, FitKeepRatio(Area, Image.Width, Image.Height), Color.White);
                    break;
                default:
                    throw new CaseStatementMissingException();
            }
        }

        /// <summary>
        /// The largest rectangle of the image's ratio that fits in the box, centred in it; e.g. an
        /// 800x400 image in a 300x240 box gives 300x150.
        /// </summary>
        internal static Rectangle FitKeepRatio(Rectangle box, int imageWidth, int imageHeight)
        {
            if (imageWidth <= 0 || imageHeight <= 0)
                return new Rectangle(box.Center.X, box.Center.Y, 0, 0);
            float factor = Math.Min((float)box.Width / imageWidth, (float)box.Height / imageHeight);
            Rectangle fitted = new Rectangle(0, 0, (int)(imageWidth * factor), (int)(imageHeight * factor));
            return Collision.CenterRects(box, fitted);
        }
    }
}

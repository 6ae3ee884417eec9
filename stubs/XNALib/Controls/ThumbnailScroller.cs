// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALib.Controls
{
    /// <summary>
    /// A horizontal strip of thumbnails loaded from image files. As many as fit in the area are
    /// shown, starting at ScrollIdx; clicking one raises ThumbnailClick with its image.
    /// </summary>
    public class ThumbnailScroller : IControl
    {
        public delegate void OnScroll(ThumbnailScroller thumbnailScroller);
        public delegate void OnThumbnailClick(Texture2D image);

        public event OnScroll Scroll;
        public event OnThumbnailClick ThumbnailClick;

        public bool IsVisible { get; set; }

        private readonly Rectangle Area;
        private readonly int ThumbnailWidth, Spacing;
        private readonly List<Texture2D> Images = new List<Texture2D>();
        private int m_ScrollIdx;

        public ThumbnailScroller(Rectangle area, int thumbnailWidth, int spacing, string[] imagePaths)
        {
            Area = area;
            ThumbnailWidth = thumbnailWidth;
            Spacing = spacing;
            IsVisible = true;
            foreach (string path in imagePaths)
                AddThumbnail(path);
        }

        public Rectangle AABB
        {
            get { return Area; }
        }

        /// <summary>How many thumbnails fit side by side in the area (at least one).</summary>
        private int VisibleCount
        {
            get { return System.Math.Max(1, (Area.Width + Spacing) / (ThumbnailWidth + Spacing)); }
        }

        private int MaxScrollIdx
        {
            get { return System.Math.Max(0, Images.Count - VisibleCount); }
        }

        /// <summary>
        /// The first thumbnail shown. Kept within 0..(count - shown); a change raises Scroll.
        /// </summary>
        public int ScrollIdx
        {
            get { return m_ScrollIdx; }
            set
            {
                int idx = Maths.Clamp(value, 0, MaxScrollIdx);
                if (idx == m_ScrollIdx)
                    return;
                m_ScrollIdx = idx;
                if (Scroll != null)
                    Scroll(this);
            }
        }

        public bool CanScrollLeft
        {
            get { return m_ScrollIdx > 0; }
        }

        public bool CanScrollRight
        {
            get { return m_ScrollIdx < MaxScrollIdx; }
        }

        /// <summary>Removes all thumbnails and scrolls back to the start.</summary>
        public void ClearThumbnails()
        {
            Images.Clear();
            ScrollIdx = 0;
        }

        /// <summary>Loads the image file and adds it at the end of the strip.</summary>
        public void AddThumbnail(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                Images.Add(Texture2D.FromStream(Common.GraphicsDevice, stream, DefaultColorProcessors.PremultiplyAlpha));
            }
        }

        /// <summary>Adds the scroller to ControlMgr's controls (once).</summary>
        public void AddToControls()
        {
            if (!ControlMgr.Instance.Controls.Contains(this))
                ControlMgr.Instance.Controls.Add(this);
        }

        /// <summary>The box of the i-th shown thumbnail.</summary>
        private Rectangle SlotRect(int slot)
        {
            return new Rectangle(Area.X + slot * (ThumbnailWidth + Spacing), Area.Y, ThumbnailWidth, Area.Height);
        }

        public void Update(GameTime gameTime)
        {
            Mouse2 mouse = InputMgr.Instance.Mouse;
            if (!IsVisible || mouse == null || !mouse.LeftButtonIsPressed)
                return;
            for (int slot = 0; slot < VisibleCount && m_ScrollIdx + slot < Images.Count; slot++)
            {
                if (Collision.PointIsInRect(mouse.Location, SlotRect(slot)))
                {
                    if (ThumbnailClick != null)
                        ThumbnailClick(Images[m_ScrollIdx + slot]);
                    return;
                }
            }
        }

        public void Draw()
        {
            if (!IsVisible)
                return;
            SpriteBatch sb = ControlMgr.Instance.SpriteBatch;
            for (int slot = 0; slot < VisibleCount && m_ScrollIdx + slot < Images.Count; slot++)
            {
                Rectangle box = SlotRect(slot);
                Texture2D image = Images[m_ScrollIdx + slot];
                sb.Draw(Common.White1px50Trans, box, Color.Black);
                sb.Draw(image, Thumbnail.FitKeepRatio(box, image.Width, image.Height), Color.White);
            }
        }
    }
}

// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALib
{
    /// <summary>
    /// An animation from a sprite sheet of equal frames, played left to right, then row by row.
    /// </summary>
    public class SimpleASprite : IXNADispose
    {
        /// <summary>Top-left corner where the frame is drawn (a field, so X and Y can be changed directly).</summary>
        public Vector2 Location;

        /// <summary>When true the animation stops after its last frame and IsDisposed turns true.</summary>
        public bool LoopOnce;

        /// <summary>True once a LoopOnce animation has finished; nothing is updated or drawn then.</summary>
        public bool IsDisposed { get; set; }

        private readonly Texture2D Texture;
        private readonly int FrameWidth, FrameHeight, Columns, Rows;
        private int FrameIdx;
        private double FrameTimeMS;

        private int m_FrameDelay;
        /// <summary>How long each frame shows, in milliseconds (at least 1).</summary>
        public int FrameDelay
        {
            get { return m_FrameDelay; }
            set { m_FrameDelay = Math.Max(1, value); }
        }

        public SimpleASprite(Vector2 location, string textureName, int frameWidth, int frameHeight, int columns, int rows, int frameDelayMS)
            : this(location, Common.str2Tex(textureName), frameWidth, frameHeight, columns, rows, frameDelayMS)
        {
        }

        public SimpleASprite(Vector2 location, Texture2D texture, int frameWidth, int frameHeight, int columns, int rows, int frameDelayMS)
        {
            if (columns < 1 || rows < 1)
                throw new ArgumentException("A sprite sheet needs at least one column and one row.");
            Location = location;
            Texture = texture;
            FrameWidth = frameWidth;
            FrameHeight = frameHeight;
            Columns = columns;
            Rows = rows;
            FrameDelay = frameDelayMS;
        }

        /// <summary>Back to the first frame, and no longer disposed.</summary>
        public void Reset()
        {
            FrameIdx = 0;
            FrameTimeMS = 0;
            IsDisposed = false;
        }

        public void Update(GameTime gameTime)
        {
            if (IsDisposed)
                return;
            FrameTimeMS += gameTime.ElapsedGameTime.TotalMilliseconds;
            while (FrameTimeMS >= FrameDelay)
            {
                FrameTimeMS -= FrameDelay;
                FrameIdx++;
                if (FrameIdx >= Columns * Rows)
                {
                    if (LoopOnce)
                    {
                        FrameIdx = Columns * Rows - 1;
                        IsDisposed = true;
                        return;
                    }
                    FrameIdx = 0;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            if (IsDisposed)
                return;
            Rectangle source = new Rectangle(
                (FrameIdx % Columns) * FrameWidth,
                (FrameIdx / Columns) * FrameHeight,
                FrameWidth,
                FrameHeight);
            spriteBatch.Draw(Texture, Location, source, color);
        }
    }
}

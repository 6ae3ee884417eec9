/*
 * A short-lived overlay that draws a glyph's romaji over a red layer at a fixed spot, and flags
 * itself disposed when its timer runs out. Instances come from Create and are prepared with
 * Initialize. Initialize can be called again on an existing instance to reuse it, which clears the
 * disposed flag and restarts the timer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALib;
using System.Runtime.CompilerServices;


namespace JKTG.Games.Runner
{
    public class Answer : IXNADispose
    {
        public static readonly Size LayerSize = new Size(110, 75);

        private static readonly Texture2D LayerTexture = Common.str2Tex("Runner/RunnerGlyphLayerRed");
        private static readonly SpriteFont Font = Common.str2Font("Runner/MissedAnswer");

        private Glyph Glyph;
        private Vector2 Location;
        private SimpleTimer TTL;

        #region IXNADispose members
        private bool m_IsDisposed;
        public bool IsDisposed
        {
            get { return m_IsDisposed; }
            set { m_IsDisposed = value; }
        }
        #endregion
        
        /// <summary>
        /// Private so that instances are made through Create and then set up by Initialize before
        /// use.
        /// </summary>
        private Answer() 
        {

        }

        public static Answer Create()
        {
            return new Answer();
        }

        public void Initialize(Vector2 location, Glyph glyph)
        {
            IsDisposed = false;
            Location = location;
            Glyph = glyph;
            // On reuse the existing timer is reset instead of a new one being allocated; either
            // way a 2500 timer starts.
            if (TTL != null)
                TTL.Reset();
            else
                TTL = new SimpleTimer(2500);
        }

        public void Update(GameTime gameTime)
        {
            TTL.Update(gameTime);
            // Once set, IsDisposed stays true until the next Initialize clears it.
            if (TTL.IsDone)
                IsDisposed = true;
        }

        public void Draw()
        {
                // The rectangle takes its 110 by 75 size from LayerSize, with Location as its
                // top-left corner.
                Rectangle drawRect = new Rectangle(
                    (int)(Location.X),
                    (int)(Location.Y), 
                    LayerSize.Width, 
                    LayerSize.Height);
                Engine.Instance.SpriteBatch.Draw(LayerTexture, drawRect, Color.White);
                Glyph.DrawRomaji(Font, drawRect, Color.White);
        }
    }
}

/*
 * Plays an explosion animation once, with a sound, at a given spot, and stops updating and drawing
 * it after the animation reports itself disposed. Cannon holds several of these and restarts them
 * in turn.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using XNALib;

namespace JKTG.Games.MultiCar
{
    class Explosion
    {
        public void Start(Vector2 location)
        {
            this.IsExploding = true;
            this.ExplosionSprite.Location = location;

            Engine.Instance.Audio.PlaySound(AudioConstants.Explosion01);
        }

        public void Update(GameTime gameTime)
        {
            if (this.IsExploding)
            {
                this.ExplosionSprite.Update(gameTime);

                // The sprite is reset after the animation ends because the next Start only moves
                // the sprite and raises the flag.
                if (this.ExplosionSprite.IsDisposed)
                {
                    this.ExplosionSprite.Reset();
                    this.IsExploding = false;
                }
            }
        }

        public void Draw()
        {
            if (this.IsExploding)
            {
                this.ExplosionSprite.Draw(Engine.Instance.SpriteBatch, Color.White);
            }
        }

        public SimpleASprite ExplosionSprite = new SimpleASprite(
            Vector2.Zero,
            Common.str2Tex("MultiCar/explosion01_256x128_3x4"),
            256, 128, 3, 4, 64
            )
        {
            LoopOnce = true,
            IsDisposed = true
        };

        bool IsExploding = true;
    }
}

/*
 * Fires shots limited by a cooldown, and each shot plays one of six pooled explosions at the mouse
 * position, taking the pool slots in turn. AttemptShoot starts the cooldown and an explosion.
 * Update advances the cooldown, plays the reload sound when the cooldown ends, and advances every
 * explosion. Update must run each frame, or the cannon never becomes ready again after a shot.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using XNALib;

namespace JKTG.Games.MultiCar
{
    public class Cannon
    {
        const int MAX_EXPLOSIONS = 6;
        int m_ExplosionIdx = 0;
        public int ExplosionIdx
        {
            get 
            {
                return m_ExplosionIdx;
            }
            set
            {
                // Values of MAX_EXPLOSIONS or more wrap to 0, so incrementing from 5 stores 0 and
                // the index stays a valid slot.
                if (value < MAX_EXPLOSIONS)
                    m_ExplosionIdx = value;
                else
                    m_ExplosionIdx = 0;
            }
        }

        public bool IsReady { get { return this.ShootDelayTimer.IsDone; } }

        /// <summary>
        /// Created already done, so the first shot needs no wait.
        /// </summary>
        SimpleTimer ShootDelayTimer = new SimpleTimer(3000) { IsDone = true };

        List<Explosion> Explosions = new List<Explosion>(MAX_EXPLOSIONS);

        public Cannon()
        {
            for (int idx = 0; idx < MAX_EXPLOSIONS; idx++)
            {
                this.Explosions.Add(new Explosion());
            }
        }

        public void Update(GameTime gameTime)
        {
            if (!this.ShootDelayTimer.IsDone)
            {
                this.ShootDelayTimer.Update(gameTime);

                if (this.ShootDelayTimer.IsDone)
                {
                    Engine.Instance.Audio.PlaySound(AudioConstants.Reload01);
                }
            }

            this.Explosions.ForEach(e => { e.Update(gameTime); });
        }

        public bool AttemptShoot()
        {
            if (this.ShootDelayTimer.IsDone)
            {
                ShootDelayTimer.Reset();
                // The post-increment reads the current slot and then stores the next one through
                // the wrapping setter. The offset is half of the 256 and 128 given to the
                // explosion sprite.
                this.Explosions[this.ExplosionIdx++].Start(InputMgr.Instance.Mouse.Location + new Vector2(-128, -64));
                return true;
            }
            else
            {
                return false;
            }
        }

        public void InstantlyReadyCannon()
        {
            // The reload sound plays here because Update plays it only when it sees the timer
            // finish by itself.
            this.ShootDelayTimer.IsDone = true;
            Engine.Instance.Audio.PlaySound(AudioConstants.Reload01);
        }

        public void Draw()
        {
            this.Explosions.ForEach(e => { e.Draw(); });
        }
    }
}

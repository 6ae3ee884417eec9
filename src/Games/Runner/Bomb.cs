namespace JKTG.Games.Runner
{
    using XNALib;
    using XNALib.GZipTools;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    /// <summary>
    /// A bomb that clears all enemies at the cost of study points
    /// </summary>
    public class Bomb
    {
        /// <summary>
        /// The white flash shown when the bomb explodes
        /// </summary>
        private FaderWhite Fader = new FaderWhite(2, 0.04) { AutoResets = true };
        /// <summary>
        /// A delay before the bomb can be used again
        /// </summary>
        private SimpleTimer ExplodeDelayTimer = new SimpleTimer(6500) { IsDone = true };

        /// <summary>
        /// The class constructor. Resets stuff
        /// </summary>
        public Bomb()
        {
            // The fader starts idle, so no flash appears before the first explosion.
            Fader.IsFading = false;
        }

        /// <summary>
        /// BOOM!
        /// </summary>
        public void Explode()
        {
            //Only explode once
            if (ExplodeDelayTimer.IsDone)
            {
                // The active enemy is dropped first so it isn't left pointing at a cleared enemy.
                Level.Instance.ActiveEnemy = null;
                // The cost is read before clearing. For example, 3 enemies cost 5 + 3 = 8 study
                // points, and an empty field costs 5.
                Player.Instance.StudyPoints -= 5 + Level.Instance.Enemies.Count;
                Level.Instance.Enemies.Clear();
                Fader.IsFading = true;
                ExplodeDelayTimer.Reset();
                Engine.Instance.Audio.PlaySound(AudioConstants.Explosion02);
            }
            //When player attemps to push the bomb again play this sound
            else
            {
                Engine.Instance.Audio.PlaySound(AudioConstants.Error01);
            }
        }

        /// <summary>
        /// Update the whiteish flash and the "delay" push-button timer
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            ExplodeDelayTimer.Update(gameTime);
            Fader.Update(gameTime);
        }

        /// <summary>
        /// Draws the whiteish flash pulse
        /// </summary>
        public void Draw()
        {
            if (Fader.IsFading)
            {
                // The inverse fade colour over a 1-pixel white texture stretched to the native
                // area gives the flash.
                Engine.Instance.SpriteBatch.Draw(Common.White1px, Engine.Instance.NativeArea, Fader.FadeColorInversed);
            }
        }
    }
}

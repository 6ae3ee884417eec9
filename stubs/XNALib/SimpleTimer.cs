// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System;
using Microsoft.Xna.Framework;

namespace XNALib
{
    /// <summary>
    /// Counts game time up to TimeInMS; then IsDone turns true and stays true until a Reset.
    /// </summary>
    public class SimpleTimer
    {
        /// <summary>The time to count, in milliseconds.</summary>
        public int TimeInMS;

        /// <summary>The time elapsed since the last reset (it stops at TimeInMS).</summary>
        public TimeSpan Timer { get; private set; }

        /// <summary>True once the time has run out; can be set, e.g. to start a timer as done.</summary>
        public bool IsDone;

        public SimpleTimer(int timeInMS)
        {
            TimeInMS = timeInMS;
            Timer = TimeSpan.Zero;
        }

        public void Update(GameTime gameTime)
        {
            if (IsDone)
                return;
            Timer += gameTime.ElapsedGameTime;
            if (Timer.TotalMilliseconds >= TimeInMS)
            {
                Timer = TimeSpan.FromMilliseconds(TimeInMS);
                IsDone = true;
            }
        }

        /// <summary>Starts counting again from zero.</summary>
        public void Reset()
        {
            Timer = TimeSpan.Zero;
            IsDone = false;
        }

        /// <summary>Starts counting again from zero towards a new time.</summary>
        public void Reset(int newTimeInMS)
        {
            TimeInMS = newTimeInMS;
            Reset();
        }
    }
}

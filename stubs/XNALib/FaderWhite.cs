// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using Microsoft.Xna.Framework;

namespace XNALib
{
    /// <summary>
    /// A white flash: while fading, FadeColorInversed starts fully white and fades to transparent,
    /// once per pulse. Drawn over the screen with a white pixel it gives a flash that dies out.
    /// </summary>
    public class FaderWhite
    {
        private readonly int PulseCount;
        private readonly double StepPerFrame;
        private int PulsesDone;
        private double Value;
        private bool m_IsFading;

        /// <summary>When true the fader rewinds after finishing, so setting IsFading plays it again.</summary>
        public bool AutoResets;

        /// <summary>
        /// pulseCount: how many times the flash goes from white to clear; stepPerFrame: how much of
        /// the way (0..1) it fades per 1/60 second. (2, 0.04) gives two pulses of 25 frames.
        /// </summary>
        public FaderWhite(int pulseCount, double stepPerFrame)
        {
            PulseCount = pulseCount;
            StepPerFrame = stepPerFrame;
            m_IsFading = true;
        }

        /// <summary>True while the flash plays; set it to start or stop the flash.</summary>
        public bool IsFading
        {
            get { return m_IsFading; }
            set { m_IsFading = value; }
        }

        /// <summary>White at the start of a pulse, transparent at its end.</summary>
        public Color FadeColorInversed
        {
            get { return Color.White * (float)(1.0 - Value); }
        }

        public void Update(GameTime gameTime)
        {
            if (!m_IsFading || PulsesDone >= PulseCount)
            {
                if (m_IsFading)
                    m_IsFading = false;
                return;
            }

            Value += StepPerFrame * gameTime.ElapsedGameTime.TotalSeconds * 60.0;
            if (Value >= 1.0)
            {
                PulsesDone++;
                if (PulsesDone < PulseCount)
                {
                    Value = 0;
                }
                else
                {
                    Value = 1.0;
                    m_IsFading = false;
                    if (AutoResets)
                    {
                        PulsesDone = 0;
                        Value = 0;
                    }
                }
            }
        }
    }
}

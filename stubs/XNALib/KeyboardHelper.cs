// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;

namespace XNALib
{
    /// <summary>
    /// The keyboard as InputMgr sees it: this frame's state against the previous frame's, so a
    /// press or release is reported in exactly one frame.
    /// </summary>
    public class KeyboardHelper
    {
        internal KeyboardState CurrentState { get; private set; }
        internal KeyboardState PreviousState { get; private set; }

        internal KeyboardHelper(KeyboardState startState)
        {
            CurrentState = PreviousState = startState;
        }

        internal void Update(KeyboardState newState)
        {
            PreviousState = CurrentState;
            CurrentState = newState;
        }

        /// <summary>True when the key went down this frame.</summary>
        public bool IsPressed(Keys key)
        {
            return CurrentState.IsKeyDown(key) && PreviousState.IsKeyUp(key);
        }

        /// <summary>True when any key went down this frame.</summary>
        public bool AnyKeyIsPressed
        {
            get { return GetAllPressedKeys().Count > 0; }
        }

        /// <summary>The keys that went up this frame.</summary>
        public List<Keys> GetAllReleasedKeys()
        {
            Keys[] now = CurrentState.GetPressedKeys();
            return PreviousState.GetPressedKeys().Where(k => !now.Contains(k)).ToList();
        }

        /// <summary>The keys that went down this frame.</summary>
        internal List<Keys> GetAllPressedKeys()
        {
            Keys[] before = PreviousState.GetPressedKeys();
            return CurrentState.GetPressedKeys().Where(k => !before.Contains(k)).ToList();
        }

        /// <summary>True when a Shift key is down now or was down in the previous frame.</summary>
        internal bool ShiftIsDown
        {
            get
            {
                return CurrentState.IsKeyDown(Keys.LeftShift) || CurrentState.IsKeyDown(Keys.RightShift) ||
                       PreviousState.IsKeyDown(Keys.LeftShift) || PreviousState.IsKeyDown(Keys.RightShift);
            }
        }
    }
}

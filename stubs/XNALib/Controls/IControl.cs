// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using Microsoft.Xna.Framework;

namespace XNALib.Controls
{
    /// <summary>A GUI control that ControlMgr updates and draws.</summary>
    public interface IControl
    {
        /// <summary>A hidden control is neither drawn nor reacts to input.</summary>
        bool IsVisible { get; set; }

        /// <summary>The area the control covers on screen, in native coordinates.</summary>
        Rectangle AABB { get; }

        void Update(GameTime gameTime);
        void Draw();
    }
}

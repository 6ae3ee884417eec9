// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALib.Controls
{
    /// <summary>Updates and draws the current screen's controls, and draws the tooltip of the one under the mouse.</summary>
    public class ControlMgr
    {
        public static readonly ControlMgr Instance = new ControlMgr();

        private List<IControl> m_Controls = new List<IControl>();

        /// <summary>The batch controls draw with; content loading takes its GraphicsDevice too.</summary>
        public SpriteBatch SpriteBatch { get; set; }

        private ControlMgr()
        {
        }

        /// <summary>The controls, in drawing order; a screen may swap in a list of its own.</summary>
        public List<IControl> Controls
        {
            get { return m_Controls; }
            set { m_Controls = value; }
        }

        /// <summary>True when a visible control is under the mouse, or a text box holds the keyboard focus.</summary>
        public bool AnyControlHasFocus
        {
            get
            {
                Mouse2 mouse = InputMgr.Instance.Mouse;
                foreach (IControl control in m_Controls)
                {
                    if (!control.IsVisible)
                        continue;
                    if (mouse != null && Collision.PointIsInRect(mouse.Location, control.AABB))
                        return true;
                    TextBox box = control as TextBox;
                    if (box != null && box.HasFocus)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Updates every control. A click handler may clear or swap the list; controls that left
        /// the list meanwhile are skipped, and controls added meanwhile wait for the next frame.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (InputMgr.Instance.Mouse != null)
                InputMgr.Instance.Mouse.Update(gameTime);

            IControl[] snapshot = m_Controls.ToArray();
            foreach (IControl control in snapshot)
            {
                if (m_Controls.Contains(control))
                    control.Update(gameTime);
            }
        }

        /// <summary>Draws the visible controls, then the tooltip of the button under the mouse.</summary>
        public void Draw()
        {
            Button hovered = null;
            Mouse2 mouse = InputMgr.Instance.Mouse;
            foreach (IControl control in m_Controls)
            {
                if (!control.IsVisible)
                    continue;
                control.Draw();
                Button button = control as Button;
                if (button != null && mouse != null && Collision.PointIsInRect(mouse.Location, button.AABB))
                    hovered = button;
            }
            if (hovered != null)
                hovered.ToolTip.Draw(SpriteBatch, mouse.Location);
        }
    }
}

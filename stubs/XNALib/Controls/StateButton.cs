// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALib.Controls
{
    /// <summary>
    /// A button with two states, each with its own up, hover and down pictures. A click steps the
    /// state (0 to 1, 1 to 0) before Click is raised, so the handler reads the new state.
    /// </summary>
    public class StateButton : Button
    {
        private readonly Texture2D[,] StateTextures = new Texture2D[2, 3];
        private int m_ActiveStateIdx;

        public StateButton(Vector2 location,
            string upTexture0, string hoverTexture0, string downTexture0,
            string upTexture1, string hoverTexture1, string downTexture1)
            : base(location, upTexture0, hoverTexture0, downTexture0)
        {
            StateTextures[0, 0] = Texture;
            StateTextures[0, 1] = HoverTexture;
            StateTextures[0, 2] = DownTexture;
            StateTextures[1, 0] = Common.str2Tex(upTexture1);
            StateTextures[1, 1] = Common.str2Tex(hoverTexture1);
            StateTextures[1, 2] = Common.str2Tex(downTexture1);
        }

        /// <summary>The state, 0 or 1; setting it shows that state's pictures.</summary>
        public int ActiveStateIdx
        {
            get { return m_ActiveStateIdx; }
            set
            {
                m_ActiveStateIdx = value == 0 ? 0 : 1;
                Texture = StateTextures[m_ActiveStateIdx, 0];
                HoverTexture = StateTextures[m_ActiveStateIdx, 1];
                DownTexture = StateTextures[m_ActiveStateIdx, 2];
            }
        }

        protected override void OnClicked()
        {
            ActiveStateIdx = 1 - ActiveStateIdx;
            base.OnClicked();
        }
    }
}

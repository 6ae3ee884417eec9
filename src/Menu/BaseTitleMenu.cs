/*
 * Base class for menu screens that show a title. The constructor computes the title's horizontally
 * centred position once with CenterStringX, and Draw writes the title there in white.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALib;
using XNALib.Controls;

namespace JKTG.Menu
{
    public class BaseTitleMenu
    {
        protected string TitleStr;
        private Vector2 TitleLocation;
        protected SpriteFont TitleFont = Common.str2Font("Menu/MenuTitle");

        public BaseTitleMenu(string title)
        {
            TitleStr = title;
            // The position is computed only here, so changing TitleStr later would keep the
            // position measured for the old text.
            TitleLocation = XNALib.Common.CenterStringX(TitleFont, TitleStr, Engine.Instance.NativeArea.Width, 25);
        }
        public virtual void Draw()
        {
            Engine.Instance.SpriteBatch.DrawString(TitleFont, TitleStr, TitleLocation, Color.White);
        }
    }
}

// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALib.Controls
{
    /// <summary>
    /// A button with a checked and an unchecked picture. A click only raises Click; the handler
    /// decides whether to call SwitchCheck.
    /// </summary>
    public class CheckButton : Button
    {
        private readonly Texture2D UncheckedTexture, CheckedTexture;

        public bool IsChecked { get; private set; }

        public CheckButton(Vector2 location, string uncheckedTexture, string checkedTexture)
            : base(location, uncheckedTexture)
        {
            UncheckedTexture = Common.str2Tex(uncheckedTexture);
            CheckedTexture = Common.str2Tex(checkedTexture);
        }

        /// <summary>Flips IsChecked and shows the matching picture.</summary>
        public void SwitchCheck()
        {
            IsChecked = !IsChecked;
            Texture = HoverTexture = DownTexture = IsChecked ? CheckedTexture : UncheckedTexture;
        }
    }
}

// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALib.Controls
{
    /// <summary>
    /// A clickable picture with an optional caption. It shows its hover texture while the mouse is
    /// over it and its down texture while the left button is held over it; the mouse button going
    /// down over it raises Click.
    /// </summary>
    public class Button : IControl
    {
        public delegate void OnClick(Button button);

        public enum eCaptionLoc
        {
            /// <summary>Top-left corner, slightly inset.</summary>
            Left,
            /// <summary>Left side, centred vertically.</summary>
            MiddleLeft,
            /// <summary>Centred both ways.</summary>
            Center
        }

        /// <summary>Raised when the left mouse button goes down over the visible button.</summary>
        public event OnClick Click;

        public Vector2 Location;
        public Texture2D Texture { get; set; }
        public Texture2D HoverTexture { get; set; }
        public Texture2D DownTexture { get; set; }
        public StringBuilder Caption;
        /// <summary>The caption's font.</summary>
        public SpriteFont Font;
        public eCaptionLoc CaptionLocation = eCaptionLoc.Center;
        public object Tag;
        public ToolTip ToolTip = new ToolTip();
        public bool IsVisible { get; set; }

        private bool IsHovered, IsHeld;

        public Button(Vector2 location, string texture)
            : this(location, texture, texture, texture)
        {
        }

        public Button(Vector2 location, string upTexture, string hoverTexture, string downTexture)
        {
            Location = location;
            Texture = Common.str2Tex(upTexture);
            HoverTexture = Common.str2Tex(hoverTexture);
            DownTexture = Common.str2Tex(downTexture);
            IsVisible = true;
        }

        /// <summary>The button's area: its location and its texture's size.</summary>
        public Rectangle AABB
        {
            get { return new Rectangle((int)Location.X, (int)Location.Y, Texture.Width, Texture.Height); }
        }

        /// <summary>Adds the button to ControlMgr's controls (once).</summary>
        public void AddToControls()
        {
            if (!ControlMgr.Instance.Controls.Contains(this))
                ControlMgr.Instance.Controls.Add(this);
        }

        public virtual void Update(GameTime gameTime)
        {
            Mouse2 mouse = InputMgr.Instance.Mouse;
            IsHovered = IsVisible && mouse != null && Collision.PointIsInRect(mouse.Location, AABB);
            IsHeld = IsHovered && mouse.LeftButtonIsDown;
            if (IsHovered && mouse.LeftButtonIsPressed)
                OnClicked();
        }

        /// <summary>Raises Click; subclasses change their state first.</summary>
        protected virtual void OnClicked()
        {
            if (Click != null)
                Click(this);
        }

        public virtual void Draw()
        {
            if (!IsVisible)
                return;
            SpriteBatch sb = ControlMgr.Instance.SpriteBatch;
            Texture2D tex = IsHeld ? DownTexture : IsHovered ? HoverTexture : Texture;
            sb.Draw(tex, AABB, Color.White);

            if (Caption == null || Caption.Length == 0)
                return;
            SpriteFont font = Font;
            Vector2 size = font.MeasureString(Caption);
            Rectangle box = AABB;
            Vector2 position;
            switch (CaptionLocation)
            {
                case eCaptionLoc.Left:
                    position = new Vector2(box.X + 6, box.Y + 2);
                    break;
                case eCaptionLoc.MiddleLeft:
                    position = new Vector2(box.X + 10, box.Y + (box.Height - size.Y) / 2f);
                    break;
                case eCaptionLoc.Center:
                    position = new Vector2(box.X + (box.Width - size.X) / 2f, box.Y + (box.Height - size.Y) / 2f);
                    break;
                default:
                    throw new CaseStatementMissingException();
            }
            position = new Vector2((int)position.X, (int)position.Y);
            // A dark shadow keeps the caption readable on light and dark button art alike.
            sb.DrawString(font, Caption, position + Vector2.One, Color.Black * 0.8f);
            sb.DrawString(font, Caption, position, Color.White);
        }
    }
}

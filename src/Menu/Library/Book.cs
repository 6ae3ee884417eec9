/*
 * Shows a library page for one glyph: its image, its romaji, two word-wrapped descriptions and its
 * photos. SwitchGlyph chooses the photo display by count. With none, the single thumbnail and the
 * scroller are both hidden. With one, the file loads straight into the single thumbnail. With
 * several, the scroller gets the paths, and the arrow buttons follow its scroll limits. Clicking a
 * thumbnail sets ViewingImage, which turns Update and Draw into a full-image view that any key or
 * mouse press closes. Otherwise Update drives the controls, and Escape returns to the main menu.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JKTG.Menu.Library
{
    public class Book : XNALib.IActiveState
    {
        enum eMode
        {      
            Glyphs,
            Grammer,
        }
        /// <summary>
        /// Static assets, loaded once and shared by every Book.
        /// </summary>
        private static readonly Texture2D BG = XNALib.Common.str2Tex("Library/bookBG");
        private static readonly Vector2 GlyphLocation = new Vector2(216, 50);
        private static readonly XNALib.Size GlyphDrawSize = new XNALib.Size(128, 128);
        private static readonly SpriteFont Font = XNALib.Common.str2Font("Library/Primitive");
        /// <summary>
        /// Maximum line width, in pixels, that WrapText uses for the left description.
        /// </summary>
        private const float DescLeftMaxLineWidth = 400;
        private static readonly Vector2 DescLeftLocation = new Vector2(216, 200);

        private const float DescRightMaxLineWidth = 400;
        private static readonly Vector2 DescRightLocation = new Vector2(660, 300);

        /// <summary>
        /// Draw dereferences this, so it must be set before the first Draw. The constructor sets it
        /// through SwitchGlyph.
        /// </summary>
        private Glyph CurrentGlyph;
        /// <summary>
        /// The page shows the glyph; Grammer mode would draw only the background, controls and mouse.
        /// </summary>
        private eMode Mode = eMode.Glyphs;

        /// <summary>
        /// Single-photo display at 660,50, sized 300×240 and keeping the image's aspect ratio. It
        /// is visible only when the glyph has exactly one photo.
        /// </summary>
        XNALib.Thumbnail Thumbnail = new XNALib.Thumbnail(new Vector2(660, 50), 300, 240, Engine.Instance.SpriteBatch, XNALib.Common.White1px50Trans, XNALib.Thumbnail.eMode.CenterKeepRatio);

        /// <summary>
        /// Covers almost the same area as the single thumbnail. SwitchGlyph never shows both at
        /// once.
        /// </summary>
        private XNALib.Controls.ThumbnailScroller TNScroller;

        public Book()
        {
            XNALib.InputMgr.Instance.Mouse = new XNALib.Mouse2("GUI/handCursor");
            // Clears the previous state's controls before this page registers its own.
            XNALib.Controls.ControlMgr.Instance.Controls.Clear();
            // Starts with no paths. SwitchGlyph fills it per glyph.
            TNScroller = new XNALib.Controls.ThumbnailScroller(new Rectangle(700, 50, 300, 240), 160, 32, new string[0]);
            TNScroller.AddToControls();
            TNScroller.ThumbnailClick += new XNALib.Controls.ThumbnailScroller.OnThumbnailClick(TNScroller_ThumbnailClick);

            TNScroller.Scroll += new XNALib.Controls.ThumbnailScroller.OnScroll(TNScroller_Scroll);

            //ArrowTest
            BtnScrollNext = new XNALib.Controls.Button(new Vector2(1040, 150), "GUI/next32px");
            BtnScrollNext.AddToControls();
            BtnScrollNext.Click += new XNALib.Controls.Button.OnClick(BtnScrollNext_Click);

            BtnScrollPrev = new XNALib.Controls.Button(new Vector2(660, 150), "GUI/prev32px");
            BtnScrollPrev.AddToControls();
            BtnScrollPrev.Click += new XNALib.Controls.Button.OnClick(BtnScrollPrev_Click);

            Thumbnail.Click += new XNALib.Thumbnail.OnClick(Thumbnail_Click);

            // Must come after the scroller and both arrow buttons exist, because SwitchGlyph uses
            // them.
            SwitchGlyph(GlyphMgr.Instance.Katakana["ne"]);
            
        }
        /// <summary>
        /// Removing a new delegate instance works because delegates compare equal when target and
        /// method match.
        /// </summary>
        ~Book()
        {
            TNScroller.ThumbnailClick -= new XNALib.Controls.ThumbnailScroller.OnThumbnailClick(TNScroller_ThumbnailClick);
            TNScroller.Scroll -= new XNALib.Controls.ThumbnailScroller.OnScroll(TNScroller_Scroll);
            Thumbnail.Click -= new XNALib.Thumbnail.OnClick(Thumbnail_Click);
            BtnScrollNext.Click -= new XNALib.Controls.Button.OnClick(BtnScrollNext_Click);
            BtnScrollPrev.Click -= new XNALib.Controls.Button.OnClick(BtnScrollPrev_Click);
        }        

        XNALib.Controls.Button BtnScrollNext;
        XNALib.Controls.Button BtnScrollPrev;
        private void BtnScrollPrev_Click(XNALib.Controls.Button button)
        {
            TNScroller.ScrollIdx--;
        }

        private void BtnScrollNext_Click(XNALib.Controls.Button button)
        {
            TNScroller.ScrollIdx++;
        }
        /// <summary>
        /// Recomputes arrow visibility from the scroller's limits.
        /// </summary>
        private void TNScroller_Scroll(XNALib.Controls.ThumbnailScroller thumbnailScroller)
        {
            BtnScrollNext.IsVisible = thumbnailScroller.CanScrollRight;
            BtnScrollPrev.IsVisible = thumbnailScroller.CanScrollLeft;
        }

        /// <summary>
        /// While not null, the page is in full-image view: Update only waits for a press to close
        /// it, and Draw overlays the image.
        /// </summary>
        Texture2D ViewingImage;
        private void TNScroller_ThumbnailClick(Texture2D image)
        {
            this.ViewingImage = image;
        }
        private void Thumbnail_Click(XNALib.Thumbnail thumbnail)
        {
            this.ViewingImage = thumbnail.Image;
        }


       /// <summary>
       /// Switches currently displayed glyph and all information belonging to that glyph.
       /// </summary>
       /// <param name="newGlyph"></param>
        public void SwitchGlyph(Glyph newGlyph)
        {
            this.CurrentGlyph = newGlyph;

            // Clears the previous glyph's thumbnails before deciding how to show the new photos.
            TNScroller.ClearThumbnails();
            if (newGlyph.LibraryData.Photos.Count == 0)
            {
                //NoImageTest
                Thumbnail.IsVisible = false;
                TNScroller.IsVisible = false;
            }
            else if (newGlyph.LibraryData.Photos.Count == 1)
            {
                Thumbnail.IsVisible = true;
                // File.Open throws on a missing file, and nothing here catches it. The using block
                // closes the stream once the texture is built.
                using (Stream fs = File.Open(newGlyph.LibraryData.Photos[0], FileMode.Open, FileAccess.Read))
                {
                    Thumbnail.Image = Texture2D.FromStream(XNALib.Controls.ControlMgr.Instance.SpriteBatch.GraphicsDevice, fs);
                }
                TNScroller.IsVisible = false;
            }
            else
            {
                Thumbnail.IsVisible = false;
                TNScroller.IsVisible = true;
                foreach (string path in newGlyph.LibraryData.Photos)
                {
                    TNScroller.AddThumbnail(path);
                }

                // Arrow visibility is set here straight from the scroll limits right after
                // filling.
                BtnScrollNext.IsVisible = TNScroller.CanScrollRight;
                BtnScrollPrev.IsVisible = TNScroller.CanScrollLeft;
            }
        }

        public void Update(GameTime gameTime)
        {
            if (ViewingImage == null)
            {
                // Controls and the thumbnail only react while no big image is open.
                XNALib.Controls.ControlMgr.Instance.Update(gameTime);
                Thumbnail.Update(gameTime);

                if (XNALib.InputMgr.Instance.Keyboard.IsPressed(Keys.Escape))
                {
                    // The single photo was loaded by this page, so it goes with the page.
                    if (Thumbnail.Image != null)
                        Thumbnail.Image.Dispose();
                    // Only the single-photo texture is disposed. It was loaded here from a file,
                    // not through the scroller.
                    Engine.Instance.ActiveState = new Menu.MainMenu(false);
                }
            }
            else//When viewing a big photo of one.
            {
                // A press of any key or either mouse button closes the big image.
                if (XNALib.InputMgr.Instance.Keyboard.AnyKeyIsPressed || XNALib.InputMgr.Instance.Mouse.LeftButtonIsPressed || XNALib.InputMgr.Instance.Mouse.RightButtonIsPressed)
                {
                    ViewingImage = null;
                }
            }

        }
        public void Draw()
        {
            Engine.Instance.SpriteBatch.Draw(BG, Vector2.Zero, Color.White);

            // Grammer and the default case draw nothing beyond the background, the controls and
            // the mouse.
            switch (Mode)
            {
                case eMode.Glyphs:
                    CurrentGlyph.Draw(GlyphLocation, GlyphDrawSize);
                    CurrentGlyph.DrawRomaji(Font, new Rectangle(216 + GlyphDrawSize.Width + 10, 50, 96, 96), Color.White);
                    // WrapText breaks the description into lines no wider than 400 px, using this
                    // font.
                    Engine.Instance.SpriteBatch.DrawString(Font, XNALib.Misc.WrapText(Font, CurrentGlyph.LibraryData.DescriptionLeft, DescLeftMaxLineWidth), DescLeftLocation, Color.White);
                    Engine.Instance.SpriteBatch.DrawString(Font, XNALib.Misc.WrapText(Font, CurrentGlyph.LibraryData.DescriptionRight, DescRightMaxLineWidth), DescRightLocation, Color.White);

                    Thumbnail.Draw();
                    if (ViewingImage != null)
                    {
                        // Each dimension is clamped to the native area on its own, and the image
                        // is centred. For example, a 2000×1000 photo on a 1280×720 area is drawn
                        // 1280×720.
                        Engine.Instance.SpriteBatch.Draw(ViewingImage, XNALib.Misc.RectFromCenter(Engine.Instance.CenterScreenCoord, XNALib.Maths.Clamp(ViewingImage.Width, 0, Engine.Instance.NativeArea.Width), XNALib.Maths.Clamp(ViewingImage.Height, 0, Engine.Instance.NativeArea.Height)), Color.White);
                    }
                    break;
                case eMode.Grammer:
                    break;
                default:
                    break;
            }
            // Controls and cursor are drawn last, so they stay on top, even over the big image.
            XNALib.Controls.ControlMgr.Instance.Draw();
            XNALib.InputMgr.Instance.DrawMouse(Engine.Instance.SpriteBatch);
        }
    }
}

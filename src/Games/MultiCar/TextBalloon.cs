/*
 * Shows a glyph, or its romaji, inside a speech-balloon image for a limited time, either at a
 * fixed spot or attached to a car. Instances come from Create and are reused, and each Initialize
 * overload resets the timer, glyph, color and position. Update follows the car if one is set, ends
 * the balloon early when a linked object is disposed, and marks it disposed once the timer runs
 * out. Draw picks the glyph or the text according to the level's language direction.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using XNALib;

namespace JKTG.Games.MultiCar
{
    public class TextBalloon
    {
        static Texture2D Texture = Common.str2Tex("shared/textBalloon_128x96_4");
        static readonly Rectangle[] SourceRects = new Rectangle[]
        {
            new Rectangle(0, 0, 128, 96),
            new Rectangle(128, 0, 128, 96),
            new Rectangle(256, 0, 128, 96),
            new Rectangle(384, 0, 128, 96)
        };
        /// <summary>
        /// These offsets are indexed by the car's screen location, like SourceRects. Each one moves
        /// the 128-by-96 balloon's top-left corner away from the car's centre so that a corner of
        /// the balloon touches it. Index 0 places the balloon above and to the right, and index 2
        /// places it below and to the left.
        /// </summary>
        static readonly Vector2[] Offsets = new Vector2[]
        {
            new Vector2(0, -96),
            new Vector2(0, 0),
            new Vector2(-128, 0),
            new Vector2(-128, -96)
        };
        static readonly Size GlyphDrawSize = new Size(80, 80);

        static readonly SpriteFont Font = Common.str2Font("MultiCar/TextBalloon");

        public IXNADispose DisposeWithThisObject = null;

        public Car FollowThisCar { get; private set; }

        Rectangle SourceRect;
        Vector2 m_Location;
        Color DrawColor;
        Glyph Glyph;
        Car.eScreenLocation LocationOnScreen;

        private Vector2 Location
        {
            get { return m_Location;  }
            set
            {
                // Clamping keeps the whole balloon on screen; on a 1280-wide area, for example, X
                // stays between 0 and 1152.
                m_Location = 
                    new Vector2(
                        MathHelper.Clamp(value.X, 0, Engine.Instance.NativeArea.Width - 128),
                        MathHelper.Clamp(value.Y, 0, Engine.Instance.NativeArea.Height - 96));
            }
        }

        public bool IsDisposed { get; private set; }

        SimpleTimer TTL = new SimpleTimer(3500);


        private TextBalloon()
        {

        }

        public static TextBalloon Create()
        {
            return new TextBalloon();
        }

        
        public void InitializeByDestroyedCar(Glyph glyph, Car destroyedCar)
        {
            IsDisposed = false;

            this.TTL.Reset();

            this.Glyph = glyph;

            this.LocationOnScreen = Car.eScreenLocation.Invalid;
            this.FollowThisCar = null;

            this.LocationOnScreen = destroyedCar.LocationOnScreen();
            int idx = (int)this.LocationOnScreen;

            this.SourceRect = SourceRects[idx];
            // The balloon is placed once and does not follow the car, because FollowThisCar stays
            // null. Red marks the balloon of a destroyed car.
            this.Location = destroyedCar.AABB.CenterVector() + Offsets[idx];

            this.DrawColor = Color.Red;
        }

        public void Initialize(Glyph glyph, Vector2 location)
        {
            IsDisposed = false;

            this.TTL.Reset();

            this.Glyph = glyph;

            // Invalid is never used as an index on this path. The source rectangle is fixed to
            // slot 0, and with no car to follow, Update never reads Offsets.
            this.LocationOnScreen = Car.eScreenLocation.Invalid;
            
            this.Location = location;
            this.FollowThisCar = null;

            this.SourceRect = SourceRects[0];

            this.DrawColor = Color.White;
        }

        public void Initialize(Glyph glyph, Car followThisCar)
        {
            IsDisposed = false;

            this.TTL.Reset();

            this.Glyph = glyph;

            this.LocationOnScreen = followThisCar.LocationOnScreen();

            this.FollowThisCar = followThisCar;

            // The side is chosen once here, and Update reuses it for the offset every frame.
            this.SourceRect = SourceRects[(int)this.LocationOnScreen];
            this.DrawColor = Color.White;
        }

        public void Update(GameTime gameTime)
        {
            // Disposal of the linked object ends the balloon before its timer runs out and skips
            // the rest of the update.
            if (DisposeWithThisObject != null && DisposeWithThisObject.IsDisposed)
            {
                this.IsDisposed = true;
                return;
            }

            if (this.FollowThisCar != null)
            {
                this.Location = 
                    this.FollowThisCar.AABB.CenterVector() + 
                    Offsets[(int)this.LocationOnScreen];
            }

            this.TTL.Update(gameTime);

            if (this.TTL.IsDone)
                this.IsDisposed = true;
        }

        public void Draw()
        {
            Engine.Instance.SpriteBatch.Draw(Texture, Location, SourceRect, DrawColor);

            // The glyph image is drawn at 80 by 80 from the balloon's corner. The romaji text goes
            // in a rectangle raised 5 pixels and 91 pixels tall, so it ends 10 pixels above the
            // balloon's bottom edge.
            if (Level.Instance.LanguageDirection == eLanguageDirection.Glyph2Rom)
            {
                Glyph.Draw(Location, GlyphDrawSize);
            }
            else
            {
                Glyph.DrawRomaji(
                    Font,
                    new Rectangle(Location.Xi(), Location.Yi() - 5, 128, 91),
                    Color.White);
            }
        }
    }
}

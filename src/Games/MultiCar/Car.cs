/*
 * Moves one car in a straight line across the screen in one of four directions, with a pooled
 * glyph drawn over its sprite. Each Update advances the car by its base speed plus the level-wide
 * modifier. It cancels the step when the car's shrunken collision box would overlap any other car
 * in Level.Instance.Cars, and flags the car disposed once it has fully left the native area. A car
 * that leaves while carrying the last copy of the glyph the player must shoot costs study points,
 * picks a new target and queues a text balloon. Disposal is only flagged here; lists holding the
 * car must drop it themselves, as the lane list in the MultiCar Spawner does.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALib;

namespace JKTG.Games.MultiCar
{
	public class Car : IXNADispose
	{
        /// <summary>
        /// Inset applied to each side of the sprite rectangle for collisions; AABB also subtracts
        /// 30 (twice this) from width and height, so sprites may overlap slightly before cars count
        /// as touching.
        /// </summary>
        private const int AABB_OFFSET = 15;

        /// <summary>
        /// Screen quadrant of the collision-box centre as returned by LocationOnScreen; SW through
        /// SE take 0 to 3 after Invalid, and LocationOnScreen never returns Invalid.
        /// </summary>
        public enum eScreenLocation
        {
            Invalid = -1,
            SW,
            NW,
            NE,
            SE
        }

        private bool m_IsDisposed = false;
        public bool IsDisposed 
        { 
            get
            {
                return m_IsDisposed;
            }
            set
            {
                m_IsDisposed = value;
            }
        } 
        
		/// <summary>
		/// Drawn on top of the car and compared by Romaji against Level.Instance.GlyphToShoot when
		/// the car leaves the screen.
		/// </summary>
		public Glyph Glyph;
        private Vector2 Direction;
		private Texture2D Texture;
        private Vector2 Location;
        private Rectangle SourceRect;
        /// <summary>
        /// Full sprite size for the lane orientation, 100x210 vertical or 210x100 horizontal; AABB
        /// shrinks it.
        /// </summary>
        private Size AABBSize;

        /// <summary>
        /// Offset from Location to the top-left of the 70x70 glyph, set per direction so the glyph
        /// lands at a fixed spot on the sprite.
        /// </summary>
        private Vector2 GlyphOffset;
		private eDriveDirection DriveDirection;
		private float BaseVelocity;
        private static Size GlyphSize = new Size(70, 70);

        public Rectangle AABB
        {
            get
            {
                // Example: an upward car at (100, 50) gets the box (115, 65, 70, 180), which is
                // the 100x210 sprite shrunk by 15 on every side.
                return new Rectangle(Location.Xi() + AABB_OFFSET, Location.Yi() + AABB_OFFSET, AABBSize.Width - 30, AABBSize.Height - 30);
            }
        }

        /// <summary>
        /// Picks the sprite sheet, a random car cell, the unit direction and the glyph offset for
        /// the lane. Up and Down use the two rows of the vertical sheet (y 210 and 0), and Right
        /// and Left use the two columns of the horizontal sheet (x 0 and 210). The random index
        /// times 100 selects the car along the other axis. Any other direction throws.
        /// </summary>
        public Car(Vector2 location, eDriveDirection driveDirection, float velocity)
        {
            DriveDirection = driveDirection;
            switch (driveDirection) {
                case eDriveDirection.Up: {
                        Texture = Common.str2Tex("MultiCar/CarSheetVertical100x210_8x2");
                        SourceRect = new Rectangle(Maths.RandomNr(0, 7) * 100, 210, 100, 210);
                        Direction = new Vector2(0, -1);
                        GlyphOffset = new Vector2(15, 120);
                        AABBSize = new Size(100, 210);
                        break;
                    }
                case eDriveDirection.Right: {
                        Texture = Common.str2Tex("MultiCar/CarSheetHorizontal210x100_2x8");
                        SourceRect = new Rectangle(0, Maths.RandomNr(0, 7) * 100, 210, 100);
                        Direction = new Vector2(1, 0);
                        GlyphOffset = new Vector2(15, 10);
                        AABBSize = new Size(210, 100);
                        break;
                    }
                case eDriveDirection.Down: {
                        Texture = Common.str2Tex("MultiCar/CarSheetVertical100x210_8x2");
                        SourceRect = new Rectangle(Maths.RandomNr(0, 7) * 100, 0, 100, 210);
                        Direction = new Vector2(0, 1);
                        GlyphOffset = new Vector2(15, 15);
                        AABBSize = new Size(100, 210);
                        break;
                    }
                case eDriveDirection.Left: {
                        Texture = Common.str2Tex("MultiCar/CarSheetHorizontal210x100_2x8");
                        SourceRect = new Rectangle(210, Maths.RandomNr(0, 7) * 100, 210, 100);
                        Direction = new Vector2(-1, 0);
                        GlyphOffset = new Vector2(120, 10);
                        AABBSize = new Size(210, 100);
                        break;
                    }
                default:
                    throw new Exception();
            }

            Location = location;
            // Each car takes its own glyph from the pool here.
            Glyph = GlyphMgr.Instance.PoolGetRndGlyph();
            BaseVelocity = velocity;
        }

        public eScreenLocation LocationOnScreen()
        {
            // Quadrants split at half the native width and height, so a centre exactly on a
            // midline counts as east or south.
            Vector2 centerVector = AABB.CenterVector();
            
            if (centerVector.X < Engine.Instance.NativeArea.Width / 2) {
                if (centerVector.Y < Engine.Instance.NativeArea.Height / 2) {
                    return eScreenLocation.NW;
                }
                else {
                    return eScreenLocation.SW;
                }
            }
            else {
                if (centerVector.Y < Engine.Instance.NativeArea.Height / 2) {
                    return eScreenLocation.NE;
                }
                else {
                    return eScreenLocation.SE;
                }                
            }
        }

        /// <summary>
        /// Every direction reaches 0 once the car is fully off-screen, which is where Update ends
        /// its trip.
        /// </summary>
        public float DistanceToDestination()
        {
            switch (DriveDirection) {
                case eDriveDirection.Up: {
                        return Location.Y + 210;
                    }
                case eDriveDirection.Right: {
                        return Engine.Instance.NativeArea.Width - Location.X;
                    }
                case eDriveDirection.Down: {
                        return Engine.Instance.NativeArea.Height - Location.Y;
                    }
                case eDriveDirection.Left: {
                        return Location.X + 210;
                    }
                default:
                    throw new Exception();
            }
        }

        public void Update(GameTime gameTime)
        {
            Vector2 prevLoc = Location;
            // Velocity is in pixels per second: a base of 60 plus a modifier of 20 over a 0.5 s
            // frame moves the car 40 px along Direction.
            Location += Direction * (BaseVelocity + Level.Instance.CarVelocityModifier) * (float)gameTime.ElapsedGameTime.TotalSeconds;

            // A blocked step is undone entirely rather than shortened, so a car behind a slower
            // one stalls until the gap opens; the loop stops at the first overlap.
            foreach (Car otherCar in Level.Instance.Cars) {
                if (otherCar != this) {
                    if (AABB.Intersects(otherCar.AABB)) {
                        Location = prevLoc;
                        break;
                    }
                }
            }

            // Location is the sprite's top-left corner. Up and Left must therefore pass -210 (the
            // sprite length) before the whole car is gone, while Right and Down only need the
            // corner past the far edge.
            switch (DriveDirection) {
                case eDriveDirection.Up: {
                        if (Location.Y < -210) {
                            EndDestinationReached();
                        }
                        break;
                    }
                case eDriveDirection.Right: {
                        if (Location.X > Engine.Instance.NativeArea.Width) {
                            EndDestinationReached();
                        }
                        break;
                    }
                case eDriveDirection.Down: {
                        if (Location.Y > Engine.Instance.NativeArea.Height) {
                            EndDestinationReached();
                        }
                        break;
                    }
                case eDriveDirection.Left: {
                        if (Location.X < -210) {
                            EndDestinationReached();
                        }
                        break;
                    }
                default:
                    throw new Exception();
            }
        }

        private void EndDestinationReached()
        {
            // The penalty applies only when a target is set, this car carries it, and no other car
            // in Level.Instance.Cars has the same romaji; the count of 1 is this car itself.
            if (Level.Instance.GlyphToShoot != null && Glyph.Romaji == Level.Instance.GlyphToShoot.Romaji) {
                if (Level.Instance.Cars.Where(c => c.Glyph.Romaji == Glyph.Romaji).Count() == 1) {
                    Level.Instance.SetGlyphToShoot();

                    Player.Instance.StudyPoints -= 3;

                    TextBalloon balloon = Level.Instance.PoolTextBalloons.New();
                    balloon.InitializeByDestroyedCar(Glyph, this);
                    Level.Instance.TextBalloons.Add(balloon);
                }
            }
            // Set in every case; the car is not removed from any list here.
            IsDisposed = true;
        }

        public void Draw()
        {
            Engine.Instance.SpriteBatch.Draw(Texture, Location, SourceRect, Color.White);
            // The glyph is drawn at 70x70 over the car sprite, at the offset chosen for the
            // direction.
            Glyph.Draw(Location + GlyphOffset, GlyphSize);
        }
	}
}

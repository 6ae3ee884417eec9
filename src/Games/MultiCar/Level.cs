/*
 * Runs a car-shooting study game. Cars leave eight spawners on four lanes, a target glyph's romaji
 * is shown, and the player left-clicks the car whose glyph has the same romaji. Each frame, Update
 * handles shooting through Cannon, right-click hints that cost study points, and Escape to the
 * main menu. It then updates cars, spawners and text balloons, spawns cars when fewer than four
 * remain, and picks a new target when none is set. Text balloons come from a pool and are kept in
 * two lists. The chosen car speed is saved in the player's settings. Draw stacks background, cars,
 * cannon, balloons, target prompt, controls, points and a crosshair whose colour follows the
 * cannon's readiness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using JKTG.Menu;
using XNALib;
using XNALib.Controls;

namespace JKTG.Games.MultiCar
{
    /// <summary>
    /// Engine runs this level as its active state, calling Update and Draw once per frame.
    /// </summary>
    public class Level : IGame, XNALib.IActiveState
    {
        #region GUI Stuff

        /// <summary>
        /// These assets are static, so they load once when the type is first used and every Level
        /// instance shares them.
        /// </summary>
        public static readonly Texture2D BG = XNALib.Common.str2Tex("MultiCar/BG");
        public static readonly SpriteFont RomajiGUIFont = XNALib.Common.str2Font("MultiCar/RomajiShoot");
        public static readonly SpriteFont StudyPointsFont = XNALib.Common.str2Font("MultiCar/StudyPoints");
        public static readonly Rectangle GlyphToShootDrawRect = new Rectangle(80, 10, 96, 96);
        private static readonly Vector2 StudyPointsLocation = new Vector2(1080, 10);

        #endregion

        /// <summary>
        /// Capacity used for the car list, the wrong-shot balloon list and the balloon pool.
        /// </summary>
        const int MAX_TEXT_BALLOONS = 20;

        public static Level Instance;
        /// <summary>
        /// The constructor sets this to Rom2Glyph, and nothing in this class changes it afterwards.
        /// </summary>
        public eLanguageDirection LanguageDirection
        {
            get;
            private set;
        }
        /// <summary>
        /// the glyph that should be shot by beeing passed by on the highway
        /// </summary>
        public Glyph GlyphToShoot
        {
            get;
            private set;
        }
        /// <summary>
        /// Live cars. Update removes disposed cars only after every car has been updated for the
        /// frame.
        /// </summary>
        public List<Car> Cars = new List<Car>(MAX_TEXT_BALLOONS);
        /// <summary>
        /// Two spawners per lane, all eight created in the constructor.
        /// </summary>
        public List<Spawner> Spawners = new List<Spawner>(8);
        SimpleTimer InitialSpawnDelayTimer = new SimpleTimer(1500);
        /// <summary>
        /// Created in the constructor with MAX_TEXT_BALLOONS as size, a predicate that holds while
        /// a balloon is not disposed, and TextBalloon.Create as factory. CleanUp runs at the end of
        /// each Update.
        /// </summary>
        public XNALib.Pool<TextBalloon> PoolTextBalloons;
        /// <summary>
        /// Balloons made after a wrong shot. They leave this list once disposed.
        /// </summary>
        public List<TextBalloon> TextBalloons = new List<TextBalloon>(MAX_TEXT_BALLOONS);
        /// <summary>
        /// Hint balloons. The right-click check only adds one while Count is at most 2, so at most
        /// three exist at once.
        /// </summary>
        List<TextBalloon> HintBalloons = new List<TextBalloon>(3);
        /// <summary>
        /// Gates shooting: AttemptShoot must return true before a click can hit anything, and
        /// IsReady sets the crosshair colour.
        /// </summary>
        Cannon Cannon = new Cannon();
        /// <summary>
        /// A correct hit sets this false, and only a frame with the left button released sets it
        /// back. Holding the button after a hit therefore can't fire, even though the cannon is
        /// made ready at once.
        /// </summary>
        bool MouseWasReleasedAfterGoodShot = true;// Prevents a quick aim and shoot on mouse hold for the worong glyph.
        /// <summary>
        /// While sliding, Draw shows the slide in place of the static romaji prompt.
        /// </summary>
        private SlideIn SlideIn;

        public Level()
        {
            PoolTextBalloons = new Pool<TextBalloon>(MAX_TEXT_BALLOONS, false, b => !b.IsDisposed, () => TextBalloon.Create());

            // Spawners for Left lane
            Spawners.Add(new Spawner(new Vector2(232, -210), eDriveDirection.Down));
            // Down-lane spawners sit 210 px above the top edge. The other lanes start at or past
            // the opposite screen edges, so cars drive in from off-screen.
            Spawners.Add(new Spawner(new Vector2(871, -210), eDriveDirection.Down));
            // Spawners for right lane
            Spawners.Add(new Spawner(new Vector2(Engine.Instance.NativeArea.Width, 159), eDriveDirection.Left));
            Spawners.Add(new Spawner(new Vector2(Engine.Instance.NativeArea.Width, 466), eDriveDirection.Left));
            // Spawners for lowest lane
            Spawners.Add(new Spawner(new Vector2(320, Engine.Instance.NativeArea.Height), eDriveDirection.Up));
            Spawners.Add(new Spawner(new Vector2(957, Engine.Instance.NativeArea.Height), eDriveDirection.Up));
            // Spawners for upper lane
            Spawners.Add(new Spawner(new Vector2(-210, 242), eDriveDirection.Right));
            Spawners.Add(new Spawner(new Vector2(-210, 545), eDriveDirection.Right));
            XNALib.MP3MusicMgr.Instance.PlayMusic("highwayAmbient");

            // Replaces the global input manager with a fresh one whose cursor is a crosshair drawn
            // centred on the pointer.
            InputMgr.Instance = new XNALib.InputMgr();
            InputMgr.Instance.Mouse = new XNALib.Mouse2("GUI/crosshair01")
                                          {
                                              DrawCursorByCenter = true
                                          };

            SlideIn = new SlideIn();
            LanguageDirection = eLanguageDirection.Rom2Glyph;

            // Clears the controls left by the previous state before this level registers its own
            // buttons.
            ControlMgr.Instance.Controls.Clear();
            BtnSpeed.AddToControls();
            BtnSpeed.Click += BtnSpeed_Click;
            BtnSpeed.ToolTip.ToolTipText = "Opens the menu to adjust the velocity of all cars.";

            // Five speed buttons stack upward from the lightning button, 37 px apart, at y =
            // height - 36 - 37*k. With a height of 720, "Very Fast" (k = 5) sits at 720 - 36 - 185
            // = 499. Each Tag holds the velocity modifier that BtnSpeedSetting_Click reads, and
            // all start hidden.
            SpeedButtons.Add(new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36 - (37 * 5)), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down")
            {
                Tag = 30,
                Caption = new System.Text.StringBuilder("Very Fast"),
                Font = GUIBtnFont,
                CaptionLocation = Button.eCaptionLoc.Center,
                IsVisible = false
            });
            SpeedButtons.Add(new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36 - (37 * 4)), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down")
            {
                Tag = 20,
                Caption = new System.Text.StringBuilder("Fast"),
                Font = GUIBtnFont,
                CaptionLocation = Button.eCaptionLoc.Center,
                IsVisible = false
            });
            SpeedButtons.Add(new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36 - (37 * 3)), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down")
            {
                Tag = 0,
                Caption = new System.Text.StringBuilder("Normal"),
                Font = GUIBtnFont,
                CaptionLocation = Button.eCaptionLoc.Center,
                IsVisible = false
            });
            SpeedButtons.Add(new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36 - (37 * 2)), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down")
            {
                Tag = -15,
                Caption = new System.Text.StringBuilder("Slow"),
                Font = GUIBtnFont,
                CaptionLocation = Button.eCaptionLoc.Center,
                IsVisible = false
            });
            SpeedButtons.Add(new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36 - (37 * 1)), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down")
            {
                Tag = -25,
                Caption = new System.Text.StringBuilder("Very Slow"),
                Font = GUIBtnFont,
                CaptionLocation = Button.eCaptionLoc.Center,
                IsVisible = false
            });
            // Every speed button shares one click handler, which tells them apart by their Tag.
            foreach (Button btn in SpeedButtons)
            {
                btn.Click += BtnSpeedSetting_Click;
                btn.AddToControls();
            }

            GC.Collect();

        }
        #region GUI

        /// <summary>
        /// Static, so it is ready before any instance exists. Instance field initializers such as
        /// BtnSpeed, SpeedButtons and CarVelocityModifier also run before the constructor body,
        /// which is why the constructor can use them.
        /// </summary>
        public static readonly SpriteFont GUIBtnFont = XNALib.Common.str2Font("Runner/BtnFont");

        /// <summary>
        /// Lightning button at the bottom-left, 36 px above the bottom edge. It toggles the speed
        /// menu.
        /// </summary>
        Button BtnSpeed = new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36), "shared/lightningBoltUp", "shared/lightningBoltHover", "shared/lightningBoltDown");
       List<Button> SpeedButtons = new List<Button>(5);


        /// <summary>
        /// Taken from the saved player settings when the level is created.
        /// </summary>
        public int CarVelocityModifier = Player.Instance.Settings.Cars.CarVelocityModifier;

        /// <summary>
        /// Stores the button's Tag as the modifier, writes it into the settings and saves. It then
        /// reuses BtnSpeed_Click to hide the menu again and play the click sound.
        /// </summary>
        private void BtnSpeedSetting_Click(Button button)
        {
            CarVelocityModifier = (int)button.Tag;
            Player.Instance.Settings.Cars.CarVelocityModifier = CarVelocityModifier;
            Player.Instance.Save();
            BtnSpeed_Click(null);
        }


        /// <param name="button">null when a speed setting button was used.</param>
        private void BtnSpeed_Click(Button button)
        {
            // Each button flips on its own. They all start hidden and always flip together, so the
            // five stay in step.
            SpeedButtons.ForEach(b => b.IsVisible = !b.IsVisible);
            Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
        }
        #endregion

        public void Update(GameTime gameTime)
        {
            // Updated first so the cannon's readiness is current when AttemptShoot runs below.
            Cannon.Update(gameTime);
            // While any control has focus, such as a speed button, left clicks don't shoot.
            if (ControlMgr.Instance.AnyControlHasFocus == false)
            {
                // LeftButtonIsDown is true while the button is held, so holding keeps firing each
                // time the cannon is ready, unless a correct hit has blocked it until release.
                if (InputMgr.Instance.Mouse.LeftButtonIsDown && MouseWasReleasedAfterGoodShot)
                {
                    // A false result means no shot happened, so nothing below runs this frame.
                    if (Cannon.AttemptShoot())
                    {
                        Car carToDestroy = null;
                        bool correct = false;
                        // Only the first car under the pointer, in list order, is hit. Overlapping
                        // cars behind it are ignored.
                        foreach (Car car in Cars)
                        {
                            if (Collision.PointIsInRect(InputMgr.Instance.Mouse.Location, car.AABB))
                            {
                                // Glyphs match by Romaji string. With no target set, every hit
                                // counts as wrong.
                                if (GlyphToShoot != null && car.Glyph.Romaji == GlyphToShoot.Romaji)
                                {
                                    correct = true;
                                }
                                // The car is destroyed whether the shot was right or wrong. It
                                // leaves Cars in the RemoveAll later in this Update.
                                car.IsDisposed = true;
                                carToDestroy = car;
                                break;
                            }
                        }
                        // A shot that hits no car changes neither points nor target.
                        if (carToDestroy != null)
                        {
                            if (correct)
                            {
                                // Correct hit: +5 points and an instantly ready cannon. The next
                                // shot still waits for the button to be released.
                                Player.Instance.StudyPoints += 5;
                                MouseWasReleasedAfterGoodShot = false;
                                Cannon.InstantlyReadyCannon();
                            }
                            else
                            {
                                // Wrong hit: -2 points, the fail sound, and a balloon showing the
                                // destroyed car's glyph.
                                Engine.Instance.Audio.PlaySound(AudioConstants.Fail01);
                                Player.Instance.StudyPoints -= 2;
                                TextBalloon balloon = PoolTextBalloons.New();
                                balloon.InitializeByDestroyedCar(carToDestroy.Glyph, carToDestroy);
                                TextBalloons.Add(balloon);
                            }
                            // Any hit, right or wrong, picks a new target.
                            SetGlyphToShoot();
                        }
                    }
                }
                else if (InputMgr.Instance.Mouse.CurrentState.LeftButton == ButtonState.Released)
                {
                    // Releasing the left button re-arms shooting after a correct hit.
                    MouseWasReleasedAfterGoodShot = true;
                }
            }

            // RightButtonIsPressed fires once per press. A hint needs more than zero points and
            // fewer than three hints on screen, and costs 1 point.
            if (InputMgr.Instance.Mouse.RightButtonIsPressed && Player.Instance.StudyPoints > 0 && HintBalloons.Count <= 2)
            {
                foreach (Car car in Cars)
                {
                    if (Collision.PointIsInRect(InputMgr.Instance.Mouse.Location, car.AABB))
                    {
                        // A car that already has a hint gets no second one and costs nothing.
                        if (HintBalloons.TrueForAll(b => b.FollowThisCar != car))
                        {
                            TextBalloon balloon = PoolTextBalloons.New();
                            balloon.Initialize(car.Glyph, car);
                            // Links the balloon to the car, so the balloon can go away when the
                            // car does.
                            balloon.DisposeWithThisObject = car;
                            HintBalloons.Add(balloon);
                            Player.Instance.StudyPoints -= 1;
                        }
                        break;//Don't add a second balloon when there are two overlapping cars
                    }
                }
            }
            // Saves, then switches to the main menu. The rest of this Update still runs on the old
            // level.
            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Escape))
            {
                Player.Instance.Save();
                Engine.Instance.ActiveState = new MainMenu(true);
            }
            ControlMgr.Instance.Update(gameTime);
            // A copy is walked, as a car that ends its trip may spawn new cars.
            Cars.ToList().ForEach(c => c.Update(gameTime));
            // Disposed cars are removed only after every car's update has finished.
            Cars.RemoveAll(c => c.IsDisposed);
            Spawners.ForEach(s => s.Update(gameTime));

            // Refills the road whenever fewer than four cars are left.
            if (Cars.Count < 4)
            {
                Spawn4NewCars();
            }

            TextBalloons.ForEach(b => b.Update(gameTime));
            TextBalloons.RemoveAll(b => b.IsDisposed);
            HintBalloons.ForEach(b => b.Update(gameTime));
            HintBalloons.RemoveAll(b => b.IsDisposed);
            // Runs after both balloon lists have dropped their disposed balloons for this frame.
            PoolTextBalloons.CleanUp();

            // Retries the target choice each frame while it is unset and cars exist.
            if (GlyphToShoot == null && Cars.Count > 0)
            {
                SetGlyphToShoot();
            }
            SlideIn.Update(gameTime);
        }
        /// <summary>
        /// Only spawners whose lane is empty and whose spawn point is clear qualify. The first
        /// qualifying ones in Spawners order spawn, up to four: with six qualifying, spawners 0 to
        /// 3 in that order fire. With none qualifying, nothing spawns.
        /// </summary>
        private void Spawn4NewCars()
        {
            List<Spawner> spawnersToSelectFrom = Spawners.Where(s => s.CarsOnLaneCnt == 0 && s.SpawnIsClear()).ToList();
            int spawnCount = Math.Min(4, spawnersToSelectFrom.Count);
            for (int i = 0; i < spawnCount; i++)
            {
                spawnersToSelectFrom[i].Spawn();
            }
        }

        /// <summary>
        /// Only cars that are not disposed and are at least 400 from their destination can become
        /// the target. The target is their glyph, chosen by a random index between 0 and Count-1,
        /// and the slide-in prompt restarts with it.
        /// </summary>
        public void SetGlyphToShoot()
        {
            //Get all cars that can be choosen
            List<Car> carsInValidRange = Cars.Where(c => c.IsDisposed == false && c.DistanceToDestination() >= 400).ToList();
            // With no car far enough out, four new cars are spawned and the choice retried. While
            // no spawner is free nothing is added, so the target stays unset and Update retries.
            if (carsInValidRange.Count > 0)//If we have all cars within a stars disatnce someone probibly moved his mouse to the middle of the screen. Spawn in 4 New cars.              
            {
                GlyphToShoot = carsInValidRange[Maths.RandomNr(0, carsInValidRange.Count - 1)].Glyph;
                SlideIn.StartNewSlide(GlyphToShoot);
            }
            else
            {
                // Comparing the count before and after spawning tells whether any car was added,
                // which decides between retrying and clearing the target.
                int carCnt = Cars.Count;
                Spawn4NewCars();
                if (Cars.Count > carCnt)
                    SetGlyphToShoot();
                else
                    GlyphToShoot = null;
            }

        }

        /// <summary>
        /// Items drawn later appear on top, so the prompt, controls, points and cursor cover the
        /// cars and balloons.
        /// </summary>
        public void Draw()
        {

            Engine.Instance.SpriteBatch.Draw(BG, Vector2.Zero, Color.White);
            Cars.ForEach(c => c.Draw());
            Cannon.Draw();

            HintBalloons.ForEach(b => b.Draw());

            TextBalloons.ForEach(b => b.Draw());

            // While a new target slides in, the slide replaces the static orange romaji.
            if (GlyphToShoot != null)
            {
                if (SlideIn.IsSliding == false)
                {
                    GlyphToShoot.DrawRomaji(RomajiGUIFont, GlyphToShootDrawRect, Color.Orange);
                }
                else
                {
                    SlideIn.Draw();
                }
            }

            ControlMgr.Instance.Draw();
            Engine.Instance.SpriteBatch.DrawString(StudyPointsFont, Player.Instance.StudyPointsShortSB, StudyPointsLocation, Color.Goldenrod);

            // Green crosshair when the cannon can fire, red when it can't.
            if (Cannon.IsReady)
            {
                InputMgr.Instance.Mouse.DrawColor = Color.Green;
            }
            else
            {
                InputMgr.Instance.Mouse.DrawColor = Color.Red;
            }
            InputMgr.Instance.DrawMouse(Engine.Instance.SpriteBatch);
        }
    }
}

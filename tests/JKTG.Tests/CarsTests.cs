/*
 * Drives the Cars level through the shared GameFixture. Start opens it from the main menu with the
 * D2 key and the "All Kana" choice, then runs frames until at least four cars exist and a target
 * glyph is set. FindCar waits for a car whose centre no other car covers, and Mouse builds a mouse
 * state over that centre. Each test then feeds frames through Game.Frame and checks study points,
 * disposed cars and text balloons, and ends with Escape. Place reaches the private Location and
 * Direction fields of Car by reflection to put cars at a chosen distance from the end of their
 * trip.
 */
using System;
using System.Linq;
using System.Reflection;
using JKTG.Games.MultiCar;
using JKTG.Menu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XNALib;
using Xunit;

namespace JKTG.Tests
{
    [Collection("Game")]
    public class CarsTests
    {
        readonly GameFixture Game;

        public CarsTests(GameFixture game)
        {
            Game = game;
        }

        /// <summary>
        /// Opens Cars from the main menu with all kana and runs frames until cars drive and a
        /// target glyph is shown.
        /// </summary>
        void Start()
        {
            // The setting lives on the shared Player.Instance, so it is set here before the level
            // starts rather than being left at whatever an earlier test or profile set.
            Player.Instance.Settings.Cars.CarVelocityModifier = 0;
            Engine.Instance.ActiveState = new MainMenu(false);
            Game.Press(Keys.D2);
            Game.Choose(Assert.IsType<LevelSelect>(Engine.Instance.ActiveState), "All Kana");
            Assert.Same(Level.Instance, Engine.Instance.ActiveState);
            // Gives up after 100 frames; the assertion below then reports a missing target.
            for (int i = 0; i < 100 && (Level.Instance.Cars.Count < 4 || Level.Instance.GlyphToShoot == null); i++)
                Game.Wait(1);
            Assert.NotNull(Level.Instance.GlyphToShoot);
        }

        /// <summary>
        /// A car that fits and whose box centre lies in no other car's box, so a click there hits it.
        /// Runs frames until the cars have moved into such a place.
        /// </summary>
        Car FindCar(Func<Car, bool> fits)
        {
            for (int i = 0; i < 600; i++)
            {
                // A candidate must be live and fit, and no other car's box may contain its box
                // centre; o == c lets a car ignore its own box. Disposed cars are still counted as
                // blockers.
                Car car = Level.Instance.Cars.FirstOrDefault(c => !c.IsDisposed && fits(c) &&
                    Level.Instance.Cars.All(o => o == c || !o.AABB.Contains(c.AABB.Center)));
                if (car != null)
                    return car;
                Game.Wait(1);
            }
            // After 600 frames with no such car the test fails with this exception.
            throw new Exception("no car fits");
        }

        static MouseState Mouse(Car car, bool left, bool right = false)
        {
            // The car's box centre is multiplied by Mouse2.Scale before it becomes the mouse
            // position.
            Vector2 at = car.AABB.Center.ToVector2() * Mouse2.Scale;
            // The arguments follow the XNA order: x, y, scroll wheel, then the left, middle, right
            // and two extra buttons; only left and right can be pressed here.
            return new MouseState((int)at.X, (int)at.Y, 0, left ? ButtonState.Pressed : ButtonState.Released,
                ButtonState.Released, right ? ButtonState.Pressed : ButtonState.Released, ButtonState.Released, ButtonState.Released);
        }

        [Fact]
        public void ShootingTheCarWithTheTargetGlyphGivesFiveAndTheButtonMustBeReleased()
        {
            Game.Run(() =>
            {
                Start();
                string target = Level.Instance.GlyphToShoot.Romaji;
                Car good = FindCar(c => c.Glyph.Romaji == target);
                // Searched after good, so the predicate c != good guarantees a second, distinct
                // car.
                Car other = FindCar(c => c != good);
                int sp = Player.Instance.StudyPoints;

                // A left press over the target car alone scores +5 and disposes it in the same
                // frame.
                Game.Frame(new KeyboardState(), Mouse(good, true));
                Assert.Equal(sp + 5, Player.Instance.StudyPoints);
                Assert.True(good.IsDisposed);

                // Still held, swept over another car: no shot.
                Game.Frame(new KeyboardState(), Mouse(other, true));
                // The button was never released between the two frames, so sweeping over another
                // car must not fire.
                Assert.False(other.IsDisposed);
                Assert.Equal(sp + 5, Player.Instance.StudyPoints);
                Game.Press(Keys.Escape);
                Assert.IsType<MainMenu>(Engine.Instance.ActiveState);
            });
        }

        [Fact]
        public void AWrongCarCostsTwoShowsABalloonAndTheCannonReloadsForThreeSeconds()
        {
            Game.Run(() =>
            {
                Start();
                string target = Level.Instance.GlyphToShoot.Romaji;
                Car wrong = FindCar(c => c.Glyph.Romaji != target);
                int sp = Player.Instance.StudyPoints;
                int balloons = Level.Instance.TextBalloons.Count;

                // Press, then release: the next shot needs a fresh press after this release.
                Game.Frame(new KeyboardState(), Mouse(wrong, true));
                Game.Frame(new KeyboardState(), Mouse(wrong, false));
                Assert.Equal(sp - 2, Player.Instance.StudyPoints);
                Assert.True(wrong.IsDisposed);
                // A wrong hit adds exactly one text balloon.
                Assert.Equal(balloons + 1, Level.Instance.TextBalloons.Count);

                Car next = FindCar(c => true);
                Game.Frame(new KeyboardState(), Mouse(next, true));
                Game.Frame(new KeyboardState(), Mouse(next, false));
                // Right after the wrong shot the cannon is still reloading, so this click does
                // nothing.
                Assert.False(next.IsDisposed);

                // Waiting out the reload; the frame at 394 was a release, so the press at 399 is
                // fresh.
                Game.Wait(190);
                next = FindCar(c => true);
                Game.Frame(new KeyboardState(), Mouse(next, true));
                Assert.True(next.IsDisposed);
                Game.Press(Keys.Escape);
            });
        }

        [Fact]
        public void ARightClickHintCostsOneOncePerCarAndNeedsPoints()
        {
            Game.Run(() =>
            {
                Start();
                Car car = FindCar(c => true);
                Player.Instance.StudyPoints = 0;
                // With 0 points a right-click hint must not be charged, so the total stays at 0.
                Game.Frame(new KeyboardState(), Mouse(car, false, true));
                Game.Frame(new KeyboardState(), Mouse(car, false));
                Assert.Equal(0, Player.Instance.StudyPoints);

                Player.Instance.StudyPoints = 10;
                for (int i = 0; i < 2; i++)
                {
                    Game.Frame(new KeyboardState(), Mouse(car, false, true));
                    Game.Frame(new KeyboardState(), Mouse(car, false));
                    // Still 9 after the second pass: the hint for this car is charged only once.
                    Assert.Equal(9, Player.Instance.StudyPoints);
                }
                // A right click never shoots the car.
                Assert.False(car.IsDisposed);
                Game.Press(Keys.Escape);
            });
        }

        /// <summary>
        /// Moves the car along its lane to this distance before the end of its trip.
        /// </summary>
        static void Place(Car car, float distance)
        {
            FieldInfo location = typeof(Car).GetField("Location", BindingFlags.Instance | BindingFlags.NonPublic);
            FieldInfo direction = typeof(Car).GetField("Direction", BindingFlags.Instance | BindingFlags.NonPublic);
            // Moves the car by Direction times (remaining distance minus distance); with 300 left
            // and distance 110 it moves by 190 times Direction, leaving 110 to go.
            location.SetValue(car, (Vector2)location.GetValue(car) + (Vector2)direction.GetValue(car) * (car.DistanceToDestination() - distance));
        }

        /// <summary>
        /// Starts Cars with only the four cars that Update spawns when fewer than four are left.
        /// </summary>
        void StartWithFourCars()
        {
            Start();
            // With every car disposed, the next frame's Update spawns the fresh set of four.
            Level.Instance.Cars.ForEach(c => c.IsDisposed = true);
            Game.Wait(1);
            Assert.Equal(4, Level.Instance.Cars.Count);
        }

        [Fact]
        public void AHitWhileEveryLaneIsTakenAndNoCarIsFarEnoughOutTakesTheNextTargetFromTheLaneThatFrees()
        {
            Game.Run(() =>
            {
                StartWithFourCars();
                // Each lane without a car spawns one, so all eight lanes hold a car.
                Level.Instance.Spawners.ForEach(s => { if (s.CarsOnLaneCnt == 0) s.Spawn(); });
                Assert.Equal(8, Level.Instance.Cars.Count);
                // Every car is left 110 from the end of its trip.
                Level.Instance.Cars.ForEach(c => Place(c, 110));

                Car car = Level.Instance.Cars[0];
                Game.Frame(new KeyboardState(), Mouse(car, true));
                Game.Frame(new KeyboardState(), Mouse(car, false));
                Assert.True(car.IsDisposed);
                // The lane the hit car leaves takes a new car, which carries the new target.
                Assert.Contains(Level.Instance.Cars, c => c.Glyph == Level.Instance.GlyphToShoot);
                Game.Press(Keys.Escape);
            });
        }

        [Fact]
        public void TheTargetLeavingWhileNoCarIsFarEnoughOutCostsThreeAndNewCarsBringTheNextTarget()
        {
            Game.Run(() =>
            {
                StartWithFourCars();
                Glyph target = Level.Instance.GlyphToShoot;
                Car[] cars = Level.Instance.Cars.ToArray();
                for (int i = 0; i < cars.Length; i++)
                {
                    // Car 0 keeps the target. Each other car gets the first hiragana whose romaji
                    // differs from the target and that no earlier car holds, so only car 0
                    // matches.
                    cars[i].Glyph = i == 0 ? target : GlyphMgr.Instance.Hiragana.Values.First(g => g.Romaji != target.Romaji && cars.Take(i).All(c => c.Glyph != g));
                    // Car 0 is 5 from the end of its trip and leaves within a few frames; the
                    // others sit at 110.
                    Place(cars[i], i == 0 ? 5 : 110);
                }
                int sp = Player.Instance.StudyPoints;
                // Up to 60 frames for car 0 to reach its destination and be disposed.
                for (int i = 0; i < 60 && !cars[0].IsDisposed; i++)
                    Game.Wait(1);
                Assert.True(cars[0].IsDisposed);
                // Letting the target leave unshot costs 3 points.
                Assert.Equal(sp - 3, Player.Instance.StudyPoints);
                Assert.True(Level.Instance.Cars.Count > 4);
                Assert.Contains(Level.Instance.Cars, c => c.Glyph == Level.Instance.GlyphToShoot);
                Game.Press(Keys.Escape);
            });
        }
    }
}

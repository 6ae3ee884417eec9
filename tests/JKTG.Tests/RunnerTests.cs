/*
 * Plays the Runners game, opened with key 1 and All Kana. StartAndWaitForEnemy sets the runner
 * settings, opens the level and waits until an enemy becomes the target. Each test then types
 * answers, uses the bomb, or sends an enemy to the left edge, and checks study points and
 * Level.Instance.Enemies. Escape at the end returns to the main menu for the next test.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using JKTG.Games.Runner;
using JKTG.Menu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace JKTG.Tests
{
    [Collection("Game")]
    public class RunnerTests
    {
        readonly GameFixture Game;

        public RunnerTests(GameFixture game)
        {
            Game = game;
        }

        /// <summary>
        /// Opens Runners from the main menu with all kana, the target locked, and runs the game
        /// forward until the spawners have sent an enemy and it became the target.
        /// </summary>
        Enemy StartAndWaitForEnemy()
        {
            // Locking the target keeps ActiveEnemy on the same enemy between answers. All four
            // settings are written to the player before the level is opened.
            Player.Instance.Settings.Runners.LockActiveEnemy = true;
            Player.Instance.Settings.Runners.EnableFlyers = true;
            Player.Instance.Settings.Runners.SpawnSpeed = Level.eSpawnSpeed.Normal;
            Player.Instance.Settings.Runners.EnemyVelocityModifier = 0;
            Engine.Instance.ActiveState = new MainMenu(false);
            Game.Press(Keys.D1);
            Game.Choose(Assert.IsType<LevelSelect>(Engine.Instance.ActiveState), "All Kana");
            Assert.Same(Level.Instance, Engine.Instance.ActiveState);
            // Steps half-second frames, for up to 30 s, until a spawner has sent an enemy. The
            // assert fails the test if no enemy became the target.
            for (int i = 0; i < 60 && Level.Instance.ActiveEnemy == null; i++)
                Game.Wait(1, 500);
            Assert.NotNull(Level.Instance.ActiveEnemy);
            return Level.Instance.ActiveEnemy;
        }

        [Fact]
        public void TypingTheTargetsRomajiAndEnterKillsItForFivePoints()
        {
            Game.Run(() =>
            {
                Enemy enemy = StartAndWaitForEnemy();
                int sp = Player.Instance.StudyPoints;

                // Type sends each letter of the romaji upper-cased, and Enter then submits the
                // answer.
                Game.Type(enemy.Glyph.Romaji);
                Game.Press(Keys.Enter);

                Assert.Equal(sp + 5, Player.Instance.StudyPoints);
                Assert.True(enemy.IsDisposed);
                Assert.DoesNotContain(enemy, Level.Instance.Enemies);
                Game.Press(Keys.Escape);
                Assert.IsType<MainMenu>(Engine.Instance.ActiveState);
            });
        }

        [Fact]
        public void EachWrongAnswerCostsOneAndTheThirdKillsTheTarget()
        {
            Game.Run(() =>
            {
                Enemy enemy = StartAndWaitForEnemy();
                int sp = Player.Instance.StudyPoints;

                // Q is used as a wrong answer: each one costs a point, and the target must survive
                // the first two.
                for (int i = 0; i < 2; i++)
                {
                    Game.Type("Q");
                    Game.Press(Keys.Enter);
                }
                Assert.Equal(sp - 2, Player.Instance.StudyPoints);
                Assert.False(enemy.IsDisposed);
                Assert.Same(enemy, Level.Instance.ActiveEnemy);

                // The third wrong answer still costs one point, and it removes the target.
                Game.Type("Q");
                Game.Press(Keys.Enter);
                Assert.Equal(sp - 3, Player.Instance.StudyPoints);
                Assert.True(enemy.IsDisposed);
                Assert.DoesNotContain(enemy, Level.Instance.Enemies);
                Game.Press(Keys.Escape);
            });
        }

        [Fact]
        public void TheBombClearsTheFieldForFivePlusOnePerEnemyOnceUntilItReloads()
        {
            Game.Run(() =>
            {
                StartAndWaitForEnemy();
                // Copies the enemies on the field before the bomb so the cost can be worked out
                // from their count. For example, with 3 enemies the bomb takes 5 + 3 = 8 points.
                List<Enemy> before = new List<Enemy>(Level.Instance.Enemies);
                int sp = Player.Instance.StudyPoints;

                Game.Press(Keys.Space);
                Assert.Equal(sp - 5 - before.Count, Player.Instance.StudyPoints);
                Assert.All(before, e => Assert.DoesNotContain(e, Level.Instance.Enemies));

                // A second Space straight away must change nothing, because the bomb has not
                // reloaded yet.
                Game.Press(Keys.Space);
                Assert.Equal(sp - 5 - before.Count, Player.Instance.StudyPoints);

                Game.Wait(13, 500);     // reloaded after 6.5 s
                // Enemies spawned during the wait are counted now, so the expected total is the
                // current points minus 5, minus one for each enemy on the field when Space is
                // pressed.
                sp = Player.Instance.StudyPoints - 5 - Level.Instance.Enemies.Count;
                Game.Press(Keys.Space);
                Assert.Equal(sp, Player.Instance.StudyPoints);
                Game.Press(Keys.Escape);
            });
        }

        [Fact]
        public void ARunnerThatReachesTheLeftEdgeShowsItsAnswerAndMoreAreSpawned()
        {
            Game.Run(() =>
            {
                Enemy enemy = StartAndWaitForEnemy();
                // Answers is a private list in Level, read by reflection, that receives an answer
                // when a runner reaches the edge.
                IList answers = (IList)typeof(Level).GetField("Answers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Level.Instance);
                // Alone on the field, it crosses in one millisecond, too short for a spawner's timer to run out.
                Level.Instance.Enemies.RemoveAll(e => e != enemy);
                // A huge static speed multiplier for one 1 ms frame carries the enemy across. The
                // multiplier is set back to 0 at once, so later frames and tests are not affected.
                Enemy.VelocityModifier = 1e6f;
                Game.Wait(1, 1);
                Enemy.VelocityModifier = 0;

                Assert.True(enemy.IsDisposed);
                Assert.Single(answers);
                // Afterwards, 2 or 3 enemies must be on the field, which shows that more were sent
                // once the runner was gone.
                Assert.InRange(Level.Instance.Enemies.Count, 2, 3);
                Game.Press(Keys.Escape);
            });
        }
    }
}

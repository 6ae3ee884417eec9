/*
 * Holds MenuNav, the helpers that the other test classes use to choose a menu entry and to find
 * the Tester profile. It also tests the main menu's credits, the library book and exiting. Most
 * tests build a new MainMenu, press a number key to open a screen, and drive that screen with key
 * presses, clicks and timed waits inside Game.Run.
 */
using System;
using System.Linq;
using System.Reflection;
using JKTG.Menu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XNALib;
using XNALib.Controls;
using Xunit;

namespace JKTG.Tests
{
    static class MenuNav
    {
        /// <summary>Moves the menu's selection down to the choice with this caption and presses Enter.</summary>
        public static void Choose(this GameFixture game, XNALib.ScrollMenu menu, string caption)
        {
            // Presses Down until the caption is selected, at most Count + 1 times. If the caption
            // was never reached, the assert fails the test instead of pressing Enter on the wrong
            // entry.
            for (int i = 0; i <= menu.Choices.Count && menu.Choices[menu.SelectedIdx].Caption != caption; i++)
                game.Press(Keys.Down);
            Assert.Equal(caption, menu.Choices[menu.SelectedIdx].Caption);
            game.Press(Keys.Enter);
        }

        public static Player Tester
        {
            // The profile the fixture created and saved at start-up, found again in the profile
            // manager's list by file name. List.Find returns null if that file is not in the list.
            get { return ProfileMgr.Instance.AllPlayers.Find(p => p.FileName == "Tester.xml"); }
        }
    }

    [Collection("Game")]
    public class MenuTests
    {
        readonly GameFixture Game;

        public MenuTests(GameFixture game)
        {
            Game = game;
        }

        [Fact]
        public void LeftAloneTheCreditsRunOutAndTheMainMenuTheyWereGivenComesBack()
        {
            Game.Run(() =>
            {
                Engine.Instance.ActiveState = new MainMenu(false);
                Game.Press(Keys.D8);
                Credits credits = Assert.IsType<Credits>(Engine.Instance.ActiveState);

                // An empty list is gone once the screen's height has scrolled by (16 s); the laid
                // out lines take close to a minute.
                Game.Wait(30, 1000);
                Assert.Same(credits, Engine.Instance.ActiveState);
                // Then steps one-second frames, for up to two more minutes, until the credits
                // leave. The screen that comes back must be the MainMenu the credits were given as
                // Parent.
                for (int i = 0; i < 120 && Engine.Instance.ActiveState == credits; i++)
                    Game.Wait(1, 1000);
                Assert.IsType<MainMenu>(credits.Parent);
                Assert.Same(credits.Parent, Engine.Instance.ActiveState);
            });
        }

        [Fact]
        public void TheLibraryPageScrollsNesTwoPhotosAndOpensOneOnAClick()
        {
            Game.Run(() =>
            {
                Engine.Instance.ActiveState = new MainMenu(false);
                Game.Press(Keys.D9);
                Assert.IsType<Menu.Library.Book>(Engine.Instance.ActiveState);
                // The glyph is drawn over the page's background.
                Color[] pixel = new Color[1];
                // Reads the one back-buffer pixel where the glyph is drawn. The compared colour is
                // the page background, so any other colour shows that the glyph was drawn there.
                Engine.Instance.Graphics.GraphicsDevice.GetBackBufferData(new Rectangle(280, 114, 1, 1), pixel, 0, 1);
                Assert.NotEqual(new Color(51, 41, 30), pixel[0]);
                ThumbnailScroller scroller = ControlMgr.Instance.Controls.OfType<ThumbnailScroller>().Single();
                // The two arrow buttons are told apart by x position: the leftmost is previous and
                // the other is next. Only next is visible at first, and each click swaps which
                // arrow shows.
                Button[] arrows = ControlMgr.Instance.Controls.OfType<Button>().OrderBy(b => b.Location.X).ToArray();
                Button prev = arrows[0], next = arrows[1];
                Assert.True(scroller.IsVisible);
                Assert.Equal(new[] { false, true }, new[] { prev.IsVisible, next.IsVisible });

                Game.Click(next.AABB.Center.ToVector2() * Mouse2.Scale);
                Assert.Equal(new[] { true, false }, new[] { prev.IsVisible, next.IsVisible });
                Game.Click(prev.AABB.Center.ToVector2() * Mouse2.Scale);
                Assert.Equal(new[] { false, true }, new[] { prev.IsVisible, next.IsVisible });

                // The open photo takes the next key for itself.
                Game.Click(scroller.AABB.Center.ToVector2() * Mouse2.Scale);
                // The open photo takes this first Escape, so the book stays active. The second
                // Escape leaves for the main menu.
                Game.Press(Keys.Escape);
                Assert.IsType<Menu.Library.Book>(Engine.Instance.ActiveState);
                Game.Press(Keys.Escape);
                Assert.IsType<MainMenu>(Engine.Instance.ActiveState);
            });
        }

        [Theory]
        [InlineData(Keys.Escape)]
        [InlineData(Keys.Up, Keys.Enter)]
        public void EscapeOrTheExitChoiceAsksTheGameToExit(params Keys[] keys)
        {
            // Game keeps its exit request in a private bool field. Reflection finds it as the only
            // non-public instance bool whose name contains "exit", so the test can read it and
            // clear it. Single throws if no field, or more than one, matches.
            FieldInfo shouldExit = typeof(Microsoft.Xna.Framework.Game)
                .GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Single(f => f.FieldType == typeof(bool) && f.Name.IndexOf("exit", StringComparison.OrdinalIgnoreCase) >= 0);
            Game.Run(() =>
            {
                Engine.Instance.ActiveState = new MainMenu(false);
                try
                {
                    Assert.False((bool)shouldExit.GetValue(Game.Game));
                    // Escape asks to exit directly. Up moves the selection to the exit choice, and
                    // Enter confirms it.
                    Game.Press(keys);
                    Assert.True((bool)shouldExit.GetValue(Game.Game));
                }
                finally
                {
                    // Clears the request again so the fixture's game is not left flagged to exit
                    // for the tests that follow.
                    shouldExit.SetValue(Game.Game, false);
                }
            });
        }
    }
}

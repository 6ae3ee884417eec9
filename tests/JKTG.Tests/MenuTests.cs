using System;
using System.Linq;
using System.Reflection;
using JKTG.Menu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace JKTG.Tests
{
    static class MenuNav
    {
        /// <summary>Moves the menu's selection down to the choice with this caption and presses Enter.</summary>
        public static void Choose(this GameFixture game, XNALib.ScrollMenu menu, string caption)
        {
            for (int i = 0; i <= menu.Choices.Count && menu.Choices[menu.SelectedIdx].Caption != caption; i++)
                game.Press(Keys.Down);
            Assert.Equal(caption, menu.Choices[menu.SelectedIdx].Caption);
            game.Press(Keys.Enter);
        }

        public static Player Tester
        {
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

        [Theory]
        [InlineData(typeof(OptionsMenu), Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Enter)]
        [InlineData(typeof(Credits), Keys.D8)]
        [InlineData(typeof(Menu.Library.Book), Keys.D9)]
        public void ChoiceOpensItsScreenAndEscapeReturnsToTheMainMenu(Type screen, params Keys[] keys)
        {
            Game.Run(() =>
            {
                Engine.Instance.ActiveState = new MainMenu(false);
                Game.Press(keys);
                Assert.IsType(screen, Engine.Instance.ActiveState);

                Game.Press(Keys.Escape);
                Assert.IsType<MainMenu>(Engine.Instance.ActiveState);
            });
        }

        [Theory]
        [InlineData(Keys.Escape)]
        [InlineData(Keys.Up, Keys.Enter)]
        public void EscapeOrTheExitChoiceAsksTheGameToExit(params Keys[] keys)
        {
            FieldInfo shouldExit = typeof(Microsoft.Xna.Framework.Game)
                .GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Single(f => f.FieldType == typeof(bool) && f.Name.IndexOf("exit", StringComparison.OrdinalIgnoreCase) >= 0);
            Game.Run(() =>
            {
                Engine.Instance.ActiveState = new MainMenu(false);
                try
                {
                    Assert.False((bool)shouldExit.GetValue(Game.Game));
                    Game.Press(keys);
                    Assert.True((bool)shouldExit.GetValue(Game.Game));
                }
                finally
                {
                    shouldExit.SetValue(Game.Game, false);
                }
            });
        }
    }
}

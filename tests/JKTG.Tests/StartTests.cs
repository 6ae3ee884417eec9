/*
 * Checks which screen Game1's LoadContent opens, invoked here by reflection, for a given
 * remembered profile filename: a known profile opens MainMenu with that player loaded, and an
 * unknown one opens ProfileMenu with no player. The finally block restores the Tester profile and
 * player, so later tests in the "Game" collection (which xUnit never runs in parallel) start from
 * the same shared state.
 */
using System;
using System.IO;
using System.Reflection;
using JKTG.Menu;
using Xunit;

namespace JKTG.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture Game;

        public StartTests(GameFixture game)
        {
            Game = game;
        }

        /// <summary>Game1's start runs again (as MonoGame runs it once) on the remembered profile given.</summary>
        [Theory]
        [InlineData("Tester.xml", typeof(MainMenu), "Tester")]
        [InlineData("gone.xml", typeof(ProfileMenu), null)]
        public void StartOpensTheMainMenuWithTheRememberedProfileElseTheProfileMenu(string remembered, Type screen, string player)
        {
            Game.Run(() =>
            {
                try
                {
                    SettingsMgr.Instance.LastUsedProfileFilename = remembered;
                    // Clearing the player first means a non-null name at the assert can only have
                    // been loaded by LoadContent.
                    Player.Instance = null;
                    // A glyph's texture that is open for reading elsewhere still loads.
                    using (File.OpenRead(SettingsMgr.Instance.GlyphFolder + "Katakana/a.png"))
                        typeof(Game1).GetMethod("LoadContent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Game.Game, null);

                    Assert.IsType(screen, Engine.Instance.ActiveState);
                    Assert.Equal(player, Player.Instance?.Name.ToString());
                }
                finally
                {
                    SettingsMgr.Instance.LastUsedProfileFilename = "Tester.xml";
                    Player.Instance = MenuNav.Tester;
                }
            });
        }
    }
}

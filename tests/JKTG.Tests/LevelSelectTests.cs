/*
 * Drives the Runners level select through the shared game fixture. Each test resets the player and
 * the glyph pool, opens the menu from a new main menu with key 1, then picks a caption with Choose
 * and checks the pool and the active screen. Every step runs inside Game.Run, so it executes on
 * the game thread one frame at a time. Each test presses Escape before it ends so that the next
 * test can replace the active state with its own main menu.
 */
using System.Collections.Generic;
using System.Linq;
using JKTG.Menu;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace JKTG.Tests
{
    [Collection("Game")]
    public class LevelSelectTests
    {
        readonly GameFixture Game;

        public LevelSelectTests(GameFixture game)
        {
            Game = game;
        }

        /// <summary>
        /// Points Player.Instance back at the Tester profile and gives the glyph manager a new
        /// empty pool, so the pool asserts see only what this menu put there. IsType fails the test
        /// if key 1 opened any other screen.
        /// </summary>
        LevelSelect OpenRunnersLevelSelect()
        {
            Player.Instance = MenuNav.Tester;
            GlyphMgr.Instance.Pool = new List<Glyph>();
            Engine.Instance.ActiveState = new MainMenu(false);
            Game.Press(Keys.D1);
            return Assert.IsType<LevelSelect>(Engine.Instance.ActiveState);
        }

        [Fact]
        public void TheLockedPresetStartsNothing()
        {
            Game.Run(() =>
            {
                LevelSelect menu = OpenRunnersLevelSelect();
                // Katakana Advanced is expected to be locked for Tester, so choosing it must
                // neither switch screens nor fill the pool.
                Game.Choose(menu, "Katakana Advanced");

                Assert.Same(menu, Engine.Instance.ActiveState);
                Assert.Empty(GlyphMgr.Instance.Pool);
                Game.Press(Keys.Escape);
            });
        }

        [Theory]
        [InlineData("Katakana Vowels")]
        [InlineData("All Hiragana")]
        public void AChoiceFillsThePoolAndStartsTheGame(string caption)
        {
            Game.Run(() =>
            {
                // A caption that names a preset is compared against that preset's glyphs. A
                // caption with no preset, such as All Hiragana, must fill the pool with every
                // hiragana glyph in the dictionary's order.
                GlyphPreset preset = GlyphMgr.Instance.Presets.Find(p => p.Name == caption);
                List<Glyph> expected = preset != null ? preset.GlyphsInPreset : GlyphMgr.Instance.Hiragana.Values.ToList();
                Game.Choose(OpenRunnersLevelSelect(), caption);

                Assert.Equal(expected, GlyphMgr.Instance.Pool);
                // The runner level is a singleton, so Assert.Same checks that the choice opened
                // Level.Instance itself.
                Assert.Same(Games.Runner.Level.Instance, Engine.Instance.ActiveState);
                Game.Press(Keys.Escape);
                Assert.IsType<MainMenu>(Engine.Instance.ActiveState);
            });
        }

        [Fact]
        public void LastUsedIsOfferedOnlyForACustomPresetAndFillsThePoolWithIt()
        {
            Game.Run(() =>
            {
                try
                {
                    Player.Instance = MenuNav.Tester;
                    // Katakana Vowels is a built-in preset, so no caption starting with "Last
                    // used" may be offered for it.
                    Player.Instance.LastUsedPreset = "Katakana Vowels";
                    Assert.DoesNotContain(OpenRunnersLevelSelect().Choices, c => c.Caption.StartsWith("Last used"));
                    Game.Press(Keys.Escape);

                    // My Mix is a custom preset, so the menu offers it under the caption "Last
                    // used: My Mix", and choosing that entry must load its glyphs.
                    Player.Instance.LastUsedPreset = "My Mix";
                    Game.Choose(OpenRunnersLevelSelect(), "Last used: My Mix");
                    Assert.Equal(GlyphMgr.Instance.Presets.Find(p => p.Name == "My Mix").GlyphsInPreset, GlyphMgr.Instance.Pool);
                    Assert.Same(Games.Runner.Level.Instance, Engine.Instance.ActiveState);
                    Game.Press(Keys.Escape);
                }
                finally
                {
                    // Clears the remembered preset and saves the profile so that later tests do
                    // not find My Mix remembered.
                    Player.Instance.LastUsedPreset = string.Empty;
                    Player.Instance.Save();
                }
            });
        }
    }
}

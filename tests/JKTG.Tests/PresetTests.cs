/*
 * Opens the presets menu with key 5 and clicks the My Mix button. It checks that a custom preset
 * fills the glyph pool and is remembered in the Tester profile, both in memory and in the saved
 * file.
 */
using System.Linq;
using JKTG.Menu;
using Microsoft.Xna.Framework.Input;
using XNALib.Controls;
using Xunit;

namespace JKTG.Tests
{
    [Collection("Game")]
    public class PresetTests
    {
        readonly GameFixture Game;

        public PresetTests(GameFixture game)
        {
            Game = game;
        }

        [Fact]
        public void ClickingACustomPresetFillsThePoolAndRemembersIt()
        {
            Game.Run(() =>
            {
                Player.Instance = MenuNav.Tester;
                try
                {
                    // Clearing the pool first means its count and contents below come only from
                    // the click.
                    GlyphMgr.Instance.Pool.Clear();
                    Engine.Instance.ActiveState = new MainMenu(false);
                    Game.Press(Keys.D5);
                    Assert.IsType<PresetsMenu>(Engine.Instance.ActiveState);

                    Button button = ControlMgr.Instance.Controls.OfType<Button>().Single(b => b.Caption.ToString() == "My Mix");
                    Game.Click(button.AABB.Center.ToVector2());

                    // Each button carries its preset in Tag. My Mix holds 12 glyphs.
                    GlyphPreset preset = (GlyphPreset)button.Tag;
                    Assert.Equal(12, GlyphMgr.Instance.Pool.Count);
                    Assert.Equal(preset.GlyphsInPreset, GlyphMgr.Instance.Pool);
                    Assert.Equal("My Mix", Player.Instance.LastUsedPreset);
                    // Player.Load reads Tester.xml again, so this checks that the remembered
                    // preset was saved and not only set in memory.
                    Assert.Equal("My Mix", Player.Load("Tester.xml").LastUsedPreset);
                    Game.Press(Keys.Escape);
                    Assert.IsType<MainMenu>(Engine.Instance.ActiveState);
                }
                finally
                {
                    // Resets the remembered preset and saves it, so that other tests do not start
                    // with My Mix remembered.
                    Player.Instance.LastUsedPreset = string.Empty;
                    Player.Instance.Save();
                }
            });
        }
    }
}

/*
 * Checks that switching music off in the options menu, opened with key 6, turns the music manager
 * off and is saved. The menu is left either with Escape or with Down and Enter. Music is switched
 * back on and saved afterwards, so other tests keep their settings.
 */
using JKTG.Menu;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace JKTG.Tests
{
    [Collection("Game")]
    public class OptionsTests
    {
        readonly GameFixture Game;

        public OptionsTests(GameFixture game)
        {
            Game = game;
        }

        [Theory]
        [InlineData(Keys.Escape)]
        [InlineData(Keys.Down, Keys.Enter)]
        public void MusicSwitchedOffIsSavedWhenLeaving(params Keys[] leave)
        {
            Game.Run(() =>
            {
                try
                {
                    Engine.Instance.ActiveState = new MainMenu(false);
                    Game.Press(Keys.D6);
                    // Four presses of Down move from the first choice to index 4, Enable music.
                    // Right and Enter then switch it off.
                    Game.Press(Keys.Down, Keys.Down, Keys.Down, Keys.Down);
                    Assert.Equal("Enable music", ((OptionsMenu)Engine.Instance.ActiveState).Choices[4].Caption);
                    Game.Press(Keys.Right, Keys.Enter);
                    Game.Press(leave);

                    Assert.IsType<MainMenu>(Engine.Instance.ActiveState);
                    Assert.False(XNALib.MP3MusicMgr.Instance.EnableMusic);
                    // A newly created SettingsMgr must also report music off, which shows the
                    // value was saved when the menu was left.
                    Assert.False(new SettingsMgr().MusicIsEnabled);
                }
                finally
                {
                    XNALib.MP3MusicMgr.Instance.EnableMusic = SettingsMgr.Instance.MusicIsEnabled = true;
                    SettingsMgr.Instance.Save();
                }
            });
        }
    }
}

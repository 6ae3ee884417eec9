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

        [Fact]
        public void StartOpensTheMainMenuWithTheRememberedProfile()
        {
            Game.Run(() =>
            {
                Assert.Equal(46, GlyphMgr.Instance.Katakana.Count);
                Assert.Equal(46, GlyphMgr.Instance.Hiragana.Count);
                Assert.NotEmpty(GlyphMgr.Instance.Presets);
                Assert.Contains(ProfileMgr.Instance.AllPlayers, p => p.Name.ToString() == "Tester");
                Assert.IsType<MainMenu>(Engine.Instance.ActiveState);
                Assert.Equal("Tester", Player.Instance.Name.ToString());
            });
        }
    }
}

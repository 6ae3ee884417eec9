/*
 * Tests the profile screens reached with key 7: creating a profile by typing a name, refusing an
 * empty name, and choosing an existing profile. Files are checked under Data/Profiles in the
 * fixture's temporary folder, which is the current directory. Each test deletes the files and list
 * entries it made, so the shared profile manager and the Tester profile stay as the other tests
 * expect.
 */
using System.IO;
using System.Xml.Linq;
using JKTG.Menu;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace JKTG.Tests
{
    [Collection("Game")]
    public class ProfileTests
    {
        readonly GameFixture Game;

        public ProfileTests(GameFixture game)
        {
            Game = game;
        }

        /// <summary>
        /// Starts from a new main menu and enters the create screen through the profile list's
        /// "&lt;Create new profile&gt;" entry.
        /// </summary>
        void OpenCreateScreen()
        {
            Engine.Instance.ActiveState = new MainMenu(false);
            Game.Press(Keys.D7);
            Game.Choose((ProfileMenu)Engine.Instance.ActiveState, "<Create new profile>");
            Assert.IsType<CreateProfileMenu>(Engine.Instance.ActiveState);
        }

        [Fact]
        public void TypingANameAndEnterWritesTheProfile()
        {
            Game.Run(() =>
            {
                try
                {
                    OpenCreateScreen();
                    // Type sends the key for each upper-cased letter, yet the name must be stored
                    // as lower-case "newbie".
                    Game.Type("newbie");
                    // Tab and then Enter confirm the form. The test never picks a sex, and F is
                    // what must be saved.
                    Game.Press(Keys.Tab, Keys.Enter);

                    Assert.IsType<ProfileMenu>(Engine.Instance.ActiveState);
                    // The profile is an XML file whose root holds a PlayerData element with Name
                    // and Sex children.
                    XElement data = XDocument.Load("Data/Profiles/newbie.xml").Root.Element("PlayerData");
                    Assert.Equal("newbie", data.Element("Name").Value);
                    Assert.Equal("F", data.Element("Sex").Value);
                    Game.Press(Keys.Escape);
                }
                finally
                {
                    File.Delete("Data/Profiles/newbie.xml");
                    ProfileMgr.Instance.AllPlayers.RemoveAll(p => p.FileName == "newbie.xml");
                }
            });
        }

        [Fact]
        public void EnterWithAnEmptyNameCreatesNothing()
        {
            Game.Run(() =>
            {
                // Counts the profile files and known players first, so the asserts can show that
                // Enter on an empty name wrote nothing and left the create screen open.
                int files = Directory.GetFiles("Data/Profiles").Length;
                int players = ProfileMgr.Instance.AllPlayers.Count;
                OpenCreateScreen();
                Game.Press(Keys.Enter);

                Assert.IsType<CreateProfileMenu>(Engine.Instance.ActiveState);
                Assert.Equal(files, Directory.GetFiles("Data/Profiles").Length);
                Assert.Equal(players, ProfileMgr.Instance.AllPlayers.Count);
                // The first Escape goes back to the profile list and the second to the main menu.
                Game.Press(Keys.Escape, Keys.Escape);
                Assert.IsType<MainMenu>(Engine.Instance.ActiveState);
            });
        }

        [Fact]
        public void ChoosingAProfileMakesItTheRememberedPlayer()
        {
            Game.Run(() =>
            {
                // Keeps the Tester player so that it can be restored as Player.Instance
                // afterwards.
                Player tester = MenuNav.Tester;
                try
                {
                    // Creates a second profile, which then appears in the profile list under its
                    // name.
                    ProfileMgr.Instance.CreateNewPlayer("chosen", 'F');
                    Engine.Instance.ActiveState = new MainMenu(false);
                    Game.Press(Keys.D7);
                    Game.Choose((ProfileMenu)Engine.Instance.ActiveState, "chosen");

                    Assert.IsType<MainMenu>(Engine.Instance.ActiveState);
                    Assert.Equal("chosen.xml", Player.Instance.FileName);
                    Assert.Equal("chosen.xml", SettingsMgr.Instance.LastUsedProfileFilename);
                    // A newly created SettingsMgr must also report chosen.xml, which shows that
                    // choosing the profile saved the setting.
                    Assert.Equal("chosen.xml", new SettingsMgr().LastUsedProfileFilename);
                }
                finally
                {
                    // Restores Tester as the current and remembered player, then deletes the
                    // chosen profile's file and its list entry.
                    Player.Instance = tester;
                    SettingsMgr.Instance.LastUsedProfileFilename = "Tester.xml";
                    SettingsMgr.Instance.Save();
                    File.Delete("Data/Profiles/chosen.xml");
                    ProfileMgr.Instance.AllPlayers.RemoveAll(p => p.FileName == "chosen.xml");
                }
            });
        }
    }
}

/*
 * Checks the game's data files. A Player profile must survive Save and Load under a comma-decimal
 * culture. An edited, older-looking profile must be read with defaults and rewritten in full.
 * SettingsMgr must write default settings when Settings.xml is missing, and GlyphPreset must read
 * glyphs and flags from a preset file. Each test runs inside Game.Run and deletes or restores the
 * files it touches in a finally block.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace JKTG.Tests
{
    [Collection("Game")]
    public class DataRuleTests
    {
        readonly GameFixture Game;

        public DataRuleTests(GameFixture game)
        {
            Game = game;
        }

        /// <summary>
        /// Compares each public field of expected's type, read by reflection, with Equals;
        /// properties are not compared, and actual must be of the same type.
        /// </summary>
        static void AssertSameFields(object expected, object actual)
        {
            foreach (var field in expected.GetType().GetFields())
            {
                object e = field.GetValue(expected), a = field.GetValue(actual);
                Assert.True(Equals(e, a), string.Format("{0}: saved {1}, loaded {2}", field.Name, e, a));
            }
        }

        [Fact]
        public void PlayerAndItsSettingsSurviveSaveAndLoad()
        {
            Game.Run(() =>
            {
                // Kept so the finally block can put the thread's culture back for the tests that
                // follow.
                CultureInfo culture = CultureInfo.CurrentCulture;
                try
                {
                    // A culture that writes 1.5 as "1,5".
                    CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
                    comma.NumberFormat.NumberDecimalSeparator = ",";
                    comma.NumberFormat.NumberGroupSeparator = ".";
                    // Under this culture a value formatted with the current culture would come out
                    // as "1,5", so the 1.5f below checks that saving and loading agree on number
                    // format.
                    CultureInfo.CurrentCulture = comma;
                    Player p = Player.CreateNew("roundtrip", 'F');
                    p.StudyPoints = 42;
                    p.LastUsedPreset = "My Mix";
                    p.MemoryLevel = 2;
                    p.MultiCarLevel = 3;
                    PlayerSettings s = p.Settings;
                    s.Runners.EnemyVelocityModifier = 1.5f;
                    s.Runners.SpawnSpeed = Games.Runner.Level.eSpawnSpeed.Fast;
                    s.Runners.EnableFlyers = false;
                    s.Runners.LockActiveEnemy = true;
                    s.Cars.CarVelocityModifier = 3;
                    s.Memory.AIType = Games.Memory.eAI.Hard;
                    s.Memory.RowCnt = 4;
                    s.Memory.ColCnt = 6;
                    s.Vocabulary.Mode = Games.Vocabulary.Level.eMode.ImageSelect;
                    s.Vocabulary.CenterFontSize = 72;
                    s.Vocabulary.AutoClearInput = false;
                    s.Vocabulary.RecycleBadEntries = true;
                    s.Vocabulary.TranslateKana = false;
                    s.Vocabulary.CaseSensitive = true;
                    s.Vocabulary.AllowSwap = false;
                    s.Vocabulary.ShowExtraInfo = false;
                    s.Vocabulary.SpaceSensitive = false;
                    s.Vocabulary.Extender1 = "te";
                    s.Vocabulary.Extender2 = "ta";
                    s.Vocabulary.PracticeBadWords = true;
                    // Save writes Data/Profiles/roundtrip.xml, which the finally block deletes.
                    p.Save();

                    Player q = Player.Load("roundtrip.xml");
                    Assert.Equal("roundtrip", q.Name.ToString());
                    Assert.Equal('F', q.Sex);
                    Assert.Equal(42, q.StudyPoints);
                    Assert.Equal("My Mix", q.LastUsedPreset);
                    // Both levels are compared as one array so a swapped pair fails as well.
                    Assert.Equal(new[] { 2, 3 }, new[] { q.MemoryLevel, q.MultiCarLevel });
                    AssertSameFields(s.Runners, q.Settings.Runners);
                    AssertSameFields(s.Cars, q.Settings.Cars);
                    AssertSameFields(s.Memory, q.Settings.Memory);
                    AssertSameFields(s.Vocabulary, q.Settings.Vocabulary);
                }
                finally
                {
                    CultureInfo.CurrentCulture = culture;
                    File.Delete("Data/Profiles/roundtrip.xml");
                }
            });
        }

        [Fact]
        public void AnOldProfileIsReadWithDefaultsAndSavedWhole()
        {
            Game.Run(() =>
            {
                const string path = "Data/Profiles/oldprofile.xml";
                try
                {
                    // A fresh profile is saved, then its XML is edited to look older:
                    // CenterFontSize becomes 50 and the PracticeBadWords element is removed.
                    Player.CreateNew("oldprofile", 'M').Save();
                    XDocument xml = XDocument.Load(path);
                    XElement vocabulary = xml.Root.Element("Settings").Element("Vocabulary");
                    vocabulary.Element("CenterFontSize").Value = "50";
                    vocabulary.Element("PracticeBadWords").Remove();
                    xml.Save(path);

                    Player p = Player.Load("oldprofile.xml");

                    // The edited 50 is not kept: loading yields 96.
                    Assert.Equal(96, p.Settings.Vocabulary.CenterFontSize);
                    Assert.Equal("oldprofile", p.Name.ToString());
                    // Loading rewrites the file: the removed element returns as false and the font
                    // size is stored as "96".
                    XElement saved = XDocument.Load(path).Root.Element("Settings").Element("Vocabulary");
                    Assert.False(bool.Parse(saved.Element("PracticeBadWords").Value));
                    Assert.Equal("96", saved.Element("CenterFontSize").Value);
                }
                finally
                {
                    File.Delete(path);
                }
            });
        }

        [Fact]
        public void SettingsMgrWritesItsDefaultsOnAFirstRun()
        {
            Game.Run(() =>
            {
                // The current Settings.xml text is kept so the finally block can write it back.
                string original = File.ReadAllText("Settings.xml");
                try
                {
                    File.Delete("Settings.xml");
                    // Constructing SettingsMgr with no Settings.xml present writes a new one.
                    new SettingsMgr();

                    XElement s = XDocument.Load("Settings.xml").Root.Element("Settings");
                    // Exact text is compared, so case matters: most flags are "True" but
                    // ScaleToResolution is "true".
                    Assert.Equal("True", s.Element("IsFullScreen").Value);
                    Assert.Equal("1280x800", s.Element("Resolution").Value);
                    Assert.Equal("Data/Glyphs/", s.Element("GlyphFolder").Value);
                    Assert.Equal("True", s.Element("IsFirstRun").Value);
                    Assert.Equal("True", s.Element("MusicIsEnabled").Value);
                    Assert.Equal("true", s.Element("ScaleToResolution").Value);
                    Assert.Equal("", s.Element("LastUsedProfileFilename").Value);
                }
                finally
                {
                    File.WriteAllText("Settings.xml", original);
                }
            });
        }

        /// <summary>
        /// One row holds katakana only and one hiragana only, so each Contains flag is seen both
        /// true and false.
        /// </summary>
        [Theory]
        [InlineData("ka ki", "", true, false)]
        [InlineData("", "a shi", false, true)]
        public void APresetFileIsReadWithItsGlyphsAndFlags(string katakana, string hiragana, bool hasKatakana, bool hasHiragana)
        {
            Game.Run(() =>
            {
                // A unique temporary path, so runs never share a preset file.
                string path = Path.Combine(Path.GetTempPath(), "preset-" + Guid.NewGuid().ToString("N") + ".xml");
                // Builds an element with one Kana child per romaji, each carried in a romaji
                // attribute; empty input gives an element with no children. It is named "x" and
                // renamed by the caller.
                Func<string, XElement> section = (string romaji) => new XElement("x",
                    romaji.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(r => new XElement("Kana", new XAttribute("romaji", r))));
                XElement katakanaElement = section(katakana);
                katakanaElement.Name = "Katakana";
                XElement hiraganaElement = section(hiragana);
                hiraganaElement.Name = "Hiragana";
                new XDocument(new XElement("Preset",
                    new XElement("Info", new XElement("Name", "Test Set"), new XElement("IsCustom", "True"), new XElement("IsLocked", "true")),
                    katakanaElement, hiraganaElement)).Save(path);
                try
                {
                    GlyphPreset preset = new GlyphPreset(path);

                    Assert.Equal("Test Set", preset.Name);
                    // The preset's Filename is the file name without folder or extension.
                    Assert.Equal(Path.GetFileNameWithoutExtension(path), preset.Filename);
                    Assert.True(preset.IsCustom);
                    Assert.True(preset.IsLocked);
                    Assert.Equal(hasKatakana, preset.ContainsKatakana);
                    Assert.Equal(hasHiragana, preset.ContainsHiragana);
                    // Expected glyphs in file order, katakana first, then hiragana, each looked up
                    // in GlyphMgr by romaji; Assert.Equal then compares the sequences in order.
                    var expected = section(katakana).Elements().Select(e => GlyphMgr.Instance.Katakana[e.Attribute("romaji").Value])
                        .Concat(section(hiragana).Elements().Select(e => GlyphMgr.Instance.Hiragana[e.Attribute("romaji").Value]));
                    Assert.Equal(expected, preset.GlyphsInPreset);
                }
                finally
                {
                    File.Delete(path);
                }
            });
        }
    }
}

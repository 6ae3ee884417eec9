/*
 * Drives the vocabulary game with simulated key presses, clicks and frames on the shared game
 * fixture, and checks study points, word ranges, word drawing order, restarts with missed words,
 * translation matching and image mode. Start reaches a Level through the real menus: MainMenu,
 * then the D4 key, then the BasicWords.xml button. The other tests either use that level or call
 * WordsMgr directly. Study point checks compare against a reading taken just before the action, so
 * earlier points do not matter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using JKTG.Games.Vocabulary;
using JKTG.Menu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALib;
using XNALib.Controls;
using Xunit;

namespace JKTG.Tests
{
    [Collection("Game")]
    public class VocabularyTests
    {
        readonly GameFixture Game;

        public VocabularyTests(GameFixture game)
        {
            Game = game;
        }

        /// <summary>
        /// Opens the word list menu from the main menu, clicks the shipped list's button and runs
        /// frames until the loading screen has been drawn and the level is open.
        /// </summary>
        Level Start(bool caseSensitive = false, bool spaceSensitive = true, bool allowSwap = false)
        {
            // These settings belong to the current player and stay set after the test ends, so
            // every Start call sets all of them rather than relying on earlier values.
            VocabularySettings settings = Player.Instance.Settings.Vocabulary;
            settings.Mode = Level.eMode.Type;
            settings.TranslateKana = true;
            settings.AutoClearInput = true;
            settings.RecycleBadEntries = false;
            settings.PracticeBadWords = false;
            settings.CaseSensitive = caseSensitive;
            settings.SpaceSensitive = spaceSensitive;
            settings.AllowSwap = allowSwap;
            // A fresh MainMenu is made active so navigation always begins from the same screen,
            // whatever the previous test left open.
            Engine.Instance.ActiveState = new MainMenu(false);
            Game.Press(Keys.D4);
            Assert.IsType<SelectVocWordList>(Engine.Instance.ActiveState);
            // Single throws unless exactly one button is tagged "BasicWords.xml", so the list menu
            // must show that file once.
            Button list = ControlMgr.Instance.Controls.OfType<Button>().Single(b => (string)b.Tag == "BasicWords.xml");
            // The centre of the button's box is scaled by Mouse2.Scale before clicking, the same
            // conversion used for every click position in this file.
            Game.Click(list.AABB.Center.ToVector2() * Mouse2.Scale);
            // The level opens only after some frames, so up to five are run; if it still is not
            // open, the IsType below fails the test.
            for (int i = 0; i < 5 && !(Engine.Instance.ActiveState is Level); i++)
                Game.Frame();
            return Assert.IsType<Level>(Engine.Instance.ActiveState);
        }

        /// <summary>Types the text key by key; upper case letters with Shift held.</summary>
        void TypeText(string text)
        {
            foreach (char c in text)
            {
                // The cast works because XNA's Keys values for letters, digits and space equal
                // their ASCII codes: 'x' becomes 'X' (88), which is Keys.X.
                Keys key = (Keys)char.ToUpperInvariant(c);
                if (char.IsUpper(c))
                    Game.Frame(Keys.LeftShift, key);
                else
                    Game.Frame(key);
                // This empty frame releases every key, so a repeated character counts as a new
                // press.
                Game.Frame();
            }
        }

        [Fact]
        public void TheRomajiThenTheTranslationTypedWithEnterGiveTwoEach()
        {
            Game.Run(() =>
            {
                Start(spaceSensitive: false);
                // With AutoClearInput off, the wrong "x" stays in the box after the first Enter
                // and is judged again by the second; Delete is pressed before the romaji is typed.
                Player.Instance.Settings.Vocabulary.AutoClearInput = false;
                Word word = WordsMgr.Instance.SelectedWord;
                TypeText("x");
                // sp is the value expected after the two wrong tries, so the correct romaji should
                // give sp + 2 and the correct translation sp + 4.
                int sp = Player.Instance.StudyPoints - 2;
                Game.Press(Keys.Enter, Keys.Enter, Keys.Delete);    // a wrong romaji stays wrong: two tries cost 2
                Assert.Equal(sp, Player.Instance.StudyPoints);

                TypeText(word.Romaji);
                Game.Press(Keys.Enter);
                Assert.Equal(sp + 2, Player.Instance.StudyPoints);

                // Typing in lower case is accepted because this Start call left case sensitivity
                // off.
                TypeText(word.Translations[0].Translation.ToLowerInvariant());
                Game.Press(Keys.Enter);
                Assert.Equal(sp + 4, Player.Instance.StudyPoints);
                Game.Press(Keys.Escape);
                Assert.IsType<MainMenu>(Engine.Instance.ActiveState);
            });
        }

        [Fact]
        public void TheRangeMenuAppliesTheTypedAndSteppedRange()
        {
            Game.Run(() =>
            {
                Level level = Start();
                // The range button is found only by its layout position: x 130, 42 units above the
                // bottom of the native area.
                Button range = ControlMgr.Instance.Controls.OfType<Button>().Single(b => b.Location == new Vector2(130, Engine.Instance.NativeArea.Height - 42));
                Game.Click(range.AABB.Center.ToVector2() * Mouse2.Scale);
                Assert.IsType<WordRangeMenu>(Engine.Instance.ActiveState);

                Game.Click(new Vector2(580, 400) * Mouse2.Scale);   // Start box
                Game.Press(Keys.Back);
                Game.Type("3");
                Game.Click(new Vector2(700, 400) * Mouse2.Scale);   // End box: 11
                Game.Press(Keys.Down, Keys.Right, Keys.Right);      // 1, kept at Start's 3, then 5
                Game.Press(Keys.Enter);

                // Applying the range returns to the same Level instance rather than opening a new
                // one.
                Assert.Same(level, Engine.Instance.ActiveState);
                // The menu values 3 to 5 become the zero-based indexes 2 to 4, an inclusive range
                // of 3 words.
                Assert.Equal(2, WordsMgr.Instance.RangeStart);
                Assert.Equal(4, WordsMgr.Instance.RangeEnd);
                Assert.Equal(3, WordsMgr.Instance.AvailableWordCnt);
                // The counter shows the first of the 3 words in range.
                Assert.Equal("1 / 3", WordsMgr.Instance.WordCountingSB.ToString());
                Game.Press(Keys.Escape);
            });
        }

        [Fact]
        public void ARoundOverARangeShowsEachWordOnceAndNeverTwiceInARow()
        {
            Game.Run(() =>
            {
                using (File.OpenRead(Engine.Instance.BaseDirectory + "Data/Vocabulary/Images/cat.png"))   // open elsewhere
                    WordsMgr.Instance.LoadXML("BasicWords.xml");
                // BasicWords.xml holds 11 words, and ApplyRange(2, 4) keeps the indexes 2, 3 and
                // 4.
                Assert.Equal(11, WordsMgr.Instance.AllWordCnt);
                WordsMgr.Instance.ApplyRange(2, 4);
                Assert.Equal(3, WordsMgr.Instance.AllWordsInRangeCnt);

                // A word kept for later is never drawn again at once; a broken rule repeats one of
                // three words at a draw, so 50 draws miss it once in a billion runs.
                Word shown = WordsMgr.Instance.SelectedWord;
                for (int i = 0; i < 50; i++)
                {
                    // NextWord(true) keeps the shown word for later, so the 3 words in range are
                    // all still available afterwards.
                    Word next = WordsMgr.Instance.NextWord(true);
                    Assert.NotSame(shown, next);
                    shown = next;
                }
                Assert.Equal(3, WordsMgr.Instance.AvailableWordCnt);

                List<string> seen = new List<string>();
                // Each NextWord(false) removes the shown word: the counter goes from 1 / 3 to 3 /
                // 3, and after the third call no word is left.
                for (int i = 1; i <= 3; i++)
                {
                    Assert.Equal(i + " / 3", WordsMgr.Instance.WordCountingSB.ToString());
                    seen.Add(WordsMgr.Instance.SelectedWord.Romaji);
                    WordsMgr.Instance.NextWord(false);
                }
                Assert.False(WordsMgr.Instance.HasWordsAvailable);
                Assert.Null(WordsMgr.Instance.SelectedWord);
                Assert.Null(WordsMgr.Instance.NextWord(false));
                // The list is sorted because the draw order is random; only the set of words is
                // fixed.
                Assert.Equal(new[] { "mizu", "sakana", "sushi" }, seen.OrderBy(r => r));
            });
        }

        [Fact]
        public void ARestartWithBadWordsKeepsOnlyTheMissedWordsUntilAllAreRight()
        {
            Game.Run(() =>
            {
                WordsMgr.Instance.LoadXML("BasicWords.xml");
                // The inclusive range 0 to 3 holds 4 words; one is marked missed, and four
                // NextWord(false) calls use them all up.
                WordsMgr.Instance.ApplyRange(0, 3);
                Word missed = WordsMgr.Instance.SelectedWord;
                missed.WasAnsweredCorrectlyThisRound = false;
                for (int i = 0; i < 4; i++)
                    WordsMgr.Instance.NextWord(false);

                // Restart(true) keeps only the words not answered correctly, here the one missed
                // word, and marks it correct again.
                WordsMgr.Instance.Restart(true);
                Assert.Equal(1, WordsMgr.Instance.AvailableWordCnt);
                Assert.Same(missed, WordsMgr.Instance.SelectedWord);
                Assert.True(missed.WasAnsweredCorrectlyThisRound);

                WordsMgr.Instance.NextWord(false);
                // Once the missed word has been passed, no word is left marked wrong, so the
                // restart brings back all 4 words.
                WordsMgr.Instance.Restart(true);
                Assert.Equal(4, WordsMgr.Instance.AvailableWordCnt);
            });
        }

        /// <summary>
        /// Each row gives a word index, the typed translation, the case, space and swap settings,
        /// and whether the answer is accepted; rows differ from a neighbour by one setting or one
        /// typed text, e.g. word 0 typed "CAT" passes only while case sensitivity is off.
        /// </summary>
        [Theory]
        [InlineData(0, "CAT", false, true, false, true)]
        [InlineData(0, "CAT", true, true, false, false)]
        [InlineData(1, "dgo", false, true, true, true)]
        [InlineData(1, "dgo", false, false, false, false)]      // no swap unless allowed
        [InlineData(1, "gdo", false, true, true, false)]       // two swaps away
        [InlineData(10, "thankyou", false, false, false, true)]
        [InlineData(10, "thankyou", false, true, false, false)]
        [InlineData(10, "thank you", true, false, false, true)] // the exact answer, case- but not space-sensitive
        public void TheTranslationIsCheckedByTheCaseSpaceAndSwapSettings(int wordIdx, string typed, bool caseSensitive, bool spaceSensitive, bool allowSwap, bool accepted)
        {
            Game.Run(() =>
            {
                Level level = Start(caseSensitive, spaceSensitive, allowSwap);
                // A one-word range followed by Restart(false) makes that word the selected one.
                WordsMgr.Instance.ApplyRange(wordIdx, wordIdx);
                level.Restart(false);
                // The romaji is answered first, because the level asks for the translation only
                // after it.
                TypeText(WordsMgr.Instance.SelectedWord.Romaji);
                Game.Press(Keys.Enter);
                int sp = Player.Instance.StudyPoints;

                TypeText(typed);
                Game.Press(Keys.Enter);
                // An accepted translation gives 2 points and a rejected one costs 1.
                Assert.Equal(accepted ? sp + 2 : sp - 1, Player.Instance.StudyPoints);
                Game.Press(Keys.Escape);
            });
        }

        [Fact]
        public void InImageModeAWrongImageCostsOneAndTheShownWordsImageGivesFiveAndEndsTheTurn()
        {
            Game.Run(() =>
            {
                Level level = Start();
                WordsMgr.Instance.ApplyRange(3, 4);   // mizu and sakana
                // The mode button is found by its layout position: x 10, 42 units above the bottom
                // of the native area.
                Vector2 mode = ControlMgr.Instance.Controls.OfType<StateButton>().Single(b => b.Location == new Vector2(10, Engine.Instance.NativeArea.Height - 42)).AABB.Center.ToVector2() * Mouse2.Scale;
                // The image at index i of Images is chosen by pressing cellKeys[i].
                Keys[] cellKeys = { Keys.D1, Keys.D2, Keys.D3, Keys.D4, Keys.D6, Keys.D7, Keys.D8, Keys.D9 };
                // Each switch draws a new word and grid at random, so it is tried several times.
                for (int i = 0; i < 12; i++)
                {
                    // If the level is already in image mode, one click leaves it, so every pass
                    // enters image mode anew.
                    if (level.Mode == Level.eMode.ImageSelect)
                        Game.Click(mode);
                    // With the mouse over the button and every button released, the next click
                    // counts as a fresh press.
                    Game.Frame(new KeyboardState(), new MouseState((int)mode.X, (int)mode.Y, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
                    Game.Click(mode);
                    Assert.Equal(Level.eMode.ImageSelect, level.Mode);
                    // Images is a private field read by reflection, so this lookup fails if the
                    // field is renamed.
                    List<Texture2D> images = (List<Texture2D>)typeof(Level).GetField("Images", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(level);
                    List<Texture2D> correct = WordsMgr.Instance.SelectedWord.CorrectImages;
                    // right is the first image that belongs to the shown word, and the grid must
                    // contain one.
                    int right = images.FindIndex(image => correct.Contains(image));
                    Assert.NotEqual(-1, right);
                    int sp = Player.Instance.StudyPoints;

                    // Choosing the first image not among the word's correct images costs 1 point.
                    Game.Press(cellKeys[images.FindIndex(image => !correct.Contains(image))]);
                    Assert.Equal(sp - 1, Player.Instance.StudyPoints);
                    Game.Press(cellKeys[right]);
                    // The correct image then gives 5, so the total ends 4 above sp.
                    Assert.Equal(sp + 4, Player.Instance.StudyPoints);
                    // After the correct answer, exactly one image in the grid is still non-null.
                    Assert.Single(images, image => image != null);
                    Game.Frame();
                }

                // A list whose one word owns all nine of its images still opens in image mode.
                string owned = string.Concat("book camera camera2 cat coffee dog fish stamp sushi".Split(' ').Select(n => "<Image>" + n + ".png</Image>"));
                // The list is written under Data/Vocabulary/XML relative to the working directory,
                // and the Level constructor is given only its file name.
                File.WriteAllText("Data/Vocabulary/XML/Nine.xml", "<Vocabulary><Words><Word><Romaji>neko</Romaji><Characters alphabet=\"Hiragana\"><C>NE</C><C>KO</C></Characters>"
                    + "<Translations><Translation>cat</Translation></Translations><CorrectImages>" + owned + "</CorrectImages></Word></Words></Vocabulary>");
                Engine.Instance.ActiveState = level = new Level("Nine.xml");
                Assert.Equal(Level.eMode.ImageSelect, level.Mode);
                Game.Press(Keys.Escape);
            });
        }
    }
}

/*
 * Plays the Memory game through real input on the shared fixture. Start opens the game from the
 * main menu with all hiragana and a chosen AI, Pick clicks a card and waits until its flip has
 * finished, and FramesUntilVictory steps single frames until the victory screen opens. The tests
 * check study points, cleared cards and AvailableCards, the cards still in play; all hiragana
 * gives 40 cards, which is 20 pairs. Some tests build AI and Card objects directly to check
 * matching and the Perfect AI's picks without playing turns.
 */
using System.Linq;
using JKTG.Games.Memory;
using JKTG.Menu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XNALib;
using Xunit;

namespace JKTG.Tests
{
    [Collection("Game")]
    public class MemoryTests
    {
        readonly GameFixture Game;

        public MemoryTests(GameFixture game)
        {
            Game = game;
        }

        /// <summary>
        /// Opens Memory from the main menu with all hiragana (one pair per romaji) against the given AI.
        /// Level.Instance.Cards lists the pairs in order: kana card, then its romaji card.
        /// </summary>
        Level Start(eAI ai)
        {
            // The AI type goes into the player's settings before key 3 opens Memory's level select
            // and the choice below builds the level.
            Player.Instance.Settings.Memory.AIType = ai;
            Engine.Instance.ActiveState = new MainMenu(false);
            Game.Press(Keys.D3);
            Game.Choose(Assert.IsType<LevelSelect>(Engine.Instance.ActiveState), "All Hiragana");
            return Assert.IsType<Level>(Engine.Instance.ActiveState);
        }

        /// <summary>Clicks the card and waits until its flip has finished.</summary>
        void Pick(Card card)
        {
            // The card's draw rectangle centre is multiplied by Mouse2.Scale to give the mouse
            // position the input manager expects. 52 frames of 16 ms, about 0.83 s, cover the
            // flip.
            Game.Click(card.OriginalDrawRect.Center.ToVector2() * Mouse2.Scale);
            Game.Wait(52);
        }

        /// <summary>Runs frames until the victory screen opens; returns the points that frame gave.</summary>
        int FramesUntilVictory()
        {
            // Reads the points before each frame, so the returned difference is what the victory
            // frame alone awarded. After 500 frames, 8 s at 16 ms, the test fails.
            for (int i = 0; i < 500; i++)
            {
                int sp = Player.Instance.StudyPoints;
                Game.Wait(1);
                if (Engine.Instance.ActiveState is VictoryScreen)
                    return Player.Instance.StudyPoints - sp;
            }
            throw new Xunit.Sdk.XunitException("no victory screen");
        }

        [Fact]
        public void PickingAKanaAndItsRomajiCardMatchesForFivePoints()
        {
            Game.Run(() =>
            {
                Level level = Start(eAI.None);
                int sp = Player.Instance.StudyPoints;

                // Cards 0 and 1 are a kana card and its romaji card, so these two picks make a
                // match.
                Pick(level.Cards[0]);
                Pick(level.Cards[1]);

                Assert.Equal(sp + 5, Player.Instance.StudyPoints);
                Assert.True(level.Cards[0].IsCleared && level.Cards[1].IsCleared);
                // 40 cards minus the matched pair leaves 38.
                Assert.Equal(38, level.AvailableCards.Count);
                Game.Press(Keys.Escape);
                Assert.IsType<MainMenu>(Engine.Instance.ActiveState);
            });
        }

        [Theory]
        [InlineData(eAI.None, false)]
        [InlineData(eAI.Perfect, true)]
        public void AMissPickedWithTheSelectorCostsOneAndGivesAnAITheTurn(eAI ai, bool aiPlays)
        {
            Game.Run(() =>
            {
                Level level = Start(ai);
                // Cards 0 and 2 are the kana cards of two different pairs, so picking them
                // together is a miss.
                Card a = level.Cards[0], b = level.Cards[2];
                int sp = Player.Instance.StudyPoints;

                // Tracks the selector from cell (0,0), so each card is reached with arrow presses
                // from wherever the previous pick left the selector.
                Point at = Point.Zero;
                foreach (Card card in new[] { a, b })
                {
                    for (; at.X < card.Coordinate.X; at.X++) Game.Press(Keys.Right);
                    for (; at.X > card.Coordinate.X; at.X--) Game.Press(Keys.Left);
                    for (; at.Y < card.Coordinate.Y; at.Y++) Game.Press(Keys.Down);
                    for (; at.Y > card.Coordinate.Y; at.Y--) Game.Press(Keys.Up);
                    Game.Press(Keys.Enter);
                    Game.Wait(52);
                }
                Assert.Equal(sp - 1, Player.Instance.StudyPoints);

                // Over 150 frames, 2.4 s, a Perfect AI takes its turn and turns over some other
                // card. With no AI, no other card flips.
                bool otherCardFlipped = false;
                for (int i = 0; i < 150; i++)
                {
                    Game.Wait(1);
                    otherCardFlipped |= level.Cards.Any(c => c != a && c != b && c.FlipStatus != Card.eFlipStatus.None);
                }
                Assert.Equal(aiPlays, otherCardFlipped);
                // Cleared cards and still-available cards must still add up to 40 after the AI's
                // turn.
                Assert.Equal(40, level.AvailableCards.Count + level.Cards.Count(c => c.IsCleared));
                Game.Press(Keys.Escape);
            });
        }

        [Fact]
        public void ClearingTheBoardAloneWinsFiftyAndRRestartsAFreshBoard()
        {
            Game.Run(() =>
            {
                Level level = Start(eAI.None);
                // Clicks each pair in order and waits after every pair except the last. A wait
                // after the last pair would let the victory frame pass inside it, and its points
                // could not be measured.
                for (int i = 0; i < level.Cards.Count; i += 2)
                {
                    Game.Click(level.Cards[i].OriginalDrawRect.Center.ToVector2() * Mouse2.Scale);
                    Game.Click(level.Cards[i + 1].OriginalDrawRect.Center.ToVector2() * Mouse2.Scale);
                    if (i + 2 < level.Cards.Count)
                        Game.Wait(52);
                }
                // All 20 pairs cleared with no AI must be worth 50 on the victory frame, on top of
                // the points already given for each match.
                Assert.Equal(50, FramesUntilVictory());

                // R on the victory screen brings Level.Instance back with all 40 cards available
                // again and none cleared.
                Game.Press(Keys.R);
                Assert.Same(Level.Instance, Engine.Instance.ActiveState);
                Assert.Equal(40, Level.Instance.AvailableCards.Count);
                Assert.DoesNotContain(Level.Instance.Cards, c => c.IsCleared);
                Game.Press(Keys.Escape);
            });
        }

        [Fact]
        public void ClearingTheBoardWithFewerCardsThanTheAIGivesTen()
        {
            Game.Run(() =>
            {
                Level level = Start(eAI.None);
                // Late in a game: one pair left, the other 38 cards did not go to the player.
                level.AvailableCards = level.Cards.Take(2).ToList();
                // The first card is picked with its full wait. The second click is left to
                // FramesUntilVictory, so that it counts the victory frame.
                Pick(level.Cards[0]);
                Game.Click(level.Cards[1].OriginalDrawRect.Center.ToVector2() * Mouse2.Scale);
                // Winning with 2 cards against the 38 that were not the player's gives 10 instead
                // of 50.
                Assert.Equal(10, FramesUntilVictory());
                Game.Press(Keys.Escape);
                Assert.IsType<MainMenu>(Engine.Instance.ActiveState);
            });
        }

        [Fact]
        public void ThePerfectAIAlwaysPlaysAKnownPair()
        {
            Game.Run(() =>
            {
                // The level is started only so that level.Cards holds real cards. The AIs below
                // are built directly, and their moves are not played on the board.
                Level level = Start(eAI.None);
                for (int i = 0; i < 20; i++)
                {
                    // Each new AI learns cards 4, 1, 6 and 0. Of these, only 0 and 1 form a pair,
                    // so a Perfect AI must open with one of them and finish with its match. Twenty
                    // rounds give a random choice many chances to go wrong.
                    AI ai = new AI(eAI.Perfect);
                    ai.AddKnownCard(level.Cards[4]);
                    ai.AddKnownCard(level.Cards[1]);
                    ai.AddKnownCard(level.Cards[6]);
                    ai.AddKnownCard(level.Cards[0]);
                    Card first = ai.MakeMove();
                    Card second = ai.MakeMove();
                    Assert.Contains(first, new[] { level.Cards[0], level.Cards[1] });
                    Assert.True(first.MatchesCard(second));
                }
                Game.Press(Keys.Escape);
            });
        }

        [Fact]
        public void ThePerfectAIsGuessNeverPicksItsFirstCardAgain()
        {
            Game.Run(() =>
            {
                Level level = Start(eAI.None);
                // Two pairs left, none known: the AI has to guess both picks.
                level.AvailableCards = level.Cards.Take(4).ToList();
                // Thirty new AIs each guess twice, and the second pick must not be the same card
                // object as the first.
                for (int i = 0; i < 30; i++)
                {
                    AI ai = new AI(eAI.Perfect);
                    Card first = ai.MakeMove();
                    Assert.NotSame(first, ai.MakeMove());
                }
                Game.Press(Keys.Escape);
            });
        }

        [Fact]
        public void AHiraganaCardDoesNotMatchTheKatakanaCardOfTheSameSound()
        {
            Game.Run(() =>
            {
                // A hiragana card and a katakana card share the sound "ka" but are in different
                // scripts, so they must not match.
                Card hiragana = new Card(Vector2.Zero, GlyphMgr.Instance.Hiragana["ka"], false);
                Assert.False(hiragana.MatchesCard(new Card(Vector2.Zero, GlyphMgr.Instance.Katakana["ka"], false)));
            });
        }
    }
}

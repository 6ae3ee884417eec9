using System;
namespace JKTG.Games.Memory
{
    using JKTG.Menu;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using XNALib;
    using XNALib.Controls;
    using XNALib.GZipTools;
    using System.Text;
    using System.Collections.Generic;

    /// <summary>
    /// The level containing logic and drawing logic
    /// </summary>
    public class Level : IGame, IActiveState
    {
        /// <summary>
        /// The study points font
        /// </summary>
        public static readonly SpriteFont StudyPointsFont = Common.str2Font("Memory/StudyPoints");
        /// <summary>
        /// The location where to draw the study points count
        /// </summary>
        static readonly Vector2 StudyPointsLocation = new Vector2(1040, 10);
        /// <summary>
        /// How many rows there should be.
        /// This doesn't change through the level.
        /// This is part of the class to make things more customizable in the future
        /// </summary>
        public const int RowCnt = 5;
        /// <summary>
        /// How many columns there should be.
        /// This doesn't change through the level.
        /// This is part of the class to make things more customizable in the future
        /// </summary>
        public const int ColCnt = 7;
        /// <summary>
        /// The board offset from the top-left corner of the screen
        /// </summary>
        public static readonly Vector2 BoardOffset = new Vector2(100, 100);
        /// <summary>
        /// The card's base (back) background
        /// </summary>
        static readonly Texture2D BG = Common.str2Tex("Memory/MemoryBG");
        /// <summary>
        /// The level's only instance
        /// </summary>
        public static Level Instance;
        /// <summary>
        /// All the cards in the level
        /// </summary>
        public List<Card> Cards;
        /// <summary>
        /// Leftover cards to match
        /// </summary>
        public List<Card> AvailableCards;
        /// <summary>
        /// The selector. Terrorist!
        /// </summary>
        Selector Selector;
        /// <summary>
        /// Is the player on his/her turn?
        /// </summary>
        bool IsPlayersTurn = true;
        /// <summary>
        /// Used to show the AI options
        /// </summary>
        Button BtnAIMenu = new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36), "Memory/cpuIconUp", "Memory/cpuIconHover", "Memory/cpuIconDown");
        /// <summary>
        /// The AI buttons
        /// </summary>
        List<Button> AIButtons = new List<Button>(5);
        /// <summary>
        /// The GUI button's font
        /// </summary>
        public static readonly SpriteFont GUIBtnFont = Common.str2Font("Runner/BtnFont");
        /// <summary>
        /// Different AI's simply don't count
        /// </summary>
        bool GrantVictoryScoreAward = true;
        #region Turning
        /// <summary>
        /// Did we already picked the first card this turn?
        /// </summary>
        eTurnPhase TurnPhase;
        /// <summary>
        /// The first picked card
        /// </summary>
        Card Card1;
        /// <summary>
        /// The second picked card
        /// </summary>
        Card Card2;
        /// <summary>
        /// Used to identify the second pick
        /// </summary>
        enum eTurnPhase
        {
            PickCard1 = 0,
            PickCard2,
            Wait,
            EndOfTurn
        }
        #endregion
        /// <summary>
        /// AI instance
        /// </summary>
        AI AI;

        /// <summary>
        /// The constructor will create all cards, locations and shuffle the cards around
        /// </summary>
        public Level()
        {
            // NewLevel runs before the Selector is created, so the Cards list already exists when
            // the Selector is built.
            NewLevel();
            this.Selector = new Selector();

            this.AI = new AI(Player.Instance.Settings.Memory.AIType);

            //Set the mouse cursor
            InputMgr.Instance.Mouse = new Mouse2("GUI/handCursor");

            //Start some music
            MP3MusicMgr.Instance.PlayMusic("memoryMusic");

            //Add the buttons to the GUI
            ControlMgr.Instance.Controls.Clear();

            BtnAIMenu.AddToControls();
            BtnAIMenu.Click += new Button.OnClick(BtnAIMenu_Click);
            BtnAIMenu.ToolTip.ToolTipText = "Sets the AI difficulty.";

            // The five AI buttons are stacked 37 pixels apart above the AI menu button. For
            // example, Perfect sits 185 = 5 * 37 pixels above it and None sits 37 above it. All
            // start hidden.
            AIButtons.Add(new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36 - 185), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down") { Tag = eAI.Perfect, Caption = new StringBuilder("Perfect"), Font = GUIBtnFont, CaptionLocation = Button.eCaptionLoc.Center, IsVisible = false });
            AIButtons.Add(new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36 - 148), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down") { Tag = eAI.Hard, Caption = new StringBuilder("Hard"), Font = GUIBtnFont, CaptionLocation = Button.eCaptionLoc.Center, IsVisible = false });
            AIButtons.Add(new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36 - 111), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down") { Tag = eAI.Normal, Caption = new StringBuilder("Normal"), Font = GUIBtnFont, CaptionLocation = Button.eCaptionLoc.Center, IsVisible = false });
            AIButtons.Add(new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36 - 74), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down") { Tag = eAI.Easy, Caption = new StringBuilder("Easy"), Font = GUIBtnFont, CaptionLocation = Button.eCaptionLoc.Center, IsVisible = false });
            AIButtons.Add(new Button(new Vector2(16, Engine.Instance.NativeResolution.Height - 36 - 37), "GUI/Button01Up", "GUI/Button01Hover", "GUI/Button01Down") { Tag = eAI.None, Caption = new StringBuilder("None"), Font = GUIBtnFont, CaptionLocation = Button.eCaptionLoc.Center, IsVisible = false });

            // Every AI button shares one handler, which reads the chosen difficulty back from the
            // button's Tag.
            foreach (Button b in AIButtons)
            {
                b.Click += new Button.OnClick(AIButtons_Click);
                b.AddToControls();
            }

            //Collect any leftovers
            GC.Collect();
        }

        /// <summary>
        /// A button handler for the show AI buttons button
        /// </summary>
        /// <param name="button"></param>
        void BtnAIMenu_Click(Button button)
        {
            // The AI menu only opens or closes on the player's turn. Otherwise the error sound plays
            // as a refusal.
            if (IsPlayersTurn)
            {
                // Each button's visibility is flipped individually, so the buttons stay in step
                // only because they all start hidden together.
                AIButtons.ForEach(delegate(Button b) { b.IsVisible = !b.IsVisible; });
                

                Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
            }
            else
            {
                Engine.Instance.Audio.PlaySound(AudioConstants.Error01);
            }
        }

        /// <summary>
        /// Button handler. Sets the AI
        /// </summary>
        /// <param name="button"></param>
        void AIButtons_Click(Button button)
        {
            if (IsPlayersTurn)
            {
                // The choice goes to both the saved settings and the running AI, and is written to
                // disk at once.
                Player.Instance.Settings.Memory.AIType = this.AI.AIType = (eAI)button.Tag;
                Player.Instance.Save();

                if (this.AI.AIType == eAI.None)
                {
                    // Choosing None disables the victory award for the rest of this game. Picking
                    // a real AI afterwards does not turn the award back on; only NewLevel sets the
                    // flag again.
                    GrantVictoryScoreAward = false;
                }

                // Toggling again hides the menu, because a button can only be clicked while it is
                // shown.
                AIButtons.ForEach(delegate(Button b) { b.IsVisible = !b.IsVisible; });

                Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
            }
            else
            {
                Engine.Instance.Audio.PlaySound(AudioConstants.Error01);
            }
        }

        #region Basic level functions
        /// <summary>
        /// Start a new game
        /// </summary>
        public void Restart()
        {
            //Re-create all cards
            NewLevel();

            //Be sure to collect orphaned class intances
            GC.Collect();
        }

        /// <summary>
        /// Start a new level. Create the cards and shuffle them.
        /// </summary>
        void NewLevel()
        {
            //Start a fresh list of cards
            Cards = new List<Card>();

            //Go through all active cards, glyph per glyph, two by two.
            //Pick a random glyph first and remove it so it can't be
            //picked a second time.
            List<Glyph> glyphs = new List<Glyph>(GlyphMgr.Instance.Pool);
            // The inner loop steps x by 2 and places one pair per step at columns x and x + 1.
            // With x = 0, 2, 4, 6 that gives 4 pairs per row and 5 * 4 = 20 pairs, or 40 cards.
            for (int y = 0; y < RowCnt; y++)
            {
                for (int x = 0; x < ColCnt; x += 2)
                {
                    Glyph glyph;
                    if (glyphs.Count > 0)
                    {
                        // A glyph is taken from the local copy of the pool, so each glyph is used
                        // for at most one pair while the copy lasts.
                        int rnd = Maths.RandomNr(0, glyphs.Count - 1);
                        glyph = glyphs[rnd];
                    }
                    else
                    {
                        // Once the copy is empty, glyphs come from the whole pool again. More than
                        // two cards can then share a glyph.
                        glyph = GlyphMgr.Instance.PoolGetRndGlyph();
                    }

                    // Both cards of a pair get the same glyph and differ only in the boolean flag.
                    // Their positions are 110 pixels apart from BoardOffset.
                    Cards.Add(new Card(BoardOffset + new Vector2(x * 110, y * 110), glyph, false));
                    Cards.Add(new Card(BoardOffset + new Vector2((x + 1) * 110, y * 110), glyph, true));
                    // The glyph is removed only after both cards exist, so both cards of the pair
                    // use it.
                    glyphs.Remove(glyph);
                }
            }

            // Shuffling swaps screen locations, not list order. Cards keeps its pair-by-pair
            // order.
            ShuffleCards();
            
            //There are no cards taken away so all are available
            AvailableCards = new List<Card>(Cards);

            // The AI is rebuilt on every new level, so its memory of known cards starts empty.
            this.AI = new AI(Player.Instance.Settings.Memory.AIType);

            // The victory award depends only on whether an AI opponent is present.
            if (this.AI.AIType != eAI.None)
            {
                GrantVictoryScoreAward = true;
            }
            else
            {
                GrantVictoryScoreAward = false;
            }
        }

        /// <summary>
        /// After a new level has been created we "shuffle" the card, that means
        /// their location is swapped so that the locations are random.
        /// </summary>
        void ShuffleCards()
        {
            //Go true them all
            for (int i = 0; i < Cards.Count; i++)
            {
                //Swap it with a random card location
                Cards[i].SwitchLocation(Cards[Maths.RandomNr(0, Cards.Count - 1)]);
            }
        }

        
        /// <summary>
        /// Is then called when the player won
        /// </summary>
        void Victory()
        {
            // Every card that was not cleared by the player counts for the AI. A player win needs
            // strictly more cards: with 40 cards, a 20-20 tie goes to the AI.
            int playerCnt = 0;
            int aiCnt = 0;
            foreach (Card c in Cards)
            {
                if (c.ClearedByPlayer)
                {
                    playerCnt++;
                }
                else
                {
                    aiCnt++;
                }
            }

            Engine.Instance.ActiveState = new VictoryScreen(playerCnt>aiCnt);
        }
        #endregion

        /// <summary>
        /// Update all cards, check for victory, find cards user wants to pick.       
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            // Cards are updated before the turn logic, so flips that finish this frame are
            // reflected before the phase is checked.
            Cards.ForEach(delegate(Card c) { c.Update(gameTime); });
            //Update the GUI controls
            ControlMgr.Instance.Update(gameTime);


            //Check for victory
            if (AvailableCards.Count == 0)
            {
                // Victory replaces the active state. The return stops card matching from running
                // on this frame.
                Victory();
                
                //Be sure to not continue card matching after asking for victory screen or
                //it will crash.
                return;
            }

            //Find cards user wants to pick.  
            if (TurnPhase == eTurnPhase.PickCard1 || TurnPhase == eTurnPhase.PickCard2)
            {
                if (IsPlayersTurn)
                {
                    // Keyboard and mouse are both checked. If both pick a card in one frame, the
                    // mouse pick wins because it is assigned later.
                    Card pickedCard = null;
                    //Look for the enter key which is standard to use a card
                    if (InputMgr.Instance.Keyboard.IsPressed(Keys.Enter) && !Selector.SelectedCard.IsCleared)
                    {
                        pickedCard = Selector.SelectedCard;
                    }
                    //Also check for the mouse
                    //Ignore the mouse while the AI buttons are shown
                    if (InputMgr.Instance.Mouse.LeftButtonIsPressed && !AIButtons[0].IsVisible)
                    {
                        foreach (Card c in Cards)
                        {
                            // Hit testing uses OriginalDrawRect, and cleared cards can't be
                            // picked.
                            if (Collision.PointIsInRect(InputMgr.Instance.Mouse.Location, c.OriginalDrawRect) && !c.IsCleared)
                            {
                                pickedCard = c;
                                break;
                            }
                        }
                    }

                    //Eventually we have a picked card
                    if (pickedCard != null)
                    {
                        // The first pick moves the turn to PickCard2. Picking the already-turned
                        // card again is ignored below.
                        if (TurnPhase == eTurnPhase.PickCard1)
                        {
                            Card1 = pickedCard;
                            TurnPhase = eTurnPhase.PickCard2;
                            //Flip the card
                            pickedCard.StartFlip(true);
                        }
                        else if (Card1 != pickedCard)
                        {
                            //Flip the card
                            Card2 = pickedCard;
                            // In the Wait phase no input is taken. CardCompletedFlip moves the
                            // game on to EndOfTurn once Card2 has turned.
                            TurnPhase = eTurnPhase.Wait;
                            pickedCard.StartFlip(true);

                            // The match is known at once, so points and the sound come at the
                            // pick. The cards themselves leave AvailableCards only after the flip
                            // ends.
                            if (Card1.MatchesCard(Card2))
                            {
                                //Mark the cards as cleared the cards will fade away
                                Engine.Instance.Audio.PlaySound(AudioConstants.Correct01);
                                Card1.MarkCleared(true);
                                Card2.MarkCleared(true);
                                // A match earns 5 study points and a miss costs 1. AI moves never
                                // change study points.
                                Player.Instance.StudyPoints += 5;
                            }
                            else
                            {
                                Player.Instance.StudyPoints -= 1;
                            }
                        }
                    }
                }
                else if(this.AI.AIType != eAI.None)
                {
                    //Do the AI turn
                    if (TurnPhase == eTurnPhase.PickCard1)
                    {
                        // With no AI, IsPlayersTurn stays true (see CardCompletedFlip), so this
                        // branch only runs against a real opponent.
                        Card1 = this.AI.MakeMove();
                        TurnPhase = eTurnPhase.PickCard2;
                        //Flip the card
                        Card1.StartFlip(true);
                    }
                    else
                    {
                        Card2 = this.AI.MakeMove();
                        TurnPhase = eTurnPhase.Wait;
                        Card2.StartFlip(true);

                        if (Card1.MatchesCard(Card2))
                        {
                            //Mark the cards as cleared the cards will fade away
                            Engine.Instance.Audio.PlaySound(AudioConstants.Correct01);
                            // Passing false marks the cards as cleared by the AI, which Victory
                            // counts against the player.
                            Card1.MarkCleared(false);
                            Card2.MarkCleared(false);
                        }
                    }
                }
            }
            //Both cards have finished flipping and we have reach the
            //End of the turn.
            else if (TurnPhase == eTurnPhase.EndOfTurn)
            {
                //Let's wait for the fade to finish
                if (Card1.FlipStatus == Card2.FlipStatus && Card1.FlipStatus == Card.eFlipStatus.None)
                {
                    //clear stuff
                    Card1 = null;
                    Card2 = null;

                    // NextTurn is only called when an AI is playing.
                    if (this.AI.AIType != eAI.None)
                    {
                        this.AI.NextTurn();
                    }

                    TurnPhase = eTurnPhase.PickCard1;
                }
            }

            Selector.Update(gameTime);

            //Pressing escape will quit the level and save the player
            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Escape))
            {
                Player.Instance.Save();

                Engine.Instance.ActiveState = new JKTG.Menu.MainMenu(true);
            }


        }

        
        #region Card match
        /// <summary>
        /// Called by the class Card when it has finished flipping around.
        /// The point is when this and the other card are the same we
        /// can start "clearing" them away. Matching cards is were this game
        /// is all about.
        /// </summary>
        /// <param name="card">The card that has flipped around and is now showing
        /// its face</param>
        public void CardCompletedFlip(Card card)
        {
            //We have only one card turned around
            //When this point is reached we are 100% sure that the other
            //card has flipped around
            if (card == Card2)
            {
                if (Card1.MatchesCard(Card2))
                {
                    //Unset those cards as known in the AI because there won't be any
                    //cards anymore. This ensures that the AI keeps playing until the game is over.
                    this.AI.KnownCards.Remove(Card1);
                    this.AI.KnownCards.Remove(Card2);

                    //Remove these cards as available in the level
                    AvailableCards.Remove(Card1);
                    // Emptying AvailableCards is what triggers Victory in Update.
                    AvailableCards.Remove(Card2);
                }
                else
                {
                    //Nope it don't match so flip the card back around so that it hides its face again.
                    Card1.StartFlip(false);
                    Card2.StartFlip(false);
                    Engine.Instance.Audio.PlaySound(AudioConstants.Error01);

                    //Both cards are unflipped now we need to switch turns
                    //p1 ai1 p2 ai2 ...
                    if (this.AI.AIType != eAI.None)
                    {
                        // Turns only change on a miss. A match keeps the same side playing.
                        IsPlayersTurn = !IsPlayersTurn;
                    }
                    else
                    {
                        //The game has turns with one player
                        //p1 p2 p3 ...
                        IsPlayersTurn = true;
                    }

                    //memorize the cards
                    this.AI.AddKnownCard(Card1);
                    this.AI.AddKnownCard(Card2);
                }

                //End the turn phase
                TurnPhase = eTurnPhase.EndOfTurn;
            }
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Draws the whole game, sprites+GUI
        /// </summary>
        public void Draw()
        {
            //Sprites level
            Engine.Instance.SpriteBatch.Draw(BG, Vector2.Zero, Color.White);
            Cards.ForEach(delegate(Card c) { c.Draw(); });
            Selector.Draw();

            //Draw the fancy text
            Engine.Instance.SpriteBatch.DrawString(StudyPointsFont, Player.Instance.StudyPointsShortSB, StudyPointsLocation, Color.Goldenrod);

            
            //Gui level
            ControlMgr.Instance.Draw();

            
            //About all drawing classes done we draw the mouse
            InputMgr.Instance.DrawMouse(Engine.Instance.SpriteBatch);
        }
        #endregion
    }
}

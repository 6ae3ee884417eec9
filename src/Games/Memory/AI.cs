using System;
using System.Collections.Generic;
using System.Linq;
using XNALib;

namespace JKTG.Games.Memory
{
    /// <summary>
    /// Memory opponent. KnownCards holds cards it has seen; difficulty sets how often it plays a
    /// known pair.
    /// </summary>
    public class AI
    {
        public List<Card> KnownCards = new List<Card>();

        private Card FirstPickedCard;
        private Card PickThisCardNext;
        public eAI AIType;
        public AI(eAI aiType)
        {
            AIType = aiType;
        }

        public void NextTurn()
        {
            FirstPickedCard = null;
            PickThisCardNext = null;
        }

        public void AddKnownCard(Card c)
        {
            if (KnownCards.Contains(c) == false)
            {
                KnownCards.Add(c);
            }
        }
        /// <summary>
        /// First pick of a turn: a known pair is played only if the skill roll succeeds, otherwise
        /// a random card. Second pick: the partner of a planned pair, else a random card.
        /// </summary>
        public Card MakeMove()
        {
            if (FirstPickedCard == null)
            {
                Card cardToPickNext;
                FirstPickedCard = FindFirstMatchingCards(out cardToPickNext);
                if (FirstPickedCard != null && PlayMatchingCards())
                {
                    PickThisCardNext = cardToPickNext;
                    return FirstPickedCard;
                }
                else
                {
                    // The assignment keeps the first pick, so GetRandomValidCard avoids picking it
                    // again as the second card.
                    return FirstPickedCard = PickRandomCard();
                }
            }
            else if (PickThisCardNext !=null)
            {
                //Return pre-Determined card
                return PickThisCardNext;
            }
            //PickThisCardNext == null
            else
            {
                return PickRandomCard();
            }
        }

        private Card PickRandomCard()
        {
            // The Perfect AI never picks a card it already knows when guessing, nor its first pick
            // again; when only the first pick's known partner is left, it takes that one.
            if (AIType == eAI.Perfect)
            {
                List<Card> cardsToChooseFrom = new List<Card>(Level.Instance.AvailableCards);
                //Removing Known cards from the AI Choosing List
                cardsToChooseFrom.SubstractList<Card>(KnownCards);
                cardsToChooseFrom.Remove(FirstPickedCard);

                if (cardsToChooseFrom.Count > 0)
                    return cardsToChooseFrom.GetRandomItem();
                return ProcessRandomValidCard();
            }
            else
            {
                return ProcessRandomValidCard();
            }
        }

        /// <summary>
        /// How many of the Cards thats matches this card? - i.e what chance has this AI to pick the 2nd matching card?
        /// </summary>
        private bool PlayMatchingCards()
        {
            switch (AIType)
            {
                // Easy, Normal and Hard play a known pair 35%, 50% and 70% of the time; Perfect
                // always does.
                case eAI.None: throw new Exception("eAI.None can not roll for the 2nd card!");
                case eAI.Perfect: return true;
                case eAI.Hard:
                    if (Maths.Chance(70)) return true;
                    else return false;
                case eAI.Normal:
                    if (Maths.Chance(50)) return true;
                    else return false;
                case eAI.Easy:
                    if (Maths.Chance(35)) return true;
                    else return false;
                default: throw new XNALib.CaseStatementMissingException();
            }
        }

        /// <summary>
        /// Cards to pick next is also set here. It is guaranteed to be the 2nd Card[0] of the same type.
        /// </summary>
        /// <returns>First card that matches.</returns>

        private Card FindFirstMatchingCards(out Card CardToPickNext)
        {
            CardToPickNext = null;
            foreach (Card card in KnownCards)
            {
                foreach (Card cardSecond in KnownCards)
                {
                    // Both loops run over the same list, so this depends on MatchesCard being
                    // false for a card against itself.
                    if (card.MatchesCard(cardSecond))
                    {
                        CardToPickNext = cardSecond;
                        return card;
                    }
                }
            }
            return null;
        }

        private Card ProcessRandomValidCard()
        {
            Card pickedCard = GetRandomValidCard();
            // Random picks by non-Perfect AIs are remembered, so they can later build pairs from
            // them.
            AddKnownCard(pickedCard);
            return pickedCard;
        }
        /// <summary>
        /// Just a random card thats not the FirstPickedCard
        /// </summary>
        private Card GetRandomValidCard()
        {
            Card card;
            // Repeats until the card differs from the first pick; this never ends if the first
            // pick is the only available card.
            do
            {
                card = Level.Instance.AvailableCards.GetRandomItem();
            } while (FirstPickedCard != null && card == FirstPickedCard);
            return card;
        }
    }
}

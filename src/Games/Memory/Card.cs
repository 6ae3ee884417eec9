/*
 * A memory-game card that shows either a glyph image or its romaji text on its front. It animates
 * a flip by squeezing its draw rectangle to zero width and then widening it again. StartFlip
 * begins the animation and Update advances it each frame, swapping back and front textures at the
 * midpoint and toggling IsFlipped at the end. When the flip ends it can report to
 * Level.Instance.CardCompletedFlip. MarkCleared tints the front green or red depending on who
 * cleared the pair, and the board position is kept both as a pixel rectangle and as a grid
 * Coordinate derived from it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALib;

namespace JKTG.Games.Memory
{
    public class Card
    {
        public const int CardSize = 100;
        public const int CardSpacing = 10;
        private const int FlipSpeed = 2;

        private static readonly SpriteFont RomajiFont = Common.str2Font("Memory/CardRomaji");

        private static readonly Texture2D BackTexture = Common.str2Tex("Memory/cardBack");
        private static readonly Texture2D FrontTexture = Common.str2Tex("Memory/cardFront");
        private static readonly Texture2D FrontGreenTexture = Common.str2Tex("Memory/cardFrontGreen");
        private static readonly Texture2D FrontRedTexture = Common.str2Tex("Memory/cardFrontRed");
        /// <summary>
        /// ActiveFrontTexture is the front shown once the card is cleared, while ActiveTexture is
        /// what Draw actually renders. ActiveTexture changes at the flip midpoint or in
        /// MarkCleared.
        /// </summary>
        Texture2D ActiveFrontTexture = Common.str2Tex("Memory/cardFront");
        Texture2D ActiveTexture = Common.str2Tex("Memory/cardBack");

        /// <summary>
        /// DrawRect is the rectangle the animation changes; OriginalDrawRect keeps the full-size
        /// rectangle it returns to.
        /// </summary>
        Rectangle DrawRect;
        /// <summary>
        /// Set by StartFlip and read when the flip ends to decide whether the level is notified.
        /// </summary>
        bool AllowFlipCallback;
        public bool IsFlipped;

        public Glyph Glyph { get; private set; }
        public Rectangle OriginalDrawRect { get; private set; }
        public bool IsRomaji { get; private set; }
        public Point Coordinate { get; private set; }

        private bool m_IsCleared;
        public bool IsCleared
        {
            get { return m_IsCleared; }
            private set { m_IsCleared = value; }
        }

        private bool m_ClearedByPlayer;
        public bool ClearedByPlayer
        {
            get { return m_ClearedByPlayer; }
            private set { m_ClearedByPlayer = value; }
        }
        
        /// <summary>
        /// Becomes true at the midpoint of a flip toward the front, and decides whether Draw
        /// overlays the glyph.
        /// </summary>
        private bool FrontIsShown;

        private eFlipStatus m_FlipStatus;
        public eFlipStatus FlipStatus
        {
            get { return m_FlipStatus; }
            private set { m_FlipStatus = value; }
        }

        public Card(Vector2 location, Glyph glyph, bool isRomaji)
        {
            SetNewLocation(location);
            Glyph = glyph;
            IsRomaji = isRomaji;
        }

        public void MarkCleared(bool byPlayer)
        {
            IsCleared = true;
            if (byPlayer)
            {
                // While a flip is running only the front texture is swapped here; Update picks it
                // up at the midpoint if the card is turning face up.
                this.ActiveFrontTexture = FrontGreenTexture;
                // If we're not opening right now, directly set the texture
                if (FlipStatus == eFlipStatus.None)
                    this.ActiveTexture = ActiveFrontTexture;
                ClearedByPlayer = true;
            }
            else
            {
                this.ActiveFrontTexture = FrontRedTexture;
                if (FlipStatus == eFlipStatus.None)
                    this.ActiveTexture = ActiveFrontTexture;
            }
        }

        public bool MatchesCard(Card otherCard)
        {
            // A pair matches only when both cards carry the same romaji and exactly one of them is
            // the romaji card. So two glyph-image cards of the same kana never match.
            return this.Glyph.Romaji == otherCard.Glyph.Romaji &&
                this.IsRomaji ^ otherCard.IsRomaji;
        }

        public void SetNewLocation(Vector2 newLocation)
        {
            DrawRect = OriginalDrawRect = new Rectangle(
                (int)newLocation.X, (int)newLocation.Y, CardSize, CardSize);
            // 110 is CardSize plus CardSpacing. A card placed 220 pixels right of BoardOffset.X
            // and at BoardOffset.Y gets Coordinate (2, 0).
            Coordinate = new Point(
                (OriginalDrawRect.Location.X - (int)(Level.BoardOffset.X)) / 110,
                (OriginalDrawRect.Location.Y - (int)(Level.BoardOffset.Y)) / 110);
        }

        public void SwitchLocation(Card otherCard)
        {
            // This card's position is copied first because SetNewLocation overwrites it before the
            // other card is moved.
            Vector2 temp = OriginalDrawRect.Location.ToVector2();
            SetNewLocation(otherCard.OriginalDrawRect.Location.ToVector2());
            otherCard.SetNewLocation(temp);
        }


        #region Update logic
        public void Update(GameTime gameTime)
        {
            if (FlipStatus == eFlipStatus.Shrinking)
            {
                // Narrowing by 4 while shifting right by 2 keeps the card centred horizontally.
                // From width 100 it reaches exactly 0 after 25 updates, which the equality check
                // relies on.
                DrawRect.Width -= 4;
                DrawRect.Location = new Point(DrawRect.Location.X + 2, DrawRect.Location.Y);
                if (DrawRect.Width == 0)
                {
                    // Start growing back
                    FlipStatus = eFlipStatus.Growing;
                    // As we've shrunk it, it's time to switch the front
                    // and back image
                    if (!IsFlipped)
                    {
                        FrontIsShown = true;
                        // A card cleared before it finished turning face up shows its green or red
                        // front instead of the plain one.
                        if (!IsCleared)
                            ActiveTexture = FrontTexture;
                        else
                            ActiveTexture = this.ActiveFrontTexture;
                    }
                    else
                    {
                        FrontIsShown = false;
                        ActiveTexture = BackTexture;
                    }
                }
            }
            else if (FlipStatus == eFlipStatus.Growing)
            {
                DrawRect.Width += 4;
                // Mirrors the shrink step, so after another 25 updates the width is back to 100
                // and X is back at its original value.
                DrawRect.Location = new Point(DrawRect.Location.X - 2, DrawRect.Location.Y);

                if (DrawRect.Width == OriginalDrawRect.Width)
                {
                    // Done.
                    IsFlipped = !IsFlipped;
                    FlipStatus = eFlipStatus.None;
                    // If there is a flip callback to do, do it now.
                    if (this.AllowFlipCallback)
                        Level.Instance.CardCompletedFlip(this);
                }
            }
        }

        public void StartFlip(bool allowFlipCallback)
        {
            // A call made while a flip is already running is ignored, along with its callback flag
            // and sound.
            if (FlipStatus == eFlipStatus.None)
            {
                this.AllowFlipCallback = allowFlipCallback;
                FlipStatus = eFlipStatus.Shrinking;
                
                // Play the flip sound
                Engine.Instance.Audio.PlaySound(AudioConstants.CardFlip);
            }
        }
        #endregion

        public void Draw()
        {
            // During a flip the glyph or romaji is drawn into the narrowed DrawRect too, so it
            // squeezes along with the card.
            Engine.Instance.SpriteBatch.Draw(ActiveTexture, DrawRect, Color.White);
            if (FrontIsShown)
            {
                if (IsRomaji)
                    Glyph.DrawRomaji(RomajiFont, DrawRect, Color.White);
                else
                    Engine.Instance.SpriteBatch.Draw(Glyph.Texture, DrawRect, Color.White);
            }
        }

        public enum eFlipStatus
        {
            None,
            Shrinking,
            Growing
        }
    }
}

using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALib;

namespace JKTG.Games.Runner
{
    /// <summary>
    /// A runner carrying one glyph from the pool. It runs from the right edge to the left edge at
    /// its spawner's height; the player kills it by typing the glyph's romaji.
    /// </summary>
    public class Enemy : IXNADispose
    {
        public enum eType
        {
            GoldDragon,
            Luzia,
            Cow
        }

        /// <summary>
        /// Scales every enemy's speed by (1 + VelocityModifier); the level's buttons set 1, 0, -0.3
        /// and -0.6.
        /// </summary>
        public static float VelocityModifier;

        private const int FrameSize = 128;
        private const int FrameCnt = 4;
        /// <summary>
        /// Milliseconds per animation frame at base speed.
        /// </summary>
        private const int BaseFrameDelay = 120;

        /// <summary>
        /// Sprite sheet and base speed in pixels per second per type.
        /// </summary>
        private static readonly Dictionary<eType, string> SheetLookup = new Dictionary<eType, string>()
        {
            { eType.GoldDragon, "Runner/goldDragon" },
            { eType.Luzia,      "Runner/luzia" },
            { eType.Cow,        "Runner/cow" }
        };
        private static readonly Dictionary<eType, float> BaseVelocityLookup = new Dictionary<eType, float>()
        {
            { eType.GoldDragon, 90f },
            { eType.Luzia,      70f },
            { eType.Cow,        55f }
        };

        private static readonly Texture2D GlyphLayerTexture = Common.str2Tex("Runner/RunnerGlyphLayer");
        private static readonly Size GlyphDrawSize = new Size(64, 64);

        public Glyph Glyph { get; private set; }
        public int KillAttempts;

        private bool m_IsDisposed;
        public bool IsDisposed
        {
            get { return m_IsDisposed; }
            set { m_IsDisposed = value; }
        }

        private eType Type;
        private SimpleASprite Sprite;

        /// <summary>
        /// The enemy's goal is the left edge, so what it has left to run is its X.
        /// </summary>
        public float DistanceToDestination
        {
            get { return Sprite.Location.X; }
        }

        private Vector2 Center
        {
            get { return Sprite.Location + new Vector2(FrameSize / 2, FrameSize / 2); }
        }

        public Enemy(eType type, int locationY)
        {
            Type = type;
            Glyph = GlyphMgr.Instance.PoolGetRndGlyph();
            Sprite = new SimpleASprite(new Vector2(Engine.Instance.NativeArea.Width, locationY), SheetLookup[type], FrameSize, FrameSize, FrameCnt, 1, BaseFrameDelay);
            UpdateAnimationSpeed();
        }

        /// <summary>
        /// Keeps the legs in step with the speed: a faster enemy animates faster.
        /// </summary>
        public void UpdateAnimationSpeed()
        {
            Sprite.FrameDelay = (int)(BaseFrameDelay / (1 + VelocityModifier));
        }

        public void Die(bool showAnswer)
        {
            Die(showAnswer, true);
        }

        /// <summary>
        /// A kill shows a coin, a miss shows the answer. The level is told afterwards so that it
        /// can spawn more enemies.
        /// </summary>
        public void Die(bool showAnswer, bool playSound)
        {
            IsDisposed = true;
            if (showAnswer)
            {
                Level.Instance.CreateAnswer(Center, Glyph);
                if (playSound)
                    Engine.Instance.Audio.PlaySound(AudioConstants.Fail01);
            }
            else
            {
                Level.Instance.CreateCoin(Center);
                if (playSound)
                    Engine.Instance.Audio.PlaySound(AudioConstants.Correct01);
            }
            Level.Instance.EnemyDied(this);
        }

        public void Update(GameTime gameTime)
        {
            Sprite.Location.X -= BaseVelocityLookup[Type] * (1 + VelocityModifier) * (float)gameTime.ElapsedGameTime.TotalSeconds;
            Sprite.Update(gameTime);

            if (DistanceToDestination <= 0)
                Die(true);
        }

        public void DrawSprite()
        {
            Sprite.Draw(Engine.Instance.SpriteBatch, Color.White);
        }

        /// <summary>
        /// Draws the glyph on its layer above the sprite; the active enemy's layer is highlighted.
        /// </summary>
        public void DrawGlyph(bool isActive)
        {
            Rectangle layer = new Rectangle(
                Center.Xi() - Answer.LayerSize.Width / 2,
                Sprite.Location.Yi(),
                Answer.LayerSize.Width,
                Answer.LayerSize.Height);
            Engine.Instance.SpriteBatch.Draw(GlyphLayerTexture, layer, isActive ? Color.Goldenrod : Color.White);
            Glyph.Draw(new Vector2(layer.Center.X - GlyphDrawSize.Width / 2, layer.Center.Y - GlyphDrawSize.Height / 2), GlyphDrawSize);
        }
    }
}

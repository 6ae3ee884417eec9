/*
 * The menu offers one choice per built-in preset, three whole-kana pools and, when it still
 * exists, the player's last custom preset. Each choice's name selects how GlyphMgr fills its pool;
 * StartGame then creates the level for the game given to the constructor and makes it the active
 * state. Escape returns to the main menu instead.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALib;

namespace JKTG.Menu
{
    /// <summary>
    /// Picks the glyphs to practise, fills the glyph pool with them and starts the chosen game.
    /// </summary>
    public class LevelSelect : ScrollMenu
    {
        private static readonly SpriteFont TitleFont = Common.str2Font("Menu/MenuTitle");
        private static readonly string TITLE = "Select Level";
        Vector2 TitleLocation;
        eGame Game;

        public LevelSelect(eGame game)
            : base(Engine.Instance.SpriteBatch, "Memory/CardRomaji",
                Engine.Instance.NativeArea.Width, Engine.Instance.NativeArea.Height, 150, 150)
        {
            Game = game;
            Texture = Common.str2Tex("Menu/mainMenuBG");

            // The title and its font never change, so its centred position is worked out once
            // here, 25 pixels from the top.
            TitleLocation = Common.CenterStringX(
                    TitleFont, TITLE, Engine.Instance.NativeArea.Width, 25);

            // Built-in presets first; custom ones are chosen in the presets menu.
            foreach (GlyphPreset preset in GlyphMgr.Instance.Presets)
            {
                if (preset.IsCustom)
                    continue;
                // The preset object rides on the choice's Tag, and the handler casts it back, so
                // every "preset" choice must carry one.
                AddChoice("preset", preset.Name);
                Choices.Last().Tag = preset;
            }
            AddChoice("allKatakana", "All Katakana");
            AddChoice("allHiragana", "All Hiragana");
            AddChoice("allKana", "All Kana");
            // Only offered when it names a custom preset, since GlyphMgr falls back to a random
            // preset when nothing matches.
            if (GlyphMgr.Instance.Presets.Exists(p => p.IsCustom && p.Name == Player.Instance.LastUsedPreset))
                AddChoice("lastCustom", string.Format("Last used: {0}", Player.Instance.LastUsedPreset));

            SelectChoice += new OnSelectChoice(LevelSelect_SelectChoice);
        }

        ~LevelSelect()
        {
            SelectChoice -= LevelSelect_SelectChoice;
        }

        /// <summary>
        /// The switch keys on the choice names given in the constructor; a new AddChoice name needs
        /// a case here, or selecting it throws CaseStatementMissingException.
        /// </summary>
        void LevelSelect_SelectChoice(ScrollChoice choice)
        {
            switch (choice.Name)
            {
                case "preset":
                    GlyphPreset preset = (GlyphPreset)choice.Tag;
                    // A locked preset plays the error sound and returns before the pool is
                    // touched, so the menu stays open.
                    if (preset.IsLocked)
                    {
                        Engine.Instance.Audio.PlaySound(AudioConstants.Error01);
                        return;
                    }
                    GlyphMgr.Instance.LoadPresetByFileName(preset.Filename);
                    break;
                case "allKatakana":
                    GlyphMgr.Instance.PoolAllKatakana();
                    break;
                case "allHiragana":
                    GlyphMgr.Instance.PoolAllHiragana();
                    break;
                case "allKana":
                    GlyphMgr.Instance.PoolAll();
                    break;
                case "lastCustom":
                    GlyphMgr.Instance.LoadLastUsedCustomPreset();
                    break;
                default:
                    throw new CaseStatementMissingException();
            }
            // Reached only once the pool is filled, so the new level draws from the chosen glyphs;
            // Runner enemies, for example, take theirs through PoolGetRndGlyph.
            StartGame();
        }

        /// <summary>
        /// The level is stored in its static Instance before it becomes active, because its objects
        /// reach it there.
        /// </summary>
        void StartGame()
        {
            // Game is the value passed to the constructor; an eGame value without a case here
            // throws.
            switch (Game)
            {
                case eGame.Runner:
                    Games.Runner.Level.Instance = new Games.Runner.Level();
                    Engine.Instance.ActiveState = Games.Runner.Level.Instance;
                    break;
                case eGame.MultiCar:
                    Games.MultiCar.Level.Instance = new Games.MultiCar.Level();
                    Engine.Instance.ActiveState = Games.MultiCar.Level.Instance;
                    break;
                case eGame.Memory:
                    Games.Memory.Level.Instance = new Games.Memory.Level();
                    Engine.Instance.ActiveState = Games.Memory.Level.Instance;
                    break;
                default:
                    throw new CaseStatementMissingException();
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Leaving with Escape does not change the glyph pool.
            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Escape))
            {
                Engine.Instance.ActiveState = new MainMenu(false);
            }
        }

        public override void Draw()
        {
            base.Draw();
            // The title is drawn after base.Draw so it lies over the menu's background texture.
            Engine.Instance.SpriteBatch.DrawString(TitleFont, TITLE, TitleLocation, Color.White);
        }
    }
}

namespace JKTG
{
    using System.Reflection;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using XNALib;
    using XNALib.Controls;
    using JKTG.Games.Vocabulary;
    using JKTG.Menu;

    /// <summary>
    /// The game's start: sets up the engine and the managers, opens the first screen and runs the
    /// active state every frame.
    /// </summary>
    public class Game1 : Game
    {
        public Game1()
        {
            Engine.Instance = new Engine();
            Engine.Instance.Game = this;
            Engine.Instance.Graphics = new GraphicsDeviceManager(this)
            {
                PreferredBackBufferWidth = SettingsMgr.Instance.Resolution.Width,
                PreferredBackBufferHeight = SettingsMgr.Instance.Resolution.Height,
                IsFullScreen = SettingsMgr.Instance.IsFullScreen
            };
            Engine.GameVersion = Assembly.GetExecutingAssembly().GetName().Version;
            Window.Title = "Japanese Kana - The Games";
        }

        protected override void LoadContent()
        {
            Engine.Instance.SpriteBatch = new SpriteBatch(GraphicsDevice);
            // Content and controls load and draw through this batch's device.
            ControlMgr.Instance.SpriteBatch = Engine.Instance.SpriteBatch;

            GText.Instance = new GText();
            GlyphMgr.Instance = new GlyphMgr();
            GlyphMgr.Instance.LoadPresetsFromDisk();
            ProfileMgr.Instance = new ProfileMgr();
            WordsMgr.Instance = new WordsMgr();

            Engine.Instance.Audio.AddSound(AudioConstants.Explosion01, "Sounds/explosion01");
            Engine.Instance.Audio.AddSound(AudioConstants.Fail01, "Sounds/fail01");
            Engine.Instance.Audio.AddSound(AudioConstants.Reload01, "Sounds/reload01");
            Engine.Instance.Audio.AddSound(AudioConstants.CardFlip, "Sounds/cardFlip");
            Engine.Instance.Audio.AddSound(AudioConstants.Correct01, "Sounds/correct01");
            Engine.Instance.Audio.AddSound(AudioConstants.Error01, "Sounds/error01");
            Engine.Instance.Audio.AddSound(AudioConstants.ButtonClick, "Sounds/buttonClick");
            Engine.Instance.Audio.AddSound(AudioConstants.Ring, "Sounds/ring");
            Engine.Instance.Audio.AddSound(AudioConstants.Explosion02, "Sounds/explosion02");
            MP3MusicMgr.Instance.EnableMusic = SettingsMgr.Instance.MusicIsEnabled;

            // The remembered profile opens the main menu; without one the player picks a profile.
            Player lastPlayer = ProfileMgr.Instance.AllPlayers.Find(p => p.FileName == SettingsMgr.Instance.LastUsedProfileFilename);
            if (lastPlayer != null)
            {
                Player.Instance = lastPlayer;
                Engine.Instance.ActiveState = new MainMenu(true);
            }
            else
            {
                Engine.Instance.ActiveState = new ProfileMenu();
            }
        }

        /// <summary>
        /// The game is laid out for the native 1280x800 and scaled to the back buffer when the
        /// setting asks for it.
        /// </summary>
        private Vector2 Scale
        {
            get
            {
                if (!SettingsMgr.Instance.ScaleToResolution)
                    return Vector2.One;
                return new Vector2(
                    (float)Engine.Instance.Width / Engine.Instance.NativeArea.Width,
                    (float)Engine.Instance.Height / Engine.Instance.NativeArea.Height);
            }
        }

        protected override void Update(GameTime gameTime)
        {
            // The Cars level replaces the input manager, so its instance is read every frame.
            Mouse2.Scale = Scale;
            InputMgr.Instance.Update(Keyboard.GetState(), Mouse.GetState());
            Engine.Instance.ActiveState.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            Engine.Instance.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
                Matrix.CreateScale(Scale.X, Scale.Y, 1));
            Engine.Instance.ActiveState.Draw();
            Engine.Instance.SpriteBatch.End();
            base.Draw(gameTime);
        }
    }
}

/*
 * Shows the scrolling main menu. Ten named choices are added to the ScrollMenu base, and the
 * SelectChoice event routes the chosen name either to a new state assigned to
 * Engine.Instance.ActiveState or to exiting the game. Update lets the base handle navigation
 * before checking Escape. Draw paints the background, the base list and then the title, version
 * and current-player texts.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using XNALib;

namespace JKTG.Menu
{
    public class MainMenu : ScrollMenu, IActiveState
    {
        const string TitleStr = "Main Menu";
        static readonly SpriteFont TitleFont = XNALib.Common.str2Font("Menu/MenuTitle");
        static readonly SpriteFont VersionFont = XNALib.Common.str2Font("Menu/Version");
        static readonly Texture2D BG = XNALib.Common.str2Tex("Menu/mainMenuBG");

        Vector2 CurrentPlayerLocation;
        string CurrentPlayerStr;
        Vector2 TitleLocation;

        /// <summary>
        /// Music starts only when playMusic is true; the Runner level's Escape handler passes true.
        /// </summary>
        public MainMenu(bool playMusic)
            : base(Engine.Instance.SpriteBatch, @"Memory/CardRomaji", Engine.Instance.NativeArea.Width, Engine.Instance.NativeArea.Height, 150, 100, 520)
        {
            TitleLocation = XNALib.Common.CenterStringX(TitleFont, TitleStr, Engine.Instance.NativeArea.Width, 25);

            // play music
            if (playMusic)
                MP3MusicMgr.Instance.PlayMusic("mainTheme");

            AllowToSelectByIdx = true;
            // Choice names are the keys MainMenu_SelectChoice switches on; the numbered captions
            // are display text only.
            base.AddChoice("runners", "1. Runners");
            base.AddChoice("cars", "2. Cars");
            base.AddChoice("memory", "3. Memory");
            base.AddChoice("vocabulary", "4. Vocabulary");
            base.AddChoice("presets", "5. Presets");
            base.AddChoice("options", "6. Options");
            base.AddChoice("profile", "7. Profile");
            base.AddChoice("credits", "8. Credits");
            base.AddChoice("library", "9. Library");
            base.AddChoice("exit", "10. Exit");
            base.SelectChoice += new OnSelectChoice(MainMenu_SelectChoice);

            // Clears the flag and saves right away so only the first menu ever built sees it, and
            // preselects index 5, which counting from zero is options.
            if (SettingsMgr.Instance.IsFirstRun)
            {
                SettingsMgr.Instance.IsFirstRun = false;
                SettingsMgr.Instance.Save();
                this.SelectedIdx = 5;
            }

            // create current player string
            this.CurrentPlayerStr = string.Format("Current player:{0}", Player.Instance.Name);

            // create location of the current player string
            Vector2 size = VersionFont.MeasureString(CurrentPlayerStr);
            // Anchors the text's bottom-right corner to the screen corner by subtracting its
            // measured size.
            CurrentPlayerLocation = new Vector2(Engine.Instance.NativeArea.Width - size.X, Engine.Instance.NativeArea.Height - size.Y);
        }

        ~MainMenu()
        {
            base.SelectChoice -= new OnSelectChoice(MainMenu_SelectChoice);
        }

        /// <summary>
        /// Names must match those given to AddChoice, and any other name throws
        /// CaseStatementMissingException. Each branch builds a fresh state, and OptionsMenu is
        /// handed this menu.
        /// </summary>
        private void MainMenu_SelectChoice(ScrollChoice choice)
        {
            switch (choice.Name)
            {
                case "runners":
                    Engine.Instance.ActiveState = new LevelSelect(eGame.Runner);
                    break;
                case "cars":
                    Engine.Instance.ActiveState = new LevelSelect(eGame.MultiCar);
                    break;
                case "memory":
                    Engine.Instance.ActiveState = new LevelSelect(eGame.Memory);
                    break;
                case "vocabulary":
                    Engine.Instance.ActiveState = new SelectVocWordList();
                    break;
                case "presets":
                    Engine.Instance.ActiveState = new PresetsMenu();
                    break;
                case "options":
                    Engine.Instance.ActiveState = new OptionsMenu(this);
                    break;
                case "profile":
                    Engine.Instance.ActiveState = new ProfileMenu();
                    break;
                case "credits":
                    Engine.Instance.ActiveState = new Credits();
                    break;
                case "library":
                    Engine.Instance.ActiveState = new Library.Book();
                    break;
                case "exit":
                    Engine.Instance.Game.Exit();
                    break;
                default:
                    throw new XNALib.CaseStatementMissingException();
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Escape from the main menu ends the game outright rather than returning to another
            // screen.
            if (XNALib.InputMgr.Instance.Keyboard.IsPressed(Keys.Escape))
                Engine.Instance.Game.Exit();
        }

        public override void Draw()
        {
            Engine.Instance.SpriteBatch.Draw(BG, Engine.Instance.NativeArea, Color.White);

            base.Draw();
            Engine.Instance.SpriteBatch.DrawString(TitleFont, TitleStr, TitleLocation, Color.White);
            // Version text sits at the bottom-left, raised by the height of
            // XNALib.Common.MeasureString measured in VersionFont, and the string is formatted
            // anew every frame.
            Engine.Instance.SpriteBatch.DrawString(VersionFont, string.Format("Version:{0}", Engine.GameVersion), new Vector2(0, Engine.Instance.NativeArea.Height - VersionFont.MeasureString(XNALib.Common.MeasureString).Y), Color.White);
            Engine.Instance.SpriteBatch.DrawString(VersionFont, CurrentPlayerStr, CurrentPlayerLocation, Color.White);
        }
    }
}

/*
 * Menu listing every vocabulary XML file as a button captioned with that file's Info/Title. A
 * click only records the chosen file and resets the loading screen. Draw then shows the loading
 * screen until it reports that it has been drawn, and the following Update builds the vocabulary
 * Level for that file and plays the click sound. Escape returns to the main menu.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALib;
using XNALib.Controls;
using System.IO;
using System.Xml.Linq;

namespace JKTG.Menu
{
    public class SelectVocWordList: IActiveState
    {
        List<PresetButton> Buttons = new List<PresetButton>();
        SpriteFont ButtonFont = Common.str2Font("Menu/PresetButtonFont");

        static Texture2D BG = Common.str2Tex("Menu/techBG");

        /// <summary>
        /// Path of the chosen file relative to the XML folder; an empty string means nothing has
        /// been chosen yet.
        /// </summary>
        string selectedXML = string.Empty;

        public SelectVocWordList()
        {
            ControlMgr.Instance.Controls.Clear();
            InputMgr.Instance.Mouse = new XNALib.Mouse2("GUI/handCursor");

            //Get files.
            DirectoryInfo dirInfo = new DirectoryInfo(string.Format("{0}Data/Vocabulary/XML/", Engine.Instance.BaseDirectory));
            // Subfolders are searched too, so the tag holds the path below the XML folder.
            FileInfo[] files = dirInfo.GetFiles("*.xml", SearchOption.AllDirectories);
            int x = 10;
            int y = 10;
            foreach (FileInfo file in files)
            {
                // Each file is parsed in full just to read its title, and a file without
                // Info/Title throws here, stopping the menu from being built.
                XDocument xDoc = XDocument.Load(file.FullName);
                PresetButton btn = new PresetButton(new Vector2(x, y), "Menu/presetBtnUp", "Menu/presetBtnHover", "Menu/presetBtnDown")
                {
                    Caption = new StringBuilder(xDoc.Root.Element("Info").Element("Title").Value),
                    Tag = Path.GetRelativePath(dirInfo.FullName, file.FullName),
                    Font = this.ButtonFont,
                    CaptionLocation = XNALib.Controls.Button.eCaptionLoc.MiddleLeft,
                };
                btn.Click += new Button.OnClick(PresetBtn_Click);
                ControlMgr.Instance.Controls.Add(btn);

                // Uses the same column layout as the presets menu: 110 px steps, and a new column
                // 320 px to the right once y passes the screen height minus 100.
                y += 110;
                if (y > Engine.Instance.NativeArea.Height - 100)
                {
                    y = 10;
                    x += 320;
                }
            }
        }
        ~SelectVocWordList()
        {
            foreach(Button button in Buttons)
            {
                button.Click -= new Button.OnClick(PresetBtn_Click);
            }
        }
        private void PresetBtn_Click(Button button)
        {
            //We are just showing a loading screen now, switching states when the screen has finished drawing.
            //Couldn't load up fast enough right after clicking the button at 60fps because we would have
            //to open files, load data etc.
            selectedXML = button.Tag.ToString();
            LoadingScreen.Instance.Reset();
        }
        public void Update(GameTime gameTime)
        {
            ControlMgr.Instance.Update(gameTime);

            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Escape))
            {
                Engine.Instance.ActiveState = new MainMenu(false);
            }

            // The switch waits until the loading screen reports that it has been drawn, so the
            // Level construction, which opens and loads files, runs while that screen is showing.
            if (selectedXML != string.Empty && LoadingScreen.Instance.LoadingScreenHasBeenDrawn)
            {
                // Level receives the relative path. The new state replaces this menu, so this
                // check does not run again.
                Engine.Instance.ActiveState = new JKTG.Games.Vocabulary.Level(selectedXML);
                Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
            }
        }

        public void Draw()
        {
            // While a file is chosen but the loading screen has not been drawn yet, the early
            // return leaves the menu and cursor out of that frame.
            if (selectedXML != string.Empty && !LoadingScreen.Instance.LoadingScreenHasBeenDrawn)
            {
                LoadingScreen.Instance.Draw();
                return;
            }

            Engine.Instance.SpriteBatch.Draw(BG, Vector2.Zero, Color.White);
            ControlMgr.Instance.Draw();
            InputMgr.Instance.DrawMouse(Engine.Instance.SpriteBatch);
        }
    }
}

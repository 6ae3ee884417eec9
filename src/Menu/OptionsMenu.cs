/*
 * Settings screen built on ScrollMenu that offers resolution, a resolution reset, a full-screen
 * toggle, scaling and music choices, and a back entry. The constructor builds the choices and
 * preselects the ones that match the current engine and SettingsMgr values. Selecting a choice
 * applies it at once to the graphics device or music manager and copies the result into
 * SettingsMgr. Settings are written to disk when leaving through Back or Escape, which both return
 * to the parent state given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALib;

namespace JKTG.Menu
{
    public class OptionsMenu : XNALib.ScrollMenu
    {
        private static readonly Texture2D BG = Common.str2Tex("Menu/mainMenuBG");

        public OptionsMenu(IActiveState parent)
            : base(Engine.Instance.SpriteBatch, "Menu/Choices",
                Engine.Instance.Width, Engine.Instance.Height, 200, 200, 220)
        {
            Parent = parent;

            // No texture goes to the base menu; Draw paints the background itself before calling
            // base.Draw.
            Texture = null;

            List<string> DisplayModes = new List<string>();
            // Each supported mode becomes a "WidthxHeight" string, the same format the resolution
            // handler later splits apart.
            foreach (DisplayMode mode in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes)
            {
                DisplayModes.Add(string.Format("{0}x{1}", mode.Width, mode.Height));
            }

            AddChoice("resolution", "Resolution", DisplayModes.ToArray());
            try
            {
                // Preselects the entry that matches the current size, looking it up in Choices[0],
                // which is the resolution choice when it is the first one added. Any failure here
                // leaves the base menu's default selection in place.
                Choices[(Choices.Count - 1)].SetSelectedIdx(
                    Choices[0].Values.FindIndex(r => r == string.Format("{0}x{1}",
                        Engine.Instance.Width, Engine.Instance.Height)));
            }
            catch
            {
                // Ignore
            }
            AddChoice("resetResolution", "Reset Resolution");
            AddChoice("fullscreen", "Toggle full screen");
            AddChoice("scaleToResolution", "Scale to resolution", "Yes", "No");
            int scale = 0;
            // "Yes" is index 0 and "No" is index 1, so a disabled setting selects 1.
            if (!SettingsMgr.Instance.ScaleToResolution) scale = 1;
            Choices.Last().SetSelectedIdx(scale);

            AddChoice("enableMusic", "Enable music", "Yes", "No");
            int enabled = 0;
            if (!SettingsMgr.Instance.MusicIsEnabled) enabled = 1;
            Choices.Last().SetSelectedIdx(enabled);
            
            AddChoice("back", "Back");

            // Both handlers are attached only after all the choices exist.
            SelectChoice += new OnSelectChoice(OptionsMenu_SelectChoice);
            SelectionChanged += OptionsMenu_SelectionChanged;
        }

        void OptionsMenu_SelectionChanged(ScrollChoice oldChoice, ScrollChoice newChoice)
        {
            Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
        }

        ~OptionsMenu()
        {
            SelectChoice -= OptionsMenu_SelectChoice;
            SelectionChanged -= OptionsMenu_SelectionChanged;
        }

        void OptionsMenu_SelectChoice(ScrollChoice choice)
        {
            switch (choice.Name)
            {
                case "resetResolution":
                    try
                    {
                        // 1280x800 is tried first; if ApplyChanges throws, 1280x720 is applied
                        // instead.
                        Engine.Instance.Graphics.PreferredBackBufferWidth = 1280;
                        Engine.Instance.Graphics.PreferredBackBufferHeight = 800;
                        Engine.Instance.Graphics.ApplyChanges();
                    }
                    catch
                    {
                        Engine.Instance.Graphics.PreferredBackBufferWidth = 1280;
                        Engine.Instance.Graphics.PreferredBackBufferHeight = 720;
                        Engine.Instance.Graphics.ApplyChanges();
                    }
                    // The stored size is read back from the engine rather than taken from the
                    // requested values, so it reflects what was actually applied.
                    SettingsMgr.Instance.Resolution = new Size(
                         Engine.Instance.Width, 
                            Engine.Instance.Height);
                    break;

                case "scaleToResolution":
                    SettingsMgr.Instance.ScaleToResolution = (choice.SelectedValue == "Yes");
                    break;
                case "enableMusic":
                    // One Yes/No result sets both the music manager and the setting, and any music
                    // already playing is stopped when music is turned off.
                    XNALib.MP3MusicMgr.Instance.EnableMusic = 
                        SettingsMgr.Instance.MusicIsEnabled = 
                        (choice.SelectedValue == "Yes");
                    if (!SettingsMgr.Instance.MusicIsEnabled)
                        MP3MusicMgr.Instance.StopMusic();
                    break;

                case "resolution":
                    int newWidth, newHeight;
                    int oldWidth, oldHeight;
                    oldWidth = Engine.Instance.Width;
                    oldHeight = Engine.Instance.Height;
                    try
                    {
                        // For "1920x1080", the split on 'x' gives 1920 and 1080. A value that does
                        // not parse, or a mode the device rejects, falls into the catch, which
                        // reapplies the previous size.
                        newWidth = int.Parse(choice.SelectedValue.Split('x')[0]);
                        newHeight = int.Parse(choice.SelectedValue.Split('x')[1]);

                        Engine.Instance.Graphics.PreferredBackBufferWidth = newWidth;
                        Engine.Instance.Graphics.PreferredBackBufferHeight = newHeight;
                        Engine.Instance.Graphics.ApplyChanges();
                    }
                    catch
                    {
                        Engine.Instance.Graphics.PreferredBackBufferWidth = oldWidth;
                        Engine.Instance.Graphics.PreferredBackBufferHeight = oldHeight;
                        Engine.Instance.Graphics.ApplyChanges();
                    }
                    SettingsMgr.Instance.Resolution = new Size(
                         Engine.Instance.Width, 
                            Engine.Instance.Height);
                    break;

                case "fullscreen":
                    // Toggles from the device's current state rather than from the saved setting,
                    // then stores the state actually in effect.
                    Engine.Instance.Graphics.IsFullScreen =
                        !Engine.Instance.Graphics.IsFullScreen;
                    Engine.Instance.Graphics.ApplyChanges();
                    SettingsMgr.Instance.IsFullScreen = Engine.Instance.Graphics.IsFullScreen;
                    break;

                case "back":
                    // Settings are written to disk only here and on Escape; until then changes
                    // live only in memory.
                    SettingsMgr.Instance.Save();
                    Engine.Instance.ActiveState = Parent;
                    break;
                default:
                    // Every choice name added in the constructor has a case here, and a new choice
                    // without a case makes selecting it throw.
                    throw new CaseStatementMissingException();
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Escape does the same as the Back choice, after the base menu has processed this
            // frame's input.
            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Escape))
            {
                SettingsMgr.Instance.Save();
                Engine.Instance.ActiveState = Parent;
            }
        }

        public override void Draw()
        {
            // The background is drawn first so the base menu's choices appear over it.
            Engine.Instance.SpriteBatch.Draw(BG, Engine.Instance.NativeArea, Color.White);
            base.Draw();
        }
    }
}

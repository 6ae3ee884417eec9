/*
 * Menu listing the custom glyph presets as buttons. Each PresetButton draws its caption plus a
 * small katakana and/or hiragana sample glyph to show which alphabets its preset uses. PresetsMenu
 * lays the buttons out in columns. A click loads the preset through GlyphMgr, plays a click sound
 * and saves its name as the player's last used preset. Escape returns to the main menu.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALib;
using XNALib.Controls;

namespace JKTG.Menu
{
    class PresetButton : Button
    {
        /// <summary>
        /// Size of the sample glyphs drawn to the right of the caption.
        /// </summary>
        static XNALib.Size GlyphDrawSize = new XNALib.Size(30, 30);

        public bool ContainsKatakana;
        public bool ContainsHiragana;

        public PresetButton(Vector2 location, string texture, string hoverTex, string downTex) : base(location, texture, hoverTex, downTex) { }

        public override void Draw()
        {
            base.Draw();

            // The glyph for romaji "a" serves as the sample; katakana is drawn 220 px and hiragana
            // 260 px from the button's left edge.
            if(ContainsKatakana)
                GlyphMgr.Instance.Katakana["a"].Draw(this.Location + new Vector2(220, 15), GlyphDrawSize);
            if(ContainsHiragana)
                GlyphMgr.Instance.Hiragana["a"].Draw(this.Location + new Vector2(260, 15), GlyphDrawSize);
        }
    }

    public class PresetsMenu: IActiveState
    {
        List<PresetButton> Buttons = new List<PresetButton>();
        SpriteFont ButtonFont = Common.str2Font("Menu/PresetButtonFont");

        static Texture2D BG = Common.str2Tex("Menu/techBG");

        public PresetsMenu()
        {
            ControlMgr.Instance.Controls.Clear();
            InputMgr.Instance.Mouse = new XNALib.Mouse2("GUI/handCursor");

            int x = 10;
            int y = 10;
            foreach (GlyphPreset preset in GlyphMgr.Instance.Presets)
            {
                // Only presets marked IsCustom get a button.
                if (!preset.IsCustom)
                    continue;

                PresetButton btn = new PresetButton(new Vector2(x, y), "Menu/presetBtnUp", "Menu/presetBtnHover", "Menu/presetBtnDown")
                {
                    Caption = new StringBuilder(preset.Name),
                    Tag = preset,
                    Font = this.ButtonFont,
                    CaptionLocation = XNALib.Controls.Button.eCaptionLoc.MiddleLeft,
                    ContainsKatakana = preset.ContainsKatakana,
                    ContainsHiragana = preset.ContainsHiragana,
                };
                btn.Click += new Button.OnClick(PresetBtn_Click);
                ControlMgr.Instance.Controls.Add(btn);
                // Buttons stack 110 px apart, and once y passes the screen height minus 100 a new
                // column starts 320 px to the right. With a height of 720, buttons sit at y 10
                // through 560, and the next y of 670 exceeds 620, so the layout wraps.
                y += 110;
                if (y > Engine.Instance.NativeArea.Height - 100)
                {
                    y = 10;
                    x += 320;
                }
            }
        }
        ~PresetsMenu()
        {
            foreach(Button button in Buttons)
            {
                button.Click -= new Button.OnClick(PresetBtn_Click);
            }
        }
        private void PresetBtn_Click(Button button)
        {
            // The preset is read back from the button's Tag, which was set when the button was
            // built.
            GlyphMgr.Instance.LoadPreset((GlyphPreset)button.Tag);
            Engine.Instance.Audio.PlaySound(AudioConstants.ButtonClick);
            // The player profile stores the preset's display name, not its file name.
            Player.Instance.LastUsedPreset = ((GlyphPreset)button.Tag).Name;
            Player.Instance.Save();
        }
        public void Update(GameTime gameTime)
        {
            ControlMgr.Instance.Update(gameTime);

            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Escape))
            {
                Engine.Instance.ActiveState = new MainMenu(false);
            }
        }

        public void Draw()
        {
            Engine.Instance.SpriteBatch.Draw(BG, Vector2.Zero, Color.White);
            ControlMgr.Instance.Draw();
            InputMgr.Instance.DrawMouse(Engine.Instance.SpriteBatch);
        }
    }
}

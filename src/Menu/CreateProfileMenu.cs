/*
 * Screen for creating a player profile. The constructor replaces all controls with a name box and
 * a gender box. Update toggles the gender on Tab, creates the profile on Enter when a name has
 * been typed, and returns to the profile menu after creating or on Escape. Draw paints the
 * background, then the inherited title, then the controls.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALib;
using XNALib.Controls;

namespace JKTG.Menu
{
    public class CreateProfileMenu: BaseTitleMenu, IActiveState
    {
        private static readonly Texture2D BG = Common.str2Tex("Menu/mainMenuBG");

        private TextBox txtPlayerName;
        private TextBox txtGender;

        public CreateProfileMenu()
            : base("Create New Profile")
        {
            // Clearing the shared control list removes the previous screen's controls, and setting
            // Mouse to null leaves no cursor on this screen.
            ControlMgr.Instance.Controls.Clear();
            InputMgr.Instance.Mouse = null;

            txtPlayerName = new TextBox(new Rectangle(400, 400, 200, 40), "Menu/Textbox01")
            {
                Caption = new StringBuilder("Name:"),
                HasFocus = true,
                MaxLength = 16,
                TextLocation = TextBox.eTextLocation.MiddleRight,
                TextFilter = TextBox.eTextFilter.KatakanaLetters,
                ForeColor = Color.Blue,
                CaptionColor = Color.Blue,
                BGColor = Color.Transparent,
            };
            txtPlayerName.AddToControls();

            txtGender = new TextBox(new Rectangle(400, 450, 104, 40), "Menu/Textbox01")
            {
                Caption = new StringBuilder("Gender ([Tab]):"),
                Text = "Male",
                TextLocation = TextBox.eTextLocation.MiddleRight,
                ForeColor = Color.Blue,
                CaptionColor = Color.Blue,
                BGColor = Color.Transparent,
            };
            txtGender.AddToControls();
        }
        public void Update(GameTime gameTime)
        {
            ControlMgr.Instance.Update(gameTime);

            //Tab to toggle between gender
            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Tab))
            {
                // Each Tab press flips the text between Male and Female.
                if (txtGender.Text == "Male")
                    txtGender.Text = "Female";
                else
                    txtGender.Text = "Male";
            }

            //Enter to create a player profile
            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Enter) &&
                !string.IsNullOrEmpty(txtPlayerName.Text))
            {
                // The profile stores gender as one char: 'F' only for the exact text "Female", and
                // 'M' for any other text.
                char gender = 'M';
                if (txtGender.Text == "Female") gender = 'F';
                ProfileMgr.Instance.CreateNewPlayer(txtPlayerName.Text, gender);
                // Escape below leads to the same screen without creating a profile.
                Engine.Instance.ActiveState = new ProfileMenu();
            }

            //Escape
            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Escape))
            {
                Engine.Instance.ActiveState = new ProfileMenu();
            }
        }
        public override void Draw()
        {
            Engine.Instance.SpriteBatch.Draw(BG, Engine.Instance.NativeArea, Color.White);
            base.Draw();
            ControlMgr.Instance.Draw();
        }
    }
}

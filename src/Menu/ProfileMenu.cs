/*
 * Profile picker listing a create-new-profile entry followed by one entry per player known to
 * ProfileMgr, each carrying its Player in Tag. The create entry opens CreateProfileMenu. Choosing
 * a player makes it the active profile and opens the main menu, while Escape opens the main menu
 * without changing the active player.
 */
using System;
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
    public class ProfileMenu : XNALib.ScrollMenu
    {
        private static readonly SpriteFont TitleFont = XNALib.Common.str2Font("Menu/MenuTitle");
        private static readonly string TITLE = "Select Profile";
        Vector2 TitleLocation;


        public ProfileMenu()
            : base(Engine.Instance.SpriteBatch, "Memory/CardRomaji",
                Engine.Instance.NativeArea.Width, Engine.Instance.NativeArea.Height, 150, 150)
        {
            // The background goes through the base menu's Texture, unlike OptionsMenu, which draws
            // its own.
            Texture = Common.str2Tex("Menu/mainMenuBG");

            TitleLocation = Common.CenterStringX(
                    TitleFont, TITLE, Engine.Instance.NativeArea.Width, 25);

            CreateChoices();
            SelectChoice += new OnSelectChoice(ProfileMenu_SelectChoice);
        }

        private void CreateChoices()
        {
            // Cleared first so the list can be rebuilt without repeating entries.
            Choices.Clear();
            AddChoice("createNew", "<Create new profile>");
            foreach (Player player in ProfileMgr.Instance.AllPlayers)
            {
                // Every player entry shares the name "Profile", so the handler tells them apart by
                // the Player stored in Tag, not by name.
                AddChoice("Profile", player.Name.ToString());
                Choices.Last().Tag = player;
            }
            // Index 1 preselects the first existing profile rather than the create entry, when one
            // exists.
            if (Choices.Count > 1)
                SelectedIdx = 1;
        }

        ~ProfileMenu()
        {
            SelectChoice -= ProfileMenu_SelectChoice;
        }

        void ProfileMenu_SelectChoice(ScrollChoice choice)
        {
            // If we don't have a profile and the user chooses create profile,
            // go to that page
            if (choice.Name == "createNew")
            {
                // Only the create entry has this name; every other entry is a player.
                Engine.Instance.ActiveState = new CreateProfileMenu();
            }
            else // choice.Name == "Profile"
            {
                // SetActivePlayer also saves the settings, recording this profile's file name.
                ProfileMgr.Instance.SetActivePlayer((Player)(choice.Tag));
                Engine.Instance.ActiveState = new MainMenu(false);
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (InputMgr.Instance.Keyboard.IsPressed(Keys.Escape))
            {
                Engine.Instance.ActiveState = new MainMenu(false);
            }
        }

        public override void Draw()
        {
            base.Draw();
            // Drawn after base.Draw so the title sits over the background and the choices.
            Engine.Instance.SpriteBatch.DrawString(TitleFont, TITLE, TitleLocation, Color.White);
        }
    }
}

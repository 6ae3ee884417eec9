/*
 * Builds the credits screen on top of CreditsMenu2. The constructor hands the base a new MainMenu
 * (built with false), the engine's sprite batch, the native area and two font asset names. It then
 * adds section titles and credit lines in reading order and calls SetLocations once, after every
 * line has been added. OnExit makes Parent the engine's active state, and Draw paints the
 * background before the base draws the credit lines.
 */
namespace JKTG.Menu
{
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework;
    using XNALib;
    using XNALib.GZipTools;
    using JKTG.Menu.Library;

    /// <summary>
    /// A menu class that show the credits
    /// </summary>
    public class Credits : CreditsMenu2
    {
        /// <summary>
        /// The background
        /// </summary>
        static readonly Texture2D BG = Common.str2Tex("Menu/mainMenuBG");

        /// <summary>
        /// Constructor. Sets the locations for all credit lines.
        /// </summary>
        public Credits() : base(new MainMenu(false), Engine.Instance.SpriteBatch, Engine.Instance.NativeArea, null, "Menu/CreditFont", "Menu/CreditTitleFont")
        {
            // Lines are shown in the order they are added, so moving a call here moves that line
            // on screen.
            base.AddCreditTitle("Japanese Kana - The Games");
            base.AddCredit("Resources used in this game have different licenses");
            base.AddCredit("Credits are listed in random order");

            // An empty title works as a blank spacer between sections.
            base.AddCreditTitle("");
            base.AddCreditTitle("Programmer & Designer");
            base.AddCredit("Galradex");

            base.AddCreditTitle("");
            base.AddCreditTitle("Graphics");
            base.AddCredit("Open Game Art");
            base.AddCredit("ArtistAlpha");
            base.AddCredit("Wikipedia");
            base.AddCredit("ArtistBravo");
            base.AddCredit("Artist Charlie");
            base.AddCredit("ArtistDelta");
            base.AddCredit("Galradex");
            base.AddCredit("ArtistEcho");
            base.AddCredit("Open Clip Art Library");
            base.AddCredit("ArtistFoxtrot");
            base.AddCredit("Artist \"Golf\" Hotel ");
            base.AddCredit("ArtistIndia");

            // Two empty titles in a row make a wider gap than the single spacer used before the
            // earlier sections.
            base.AddCreditTitle("");
            base.AddCreditTitle("");
            base.AddCreditTitle("Audio FX");
            base.AddCredit("SoundJuliet");
            base.AddCredit("SoundKilo");
            base.AddCredit("SoundLima");
            base.AddCredit("SoundMike");
            base.AddCredit("SoundNovember");
            base.AddCredit("SoundOscar");
            base.AddCredit("SoundPapa");
            base.AddCredit("SoundQuebec");
            base.AddCredit("SoundRomeo");
            
            base.AddCreditTitle("");
            base.AddCreditTitle("");
            base.AddCreditTitle("Audio Music");
            base.AddCredit("Composer Sierra");
            base.AddCredit("ComposerTango");

            base.AddCredit("ComposerUniform");
            
            base.AddCreditTitle("");
            base.AddCreditTitle("");
            base.AddCreditTitle("Fonts");
            base.AddCredit("Font Designer Victor");
            base.AddCredit("1001 Free Fonts");
            base.AddCredit("Microsoft");

            base.AddCreditTitle("");
            base.AddCreditTitle("Special Thanks & Misc");
            base.AddCredit("AudaCity");
            base.AddCredit("Microsoft");
            base.AddCredit("The Gimp");
            base.AddCredit("Iron Star Media LTD. (Fancy Bitmap Generator)");
            base.AddCredit("See the \"Licenses\" folder for even more credits");
            // Trailing empty titles leave blank space after the last entry.
            base.AddCreditTitle("");
            base.AddCreditTitle("");

            //Set locations, not very pretty but needed to convert the lines
            base.SetLocations();
        }

        /// <summary>
        /// Go back to the main menu
        /// </summary>
        public override void OnExit()
        {
            // Leaving the credits hands control to Parent by making it the engine's active state.
            Engine.Instance.ActiveState = Parent;
        }

        /// <summary>
        /// Draw the background & the scrolling credits
        /// </summary>
        public override void Draw()
        {
            // The background is stretched over the whole native area and drawn first, so the
            // credit lines drawn by base.Draw appear on top of it.
            Engine.Instance.SpriteBatch.Draw(BG, Engine.Instance.NativeArea, Color.White);

            base.Draw();
        }

    }
}

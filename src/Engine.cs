namespace JKTG
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using XNALib;
    using XNALib.GZipTools;

    /// <summary>
    /// Main engine class. Handles initialization, updates, drawing and constants
    /// </summary>
    public class Engine : IEngine
    {
        /// <summary>
        /// Available in all classes. One only.
        /// </summary>
        public static Engine Instance;

        /// <summary>
        /// Value of the ActiveState property
        /// </summary>
        private IActiveState m_ActiveState;

        /// <summary>
        /// Should we currently draw debug stuff?
        /// </summary>
        public bool DrawDebug;

        /// <summary>
        /// The current active state. This can a menu, a level or soon a splash screen.
        /// </summary>
        public IActiveState ActiveState
        {
            get { return m_ActiveState; }
            set { m_ActiveState = value; }
        }

        public static Version GameVersion;

        /// <summary>
        /// The main game instance
        /// </summary>
        private Game m_Game;
        /// <summary>
        /// The main graphics device manager
        /// </summary>
        private GraphicsDeviceManager m_Graphics;
        /// <summary>
        /// The main spritebatch
        /// </summary>
        private SpriteBatch m_SpriteBatch;

        /// <summary>
        /// Gets and sets the main game instance. Actually it is the variable m_Game
        /// </summary>
        public Game Game
        {
            get { return m_Game; }
            set { m_Game = value; }
        }

        /// <summary>
        /// Gets and sets the main graphics device it is the variable m_Graphics
        /// </summary>
        public GraphicsDeviceManager Graphics
        {
            get { return m_Graphics; }
            set { m_Graphics = value; }
        }

        /// <summary>
        /// The written value of the base directory. With a "/" at the end to easily add stuff
        /// </summary>
        private string m_BaseDirectory = string.Format("{0}/",Path.GetDirectoryName(AppContext.BaseDirectory));
        /// <summary>
        /// Gets and sets the base directory it is the variable m_BaseDirectory
        /// </summary>
        public string BaseDirectory
        {
            get { return m_BaseDirectory; }
            private set { m_BaseDirectory = value; }
        }

        /// <summary>
        /// The native (full)screen width and height the game was originally made for and the GUI is set to
        /// </summary>
        public readonly Size NativeResolution = new Size(1280, 800);

        /// <summary>
        /// The game is originally created for a certain resolution and scales down when it needs to.
        /// This gets the center screen coordinates in pixels
        /// </summary>
        public Vector2 CenterScreenCoord
        {
            // This uses the back buffer size, not the native size, and integer division. For
            // example, 1280x800 gives (640, 400).
            get { return new Vector2(Instance.Width / 2 ,Instance.Height/2); }
        }

        /// <summary>
        /// Gets the height of the screen resolution.
        /// </summary>
        public int Height
        {
            get { return Graphics.PreferredBackBufferHeight; }
        }

        /// <summary>
        /// Gets the safe drawing area for the device. Actually it are the variables
        /// DefaultResolution and Graphics
        /// </summary>
        public Rectangle SafeArea
        {
            get { return Graphics.GraphicsDevice.Viewport.TitleSafeArea; }
        }

        /// <summary>
        /// Gets the game's screen size as a struct based on the width and height of
        /// the native game resolution
        /// </summary>
        public Size ScreenSize
        {
            get { return new Size(Width, Height); }
        }

        /// <summary>
        /// Gets the spritebatch. SpriteBatch is actually a 2D thing :P. It is the variable m_SpriteBatch
        /// </summary>
        public SpriteBatch SpriteBatch
        {
            get { return m_SpriteBatch; }
            set { m_SpriteBatch = value; }
        }      

        /// <summary>
        /// Gets the width of the screen resolution.
        /// </summary>
        public int Width
        {
            get { return Graphics.PreferredBackBufferWidth; }
        }


        /// <summary>
        /// Gets the full screen area the game is scaled to. Useful when you need to make a fullscreen
        /// background.
        /// </summary>
        public Rectangle ScreenArea
        {
            // ScreenArea follows the real back buffer, while NativeArea always stays 1280x800.
            get { return new Rectangle(0, 0, Width, Height); }
        }

        /// <summary>
        /// Gets the original game area the game is native at, without being scaled.
        /// Useful for drawing graphics to fit all screen resolutions.
        /// </summary>
        public Rectangle NativeArea
        {
            get { return new Rectangle(0, 0, NativeResolution.Width, NativeResolution.Height); }
        }

        /// <summary>
        /// Handles all sound FX
        /// </summary>
        public AudioMgrPooled Audio = new AudioMgrPooled();
    }
}

namespace JKTG.Games.Runner
{
    using Microsoft.Xna.Framework;
    using XNALib;
    using XNALib.GZipTools;

    /// <summary>
    /// Spawns a gold coin when a vehicle gets the head
    /// </summary>
    public class Coin : IXNADispose
    {
        /// <summary>
        /// Value of public IsDisposed property
        /// </summary>
        private bool m_IsDisposed;
        /// <summary>
        /// If true this object will be flagged for disposal as soon as possible
        /// Note that this doesn't mean it is really disposed. Only when it is
        /// no longer used and the garbage collector runs the memory is free.
        /// </summary>
        public bool IsDisposed
        {
            get { return m_IsDisposed; }
            set { m_IsDisposed = value; }
        }

        /// <summary>
        /// The golden Japanese coin
        /// </summary>
        SimpleASprite Sprite = new SimpleASprite(Common.InvalidVector2, "Runner/goldCoin32x18_8", 32, 18, 8, 1, 36);
        /// <summary>
        /// Coin's Time-To-Live counter
        /// </summary>
        SimpleTimer TTL = new SimpleTimer(700);
        /// <summary>
        /// Hide the constructor.
        /// </summary>
        private Coin()
        {
        }

        /// <summary>
        /// Returns the class instance. Perfect for use with disposables when you don't want to
        /// delay instantiating. At that moment the class will get created.
        /// </summary>
        /// <returns>Returns a class instance</returns>
        public static Coin Create()
        {
            // The constructor is private, so pools must create coins through Create and then call
            // Initialize.
            return new Coin();
        }

        /// <summary>
        /// When retrieved from the coin pool this method is called to start up everything
        /// </summary>
        /// <param name="location">Where the coin should be drawn at</param>
        public void Initialize(Vector2 location)
        {
            Sprite.Location = location;
            // Clearing the flag lets a coin that was flagged earlier be reused from the pool.
            IsDisposed = false;
            Sprite.Reset();
            TTL.Reset();
        }

        /// <summary>
        /// Update jump sprite's location, animation frames and TTL
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            // The coin rises 1.3 pixels per update until its 700 ms lifetime runs out.
            Sprite.Location.Y -= 1.3f;
            Sprite.Update(gameTime);
            TTL.Update(gameTime);

            if (TTL.IsDone)
            {
                // This only flags the coin. The owner must remove it or return it to the pool.
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Draw the gold coin
        /// </summary>
        public void Draw()
        {
            Sprite.Draw(Engine.Instance.SpriteBatch, Color.White);
        }

        /// <summary>
        /// Frame size of the sprite
        /// </summary>
        public static readonly Size FrameSize = new Size(32, 18);
    }
}

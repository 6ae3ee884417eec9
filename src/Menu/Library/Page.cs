namespace JKTG.Menu.Library
{
    using Microsoft.Xna.Framework;
    using XNALib;

    /// <summary>
    /// Has basic stuff for a page.
    /// </summary>
    public class Page : IPage
    {
        /// <summary>
        /// The page nr where it should return to
        /// </summary>
        public int PageNr;

        /// <summary>
        /// Class constructor
        /// </summary>
        public Page()
        {
        }
        
        /// <summary>
        /// Don't really need for the page overview
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Don't really need for the page overview
        /// </summary>
        public void Draw()
        {
        }
    }
}

namespace JKTG
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // Disposing the game releases its graphics device and content when Run returns.
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}

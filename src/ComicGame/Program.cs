namespace ComicGame
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (ComicGame game = new ComicGame())
            {
                game.Run();
            }
        }
    }
#endif
}

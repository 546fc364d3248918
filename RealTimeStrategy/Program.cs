using System;

namespace RealTimeStrategy
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            bool fullscreen = false;
            if (args.GetLength(0) > 0)
            {
                fullscreen = args[0].ToLower()=="fullscreen";
            }
            using (MyGame game = new MyGame(!fullscreen))
            {
                game.Run();
            }
        }
    }
#endif
}

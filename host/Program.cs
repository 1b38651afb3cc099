using System;

namespace Host
{
    /// <summary>
    /// The start: builds the scene the game expects, then turns each typed line into input for
    /// the frame loop until "quit" or the end of the input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var game = new Game();
            game.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!game.Execute(line))
                {
                    break;
                }
            }
            return 0;
        }
    }
}

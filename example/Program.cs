using System;

namespace Example
{
    /// <summary>
    /// Starts the game and reads typed commands, one a line, until quit or the end of input.
    /// Settings: --time-url (default the time server on this machine), --prefs (the saved-data file),
    /// --seed (random seed).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var settings = new Settings();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--time-url": settings.timeUrl = args[i + 1]; break;
                    case "--prefs": settings.prefsPath = args[i + 1]; break;
                    case "--seed": settings.seed = int.Parse(args[i + 1]); break;
                    default: Console.Error.WriteLine("unknown setting " + args[i]); return 2;
                }
            }
            var host = new Host(settings);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!host.Run(line)) break;
                }
                catch (Exception e) when (e is FormatException || e is ArgumentNullException)
                {
                    Console.WriteLine("bad command: " + line);
                }
            }
            host.Quit();
            return 0;
        }
    }
}

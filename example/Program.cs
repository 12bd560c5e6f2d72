// Starts the game at the menu (or the scene named with --scene) and runs the commands read from
// standard input or from the file given as the argument; README lists the commands.
using System;
using System.IO;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = "Menu3d";
            TextReader commands = Console.In;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--scene" && i + 1 < args.Length)
                    scene = args[++i];
                else
                    commands = File.OpenText(args[i]);
            }
            Session session = new Session(Console.Out);
            session.Run("load " + scene);
            string line;
            while ((line = commands.ReadLine()) != null && session.Run(line))
            {
            }
            return 0;
        }
    }
}

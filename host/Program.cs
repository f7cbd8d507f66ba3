// dotnet run --project host [-- --data DIR]: plays the game, reading one command a line.
using System;
using System.IO;

namespace GameHost
{
    static class Program
    {
        static void Main(string[] args)
        {
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ball-scoop");
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--data") data = args[i + 1];
            Host.Start(data);
            Console.Write(Host.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.Write(Host.Do(line));
            }
        }
    }
}

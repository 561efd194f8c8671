// Stand-in for the Android device: starts the activity marked MainLauncher, prints the screen,
// then takes one command a line from standard input (tap TEXT [in ROW], type TEXT, back).
using System;
using System.IO;

namespace Launcher
{
    static class Program
    {
        static void Main()
        {
            // Android gives the app a files folder of its own, the Personal folder.
            if (Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR") == null)
            {
                var files = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "com.welvetra.cylevan");
                Directory.CreateDirectory(files);
                Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", files);
            }
            var screen = Screen.Start();
            Console.WriteLine(screen.Render());
            string command;
            while ((command = Console.ReadLine()) != null)
            {
                if (command.Trim().Length == 0)
                    continue;
                Console.WriteLine("> " + command);
                try
                {
                    Console.WriteLine(screen.Do(command.Trim()));
                }
                catch (ArgumentException e)
                {
                    // A mistyped command or a tap on nothing is shown, and the next command is taken.
                    Console.WriteLine("(" + e.Message + ")\n" + screen.Render());
                }
            }
        }
    }
}

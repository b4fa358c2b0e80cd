using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// The host's part that Unity plays: registers the game's scenes, loads the splash scene (or the scene
    /// named by the first argument) and runs the frame loop, taking the player's commands from stdin and
    /// printing the screen after each.
    /// </summary>
    public static class Program
    {
        private const string Help =
            "commands: click|hover|leave <object>, enter|exit|down <level object> (mouse), type <field> <text>,\n" +
            "          slide <slider or scrollbar> <0..1>, gui <label>, trigger|untrigger <object> <other object>,\n" +
            "          wait <seconds>, show, quit";

        public static void Main(string[] args)
        {
            // Profiles (application data) and saved documents go to a folder of this program's own.
            string home = Environment.GetEnvironmentVariable("ZENRITIX_HOME") ?? Path.Combine(Path.GetTempPath(), "zenritix-example");
            UseHome(home);
            Host.DebugBuild = true;
            Scenes.RegisterAll();
            SceneManager.LoadScene(args.Length > 0 ? args[0] : Scenes.Splash);
            Host.Frame();
            Console.WriteLine(Help);
            Console.WriteLine(Host.PrintScreen());

            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                try
                {
                    if (!Run(line.Trim().Split(' ', 3)))
                    {
                        break;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.Message);
                }
                Console.WriteLine(Host.PrintScreen());
            }
            Host.Quit();
        }

        /// <summary>
        /// Points the user's application-data and documents folders at home, through the environment.
        /// </summary>
        public static void UseHome(string home)
        {
            // GetFolderPath gives an empty path for a folder that does not exist.
            Directory.CreateDirectory(Path.Combine(home, ".config"));
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, ".config"));
        }

        private static bool Run(string[] words)
        {
            string what = words.Length > 1 ? words[1] : null;
            switch (words[0])
            {
                case "click": Host.Click(Host.Find(what)); break;
                case "hover": Host.Hover(Host.Find(what)); break;
                case "leave": Host.Leave(Host.Find(what)); break;
                case "enter": Host.MouseEnter(Host.Find(what)); break;
                case "exit": Host.MouseExit(Host.Find(what)); break;
                case "down": Host.MouseDown(Host.Find(what)); break;
                case "type": Host.Type(Host.Find(what), words.Length > 2 ? words[2] : string.Empty); break;
                case "slide": Host.Slide(Host.Find(what), float.Parse(words[2], CultureInfo.InvariantCulture)); break;
                case "gui": Host.PressGuiButton(string.Join(" ", words, 1, words.Length - 1)); break;
                case "trigger": Host.TriggerEnter(Host.Find(what), Host.Find(words[2]).GetComponent<Collider>()); break;
                case "untrigger": Host.TriggerExit(Host.Find(what), Host.Find(words[2]).GetComponent<Collider>()); break;
                case "wait": Host.Wait(float.Parse(what, CultureInfo.InvariantCulture)); return true;
                case "show": return true;
                case "quit": return false;
                default: Console.WriteLine(Help); return true;
            }
            // Input lands in this frame; the next one shows its effect.
            Host.Frame();
            return true;
        }
    }
}

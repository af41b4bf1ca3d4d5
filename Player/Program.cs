// The start: runs the game's scenes on the engine stand-in and reads a player's commands, one a line.
using System;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string prefsPath = args.Length > 0 ? args[0] : "player.prefs";
            PlayerPrefs.Load(prefsPath);
            Game.Start();
            Console.WriteLine("ready (commands: tree click tap drag key type show hide wait prefs pause resume quit)");
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                Console.Write(Commands.Run(line));
            Commands.Quit();
            PlayerPrefs.Save(prefsPath);
        }
    }
}

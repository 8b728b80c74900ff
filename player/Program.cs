using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game at MapPage (or --scene NAME) and plays the commands of SCRIPT or standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "MapPage", prefs = null, script = null;
        int seed = -1;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--scene": scene = args[++i]; break;
                case "--prefs": prefs = args[++i]; break;
                case "--seed": seed = int.Parse(args[++i]); break;
                default: script = args[i]; break;
            }
        }
        Runner.Boot(scene, prefs, seed, true);
        TextReader input = script == null ? Console.In : new StreamReader(script);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            Runner.Exec(line);
        }
        return Engine.ErrorCount > 0 ? 1 : 0;
    }
}

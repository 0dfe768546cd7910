using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs the frame loop in real time and turns the lines read from
/// standard input into touches and keys (see Commands and the README).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Boot.Scene();
        Thread reader = new Thread(ReadInput);
        reader.IsBackground = true;
        reader.Start();
        EngineLoop.Run();
    }

    static void ReadInput()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string command = line.Trim();
            if (command.StartsWith("wait"))
            {
                Thread.Sleep((int)(float.Parse(command.Substring(4), CultureInfo.InvariantCulture) * 1000));
                continue;
            }
            EngineLoop.Post(() =>
            {
                try
                {
                    Console.Write(Commands.Run(command));
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            });
        }
        EngineLoop.Post(Application.Quit);
    }
}

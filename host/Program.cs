/*
 * Builds the scene, runs one frame of 1/60 s, then hands each line of standard input to
 * Commands.Run until input ends.
 */
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

static class Program
{
    static void Main()
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        Scene.Build();
        Engine.Frame(1f / 60);
        string line;
        while ((line = Console.ReadLine()) != null) Commands.Run(line);
    }
}

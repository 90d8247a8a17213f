// Starts the game: loads the main menu, then steps about 60 frames a second while typed lines are read on the side.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

var quit = false;
Application.quitting += () => quit = true;
var lines = new ConcurrentQueue<string>();
new Thread(() =>
{
    string typed;
    do
    {
        typed = Console.ReadLine();
        // At the end of input ReadLine returns null, and that null is queued too, so the main loop
        // learns that input has ended and this thread stops.
        lines.Enqueue(typed);
    } while (typed != null);
}) { IsBackground = true }.Start();

Console.WriteLine("Words: start, settings, mute, quit | volume N, back | rock, paper, scissors, pause, resume, restart, menu");
Scenes.Boot(Path.Combine(AppContext.BaseDirectory, "prefs.txt"));
var clock = Stopwatch.StartNew();
string shown = null;
void Show()
{
    var screen = Scenes.Screen();
    if (screen != shown)
    {
        Console.WriteLine(shown = screen);
    }
}
while (!quit)
{
    // Passes the real time since the clock's last restart, so coroutine waits follow the wall
    // clock even when sleep or typed lines make a frame longer.
    Engine.Frame((float)clock.Elapsed.TotalSeconds);
    clock.Restart();
    Show();
    while (!quit && lines.TryDequeue(out var line))
    {
        if (line == null)
        {
            // The null queued at the end of input ends the program.
            return;
        }
        Scenes.Click(line);
        Show();
    }
    Thread.Sleep(16);
}

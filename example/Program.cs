using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

// The start: loads the scene and runs its frames in real time (the cannon's cooldown is a Stopwatch).
// dotnet run --project example -- SECONDS [MOUSE_X ...]: the mouse's x in pixels moves to the next value each second.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
float seconds = float.Parse(args.FirstOrDefault() ?? "25");
float[] mouse = args.Skip(1).Select(float.Parse).DefaultIfEmpty(960).ToArray();

Scene.Load();
Stopwatch clock = Stopwatch.StartNew();
float last = 0, nextLine = 1;
bool over = false;
while (!over)
{
    // Frames of a few milliseconds, as an uncapped Unity player runs them: the cannon speeds up by the frame.
    Thread.Sleep(3);
    float now = (float)clock.Elapsed.TotalSeconds;
    int second = (int)now;
    float from = mouse[second % mouse.Length], to = mouse[(second + 1) % mouse.Length];
    Input.mousePosition = new Vector3(from + (to - from) * (now - second), 540);
    Engine.Frame(now - last);
    last = now;

    over = PlayerController.playercontroller.PlayerHealth < 1 || now >= seconds;
    if (now >= nextLine || over)
    {
        nextLine += 1;
        Main main = Main.main;
        CollectableSpawnerScript power = CollectableSpawnerScript.collectablespawnerscript;
        Color light = GameObject.Find("BackgroundLight").GetComponent<Light>().color;
        string Pins(string tag) => GameObject.FindGameObjectsWithTag(tag).Count(p => p.name == "Pin(Clone)").ToString();
        string Volume(string song) => GameObject.Find(song).GetComponent<AudioSource>().volume.ToString("0.00");
        string powerUp = power.isGroundValueActive ? "GroundValue" : power.isZeroGravityActive ? "ZeroGravity" : power.isPacManActive ? "PacMan" : "none";
        Console.WriteLine(
            $"alive {PlayerController.playercontroller.TimeAlive,5:0.0}s  points {main.Points,4}  health {PlayerController.playercontroller.PlayerHealth}  " +
            $"caught default/green/blue/red {main.DefaultMarblesCollected}/{main.GreenMarblesCollected}/{main.BlueMarblesCollected}/{main.RedMarblesCollected}  " +
            $"cannon x {CannonScript.cannonscript.CannonX,6:0.00}  player x {PlayerController.playercontroller.PlayerPosition.x,6:0.00}  " +
            $"pins default/red/homing {Pins("DefaultPin")}/{Pins("RedPin")}/{Pins("HomingRedPin")}  power-up {powerUp}  " +
            $"light ({light.r:0.#},{light.g:0.#},{light.b:0.#})  songs easy/medium/hard {Volume("EasySong")}/{Volume("MediumSong")}/{Volume("HardSong")}");
    }
}
if (PlayerController.playercontroller.PlayerHealth < 1)
{
    Console.WriteLine("Game over: health fell below 1.");
}

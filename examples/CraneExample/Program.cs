/*
 * Runs the crane scene as a text console. Hook events are printed as they fire. Each input line is
 * split into a command, an optional value and an optional frame count. The command either acts at
 * once on the engine, hook controller or vehicle, or sets one control axis; the scene then
 * advances that many frames and prints its read-outs.
 */
using System;
using System.Globalization;

const string Commands = "commands: engine on|off, throttle V, rabbit on|off, lift V [N], extend V [N], rotate V [N], brake V, hook V [N], grab, spawn, status, quit";
// Makes float.TryParse read "0.5" the same way whatever the machine's locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
CraneScene scene = new CraneScene();
CraneVehicle vehicle = scene.Vehicle;
vehicle.HookController.OnCargoHooked += cargo => Console.WriteLine($"cargo {cargo.ID} hooked, height {cargo.Height:F2} m");
vehicle.HookController.OnCargoReleaseAttempt += inZone => Console.WriteLine($"release attempt: cargo wholly in the download zone {inZone}");
vehicle.HookController.OnCargoRelease += () => Console.WriteLine("cargo released");
Console.WriteLine(Commands);
Console.WriteLine(scene.ReadOuts);

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    string command = words.Length > 0 ? words[0] : "";
    string argument = words.Length > 1 ? words[1] : "";
    bool hasValue = float.TryParse(argument, out float value);
    // A third word sets how many frames run, or 1 when it is missing or not an integer; "lift 1
    // 50" holds lift at 1 for 50 frames.
    int frames = words.Length > 2 && int.TryParse(words[2], out int count) ? count : 1;
    // Reset on every line, so each axis except the named one gets zero.
    float lift = 0, extend = 0, rotate = 0, hook = 0;
    switch (command)
    {
        case "quit":
            return;
        case "engine" when argument == "on" || argument == "off":
            if (argument == "on") vehicle.Engine.StartEngine(); else vehicle.Engine.StopEngine();
            break;
        case "throttle" when hasValue:
            vehicle.Engine.Throttle = value;
            break;
        case "rabbit" when argument == "on" || argument == "off":
            vehicle.Engine.RabbitMode = argument == "on";
            break;
        case "lift" when hasValue:
            lift = value;
            break;
        case "extend" when hasValue:
            extend = value;
            break;
        case "rotate" when hasValue:
            rotate = value;
            break;
        case "hook" when hasValue:
            hook = value;
            break;
        case "brake" when hasValue:
            vehicle.CraneControl.UpdateBrake(value);
            break;
        case "grab":
            vehicle.HookController.HookControl();
            break;
        case "spawn":
            vehicle.Spawn();
            break;
        case "status":
            break;
        // Unknown commands land here, and so do known ones whose when-clause fails, such as "lift"
        // with no number. Both skip the frames.
        default:
            Console.WriteLine(Commands);
            continue;
    }
    scene.Frames(frames, lift, extend, rotate, hook);
    Console.WriteLine(scene.ReadOuts);
}

// The example host: `dotnet run --project example -- SCENE [data folder]`, then one step a line on standard input:
// a KeyCode name (pressed for one frame) or `wait N` (N seconds). The screen is printed after each step.
using System;
using System.IO;
using UnityEngine;

string scene = args.Length > 0 ? args[0] : "Main";
string data = args.Length > 1 ? Path.GetFullPath(args[1]) : Path.Combine(AppContext.BaseDirectory, "data");

Host.Boot(scene, data);
Host.Run(Host.KeyStep, realTime: true);
Console.WriteLine(UnityEngine.Screen.Print());

string line;
while (!Application.quitting && (line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (line.Length == 0) continue;
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds))
        Host.Run(seconds, realTime: true);
    else if (Enum.TryParse(words[0], out KeyCode key))
        Host.Press(key, realTime: true);
    else
    {
        Console.WriteLine($"? {line}: a KeyCode name or wait N");
        continue;
    }
    Console.WriteLine($"> {line}");
    Console.WriteLine(UnityEngine.Screen.Print());
}

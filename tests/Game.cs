using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A run of the example host on a copy of its data folder, with keys pressed and frames stepped faster than real time.</summary>
public sealed class Game : IDisposable
{
    public readonly string data = Directory.CreateTempSubdirectory("game").FullName;
    readonly StringWriter log = new StringWriter();

    public Game(string scene = "Main", Action<string> prepare = null, bool skipTutorial = true)
    {
        foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"), "*", SearchOption.AllDirectories))
        {
            var target = Path.Combine(data, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "data"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        prepare?.Invoke(data);
        Console.SetOut(log);
        Boot(scene);
        if (skipTutorial && scene == "Main")
        {
            Run(1.5f);
            Press(KeyCode.Return, 9);
        }
    }

    /// <summary>Saves as an earlier run would have left them.</summary>
    public static void Seed(string data, string key, object value) =>
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), JsonConvert.SerializeObject(new Dictionary<string, string> { [key] = CryptManager.Encrypt(JsonUtility.ToJson(value)) }));

    public void Run(float seconds) => Host.Run(seconds);
    public void Press(KeyCode key, int times = 1) { for (int i = 0; i < times; i++) Host.Press(key); }
    public string Screen => UnityEngine.Screen.Print();
    public string Log => log.ToString();
    public string Line(string name) => Screen.Split('\n').First(l => l.TrimStart().StartsWith(name + ":"));

    /// <summary>A new start of the program on the same data and saves.</summary>
    public void Boot(string scene = "Main")
    {
        User.Instance.selectedBundle = null;
        ArchiveBase.isShowArchivement = ArchiveBase.isShowShop = false;
        Host.Boot(scene, data);
        Run(0.1f);
    }

    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Engine.Reset();
        Directory.Delete(data, true);
    }
}

// The host's part of a start: where the data and the saves are, the game's own start, the first scene, and the frames.
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>How long the frames run on after a key, before the screen is printed.</summary>
    public const float KeyStep = 0.3f;

    public static void Boot(string scene, string dataFolder)
    {
        Engine.Reset();
        Application.dataPath = dataFolder;
        PlayerPrefs.path = Path.Combine(dataFolder, "PlayerPrefs.json");
        Scenes.Register();
        if (scene == "Main")
            BundlePackage.Load(Scenes.CreateResources());
        SceneManager.LoadScene(scene);
    }

    /// <summary>Runs frames for some seconds of the simulated clock; at the pace of the real one if asked.</summary>
    public static void Run(float seconds, bool realTime = false)
    {
        var clock = Stopwatch.StartNew();
        for (int frame = 1; frame <= seconds / Time.deltaTime + 0.5f && !Application.quitting; frame++)
        {
            Engine.Frame();
            int ahead = (int)(frame * Time.deltaTime * 1000 - clock.ElapsedMilliseconds);
            if (realTime && ahead > 0) Thread.Sleep(ahead);
        }
    }

    public static void Press(KeyCode key, bool realTime = false)
    {
        Input.Press(key);
        Run(KeyStep, realTime);
    }
}

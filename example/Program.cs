using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Starts the game as the phone would: builds the main scene and runs its frames for some seconds
/// of game time, printing the log. Arguments (any order): a data folder (default: GAME_DATA, else
/// ./GameData) and the seconds to run (default 5).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string dataFolder = Environment.GetEnvironmentVariable("GAME_DATA");
        if (string.IsNullOrEmpty(dataFolder))
        {
            dataFolder = "GameData";
        }
        float seconds = 5f;
        foreach (string arg in args)
        {
            float value;
            if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                seconds = value;
            }
            else
            {
                dataFolder = arg;
            }
        }

        Console.WriteLine("Data folder: " + System.IO.Path.GetFullPath(dataFolder) + ", running " + seconds.ToString(CultureInfo.InvariantCulture) + " s of game time");
        Scene scene = SceneBuilder.Build(dataFolder);

        string shown = activeViews(scene);
        Console.WriteLine("[0.0 s] views: " + shown);
        int frames = (int)Math.Ceiling(seconds * 30.0 - 1e-3);
        for (int frame = 1; frame <= frames && !Engine.QuitRequested; frame++)
        {
            scene.Step();
            string now = activeViews(scene);
            if (now != shown)
            {
                shown = now;
                Console.WriteLine("[" + (frame / 30f).ToString("0.0", CultureInfo.InvariantCulture) + " s] views: " + shown);
            }
        }

        // Leaving the game: OnApplicationQuit (exit time) and PlayerPrefs written.
        Engine.SendApplicationQuit();
        Console.WriteLine("Stopped after " + Time.frameCount + " frames; gems " + scene.KawaiiDataManager.Gems
            + ", lives " + scene.KawaiiDataManager.Lifes + ", user name '" + PlayerPrefs.GetString("UserName", string.Empty) + "'");
        return 0;
    }

    private static string activeViews(Scene scene)
    {
        string result = string.Empty;
        foreach (Transform view in scene.CanvasGlobal.transform)
        {
            if (view.gameObject.activeSelf)
            {
                result += (result.Length > 0 ? ", " : string.Empty) + view.name;
            }
        }
        return result.Length > 0 ? result : "(none)";
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The built main scene: the components a test or run needs, plus the frame loop. Views are the
/// GameObjects under CanvasGlobal; their scripts are found with Get.
/// </summary>
public class Scene
{
    private readonly List<GameObject> all = new List<GameObject>();

    /// <summary>The folder of this scene's PlayerPrefs.json.</summary>
    public string DataFolder { get; internal set; }

    // Managers (scene roots, active from the start).
    public InitScript InitScript { get; internal set; }
    public LevelManager LevelManager { get; internal set; }
    public KawaiiDataManager KawaiiDataManager { get; internal set; }
    public ConnectionManager ConnectionManager { get; internal set; }
    public NetworkManager NetworkManager { get; internal set; }
    public FacebookManager FacebookManager { get; internal set; }
    public FortuneWheelController FortuneWheelController { get; internal set; }
    public SoundBase SoundBase { get; internal set; }
    public MusicBase MusicBase { get; internal set; }
    public MCTapjoyLogicScript TapjoyLogic { get; internal set; }
    public WeldavexBranchIO BranchIO { get; internal set; }
    public LevelsMap LevelsMap { get; internal set; }
    public MapCamera MapCamera { get; internal set; }

    // Canvases.
    public GameObject CanvasGlobal { get; internal set; }
    public GameObject CanvasMap { get; internal set; }
    public GameObject CanvasLevel { get; internal set; }

    // Views used at start-up (all views: View(name)).
    public GameObject LoadingView
    {
        get { return View("LoadingView"); }
    }

    public GameObject EnterNameView
    {
        get { return View("EnterNameView"); }
    }

    public GameObject MenuPlay
    {
        get { return View("MenuPlay"); }
    }

    public GameObject Textbox
    {
        get { return View("Textbox"); }
    }

    /// <summary>The first component of that type in the scene (in build order), or null.</summary>
    public T Get<T>() where T : class
    {
        foreach (GameObject go in all)
        {
            if (go != null)
            {
                T component = go.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
        }
        return null;
    }

    /// <summary>A view under CanvasGlobal, by name (e.g. "LoadingView", "EnterNameView").</summary>
    public GameObject View(string name)
    {
        Transform t = CanvasGlobal.transform.Find(name);
        return t == null ? null : t.gameObject;
    }

    /// <summary>Runs frames of 1/30 s.</summary>
    public void Step(int frames = 1)
    {
        Engine.Step(frames);
    }

    /// <summary>Runs frames for that much game time.</summary>
    public void RunSeconds(float seconds)
    {
        Engine.RunSeconds(seconds);
    }

    internal void Register(GameObject go)
    {
        all.Add(go);
    }
}

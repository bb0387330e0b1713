using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The built main scene: its objects by name and the components a test or run needs, plus the
/// frame loop. Views are the GameObjects under CanvasGlobal; their scripts are found with Get.
/// </summary>
public class Scene
{
    private readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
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
    public UnityInAppsIntegration UnityInAppsIntegration { get; internal set; }
    public EventsListener EventsListener { get; internal set; }
    public FortuneWheelController FortuneWheelController { get; internal set; }
    public SoundBase SoundBase { get; internal set; }
    public MusicBase MusicBase { get; internal set; }
    public ServerTime ServerTime { get; internal set; }
    public LifeTimeManagerScript LifeTimeManager { get; internal set; }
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

    /// <summary>The object of that name (the first one built with it), or null.</summary>
    public GameObject this[string name]
    {
        get { return Find(name); }
    }

    /// <summary>The object of that name (the first one built with it), or null.</summary>
    public GameObject Find(string name)
    {
        GameObject go;
        return objects.TryGetValue(name, out go) ? go : null;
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

    /// <summary>Every component of that type in the scene, in build order.</summary>
    public List<T> GetAll<T>() where T : class
    {
        List<T> result = new List<T>();
        foreach (GameObject go in all)
        {
            if (go != null)
            {
                T component = go.GetComponent<T>();
                if (component != null)
                {
                    result.Add(component);
                }
            }
        }
        return result;
    }

    /// <summary>The component of that type on the named object, or null.</summary>
    public T Get<T>(string name) where T : class
    {
        GameObject go = Find(name);
        return go == null ? null : go.GetComponent<T>();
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
        if (!objects.ContainsKey(go.name))
        {
            objects[go.name] = go;
        }
    }
}

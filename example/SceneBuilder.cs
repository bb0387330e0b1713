/*
 * Builds the main scene's object graph in code and returns it as a Scene, with the engine and the
 * game's static fields reset first. Build runs fixed build steps that share three static fields:
 * the Scene being filled, the list of inactive roots and the list of scripts added through add.
 * Later steps find objects made by earlier ones by name, so the step order matters. After all
 * explicit wiring, fillBlanks gives every collected script placeholders for public engine-typed
 * fields still unset. The roots are then activated in creation order, and prefabs are registered
 * with Engine under Resources paths but never activated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Live2D.Cubism.Framework;
using Live2D.Cubism.Rendering;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Builds the game's main scene by hand, as Unity would load it from the scene file: creates the
/// GameObjects, adds the game's components, sets their references and registers the prefabs that
/// Resources.Load hands out. Everything is built inside inactive roots, then the roots are switched
/// on one by one (managers first, InitScript last), like a script execution order. The views under
/// CanvasGlobal are stored inactive, so they wake up the first time they are shown.
/// </summary>
public static class SceneBuilder
{
    // Entries of placeholder arrays where the code indexes more than the default.
    private static readonly Dictionary<string, int> arraySizes = new Dictionary<string, int>()
    {
        { "RewardIcon.sprites", 12 },
        { "DailyRewardsLogic.RewardImages", 7 },
        { "FortuneWheelManager.Sectors", 10 },
        { "InitScript.RandomFriendsSprites", 7 },
        { "MapTargetIcon.targetSprite", 7 },
        { "Tutorial.sprites", 9 },
        { "Background.pictures", 5 },
    };
    /// <summary>
    /// Used for any engine-typed array field whose key is not in arraySizes. Keys read "&lt;runtime
    /// type name&gt;.&lt;field name&gt;": a Tutorial's sprites array gets 9 entries, and any other
    /// unlisted array gets 3.
    /// </summary>
    private const int defaultArraySize = 3;

    // Values of the game's static fields as a fresh process has them; restored for every scene.
    private static Dictionary<FieldInfo, object> freshStatics;

    /// <summary>
    /// Working state for a single Build call. It is set at the start of Build and nulled in its
    /// finally block, so root, child, add, view and the lookup helpers only work while Build is
    /// running.
    /// </summary>
    private static Scene scene;
    private static List<GameObject> roots;
    private static List<Component> scripts;

    /// <summary>
    /// Resets the engine on dataFolder (its PlayerPrefs.json is loaded), builds the scene and
    /// switches it on: Awake/OnEnable have run when this returns, Start runs in the first frame.
    /// </summary>
    public static Scene Build(string dataFolder)
    {
        // Lets a new data folder be used; an existing folder is left as it is.
        Directory.CreateDirectory(dataFolder);
        Engine.Reset(dataFolder);
        // Static fields are restored before any component is created, so the Awake and OnEnable of
        // this build's scripts start from the snapshot values and not from what an earlier scene
        // left behind.
        resetStatics();

        // The helpers read these fields rather than taking parameters, so they must be assigned
        // before the first build step.
        scene = new Scene();
        scene.DataFolder = dataFolder;
        roots = new List<GameObject>();
        scripts = new List<Component>();
        try
        {
            // The order is required. buildManagers sets scene.ConnectionManager, TapjoyLogic,
            // BranchIO, FortuneWheelController and MapCamera, which later steps dereference.
            // buildCanvasMap and buildCanvasLevel look up views under CanvasGlobal.
            // buildInitScript reads objects from all three canvases. A lookup that misses throws,
            // because globalView and mapObject call .gameObject on a null Find result.
            buildPrefabs();
            buildManagers();
            buildMap();
            buildCanvasGlobal();
            buildCanvasMap();
            buildCanvasLevel();
            buildInitScript();

            // This runs only after every explicit reference is set, so it fills only what the
            // wiring left empty. Only components added through add are in scripts. Plain
            // AddComponent calls such as Image, Text or Animation are never filled. Prefab scripts
            // were filled separately in buildPrefabs and levelPrefab.
            foreach (Component script in scripts)
            {
                fillBlanks(script);
            }
            // Roots switch on in the order they were made: camera, EventSystem, the managers,
            // LevelsMap, the three canvases, and InitScript last. Each SetActive wakes that root's
            // active children before the next root starts. Children created inactive, such as the
            // views, stay asleep, and so do prefabs, which are not in roots.
            foreach (GameObject root in roots)
            {
                root.SetActive(true);
            }
            // The return value is taken before the finally block runs, so nulling the static scene
            // field afterwards does not affect the Scene handed back.
            return scene;
        }
        finally
        {
            scene = null;
            roots = null;
            scripts = null;
        }
    }

    // ---- prefabs handed out by Resources.Load ----

    private static void buildPrefabs()
    {
        // prefab() neither adds to roots nor calls Scene.Register, so prefabs stay inactive and
        // Scene.Get never returns their components. Because their scripts are not collected in
        // scripts, fillBlanks is called on them here.
        GameObject notification = prefab("NotificationContent");
        fillBlanks(notification.AddComponent<NotificationContentScript>());
        Engine.RegisterPrefab("Prefabs/NotificationContent", notification);

        // FriendAvatar is not passed to fillBlanks. Its Picture child is made with placeholder, so
        // the child is not registered either.
        GameObject friendAvatar = prefab("FriendAvatar");
        friendAvatar.AddComponent<FriendAvatar>();
        placeholder(friendAvatar, "Picture").AddComponent<Image>();
        Engine.RegisterPrefab("Prefabs/FriendAvatar", friendAvatar);

        GameObject popup = prefab("KawaiiPopupCanvas");
        fillBlanks(popup.AddComponent<KawaiiPopupScript>());
        Engine.RegisterPrefab("Prefabs/KawaiiPopupCanvas", popup);

        GameObject gradient = prefab("TextboxGradient");
        gradient.AddComponent<Canvas>();
        Engine.RegisterPrefab("Prefabs/TextboxGradient", gradient);

        // The character's render controller and animator are components on the prefab's own
        // GameObject, not on children.
        GameObject riko = prefab("Riko");
        KawaiiLive2DCharacter character = riko.AddComponent<KawaiiLive2DCharacter>();
        character.RenderController = riko.AddComponent<CubismRenderController>();
        character.AnimatorController = riko.AddComponent<Animator>();
        riko.AddComponent<CubismAutoEyeBlinkInput>();
        Engine.RegisterPrefab("Prefabs/Live2DModels/Riko/Riko", riko);
    }

    /// <summary>A prefab the level instantiates, its script's blank fields filled.</summary>
    private static T levelPrefab<T>(string name) where T : Component
    {
        // The registered path is "Prefabs/" plus the name, so levelPrefab<Item>("Item") hands out
        // the object under "Prefabs/Item". The script's fields are filled before the method
        // returns, so components a caller adds afterwards are not taken into account.
        GameObject go = prefab(name);
        T script = go.AddComponent<T>();
        fillBlanks(script);
        Engine.RegisterPrefab("Prefabs/" + name, go);
        return script;
    }

    private static GameObject prefab(string name)
    {
        // Starts inactive, so nothing on it wakes while it sits as a template.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    // ---- managers (one root each, switched on first) ----

    private static void buildManagers()
    {
        // MapCamera goes on the same object as the Camera component.
        GameObject camera = root("Main Camera");
        camera.AddComponent<Camera>();
        scene.MapCamera = add<MapCamera>(camera);

        root("EventSystem").AddComponent<EventSystem>();

        scene.KawaiiDataManager = add<KawaiiDataManager>(root("KawaiiDataManager"));
        scene.LevelManager = add<LevelManager>(root("LevelManager"));
        // AI and TutorialManager share LevelManager's GameObject. buildCanvasLevel later finds the
        // TutorialManager there with GetComponent.
        add<AI>(scene.LevelManager.gameObject);
        add<TutorialManager>(scene.LevelManager.gameObject);
        scene.ConnectionManager = add<ConnectionManager>(root("ConnectionManager"));
        scene.NetworkManager = add<NetworkManager>(root("NetworkManager"));
        scene.FacebookManager = add<FacebookManager>(root("FacebookManager"));
        add<UnityInAppsIntegration>(root("UnityInAppsIntegration"));
        add<EventsListener>(root("EventsListener"));

        GameObject sound = root("SoundBase");
        scene.SoundBase = add<SoundBase>(sound);
        // The AudioSource is assigned before fillBlanks runs, which then sees the field set and
        // leaves it alone.
        scene.SoundBase.AudioSource = sound.AddComponent<AudioSource>();
        GameObject music = root("MusicBase");
        scene.MusicBase = add<MusicBase>(music);
        scene.MusicBase.AudioSource = music.AddComponent<AudioSource>();

        add<ServerTime>(root("ServerTime"));
        add<LifeTimeManagerScript>(root("LifeTimeManager"));
        scene.TapjoyLogic = add<MCTapjoyLogicScript>(root("TapjoyLogic"));
        scene.BranchIO = add<WeldavexBranchIO>(root("BranchIO"));
        add<TargetHolder>(root("TargetHolder"));
        scene.FortuneWheelController = add<FortuneWheelController>(root("FortuneWheelController"));
    }

    // ---- the level map: markers Level1..LevelN, avatars ----

    private static void buildMap()
    {
        GameObject map = root("LevelsMap");
        scene.LevelsMap = add<LevelsMap>(map);
        // One marker for each level that loads (Resources/Levels/<n>).
        for (int n = 1; Resources.Load("Levels/" + n) != null; n++)
        {
            // Markers stop at the first level that fails to load. If Levels/1 to Levels/40 load
            // and Levels/41 does not, Level1 to Level40 are made; if Levels/1 is missing, no
            // markers are made. Markers are stacked 2 units apart on y: Level1 at 0 and Level3 at
            // 4.
            GameObject marker = child(map, "Level" + n);
            marker.transform.localPosition = new Vector3(0f, 2f * (n - 1), 0f);

            GameObject number = child(marker, "Number");
            MapLevelNumber levelNumber = add<MapLevelNumber>(number);
            // The number script is given the marker's transform explicitly rather than its own
            // parent's.
            levelNumber.ParentTransform = marker.transform;

            GameObject icon = child(marker, "TargetIcon");
            icon.AddComponent<SpriteRenderer>();
            add<MapTargetIcon>(icon);

            for (int s = 1; s <= 3; s++)
            {
                // Star1 to Star3 and Lock start hidden on every marker.
                child(marker, "Star" + s, false);
            }
            child(marker, "Lock", false);

            // The orb of an unclaimed reward or unread dialog (LevelManager.MarkSpecialLevelsOnMap).
            GameObject orb = child(marker, "RewardOrb", false);
            // The orb is inactive, so its LevelMarkerScript does not wake until the orb is shown.
            // Its Animator is set here, so fillBlanks skips that field.
            add<LevelMarkerScript>(orb).AnimatorController = orb.AddComponent<Animator>();
        }
        add<FlameScript>(child(map, "Flame"));
        add<AvatarManager>(child(map, "Avatars"));
        GameObject player = child(map, "PlayerAvatar");
        // The Image sits on the avatar's own object, not on a placeholder child.
        add<PlayerAvatar>(player).image = player.AddComponent<Image>();
    }

    // ---- CanvasGlobal: the popup views, all stored inactive ----

    private static void buildCanvasGlobal()
    {
        // scene.CanvasGlobal must be set before the first view() call, because view() parents the
        // new view under it.
        GameObject canvas = root("CanvasGlobal");
        scene.CanvasGlobal = canvas;
        canvasComponents(canvas);

        // LoadingView is the one view made without an MCInputHandler. Every other view() call uses
        // the default and gets one.
        GameObject loading = view("LoadingView", false);
        child(loading, "LoadingText").AddComponent<TextMeshProUGUI>();

        add<AnimationManagerEnterNameView>(view("EnterNameView"));

        // Pre-play menu: level number, best score ("Slot/Score"), leaderboard rows.
        GameObject menuPlay = view("MenuPlay");
        add<LevelTextScript>(child(menuPlay, "LevelText"));
        GameObject board = child(menuPlay, "Offlineleadboard");
        // The score label is placed at the path Slot/Score under the board.
        child(child(board, "Slot"), "Score").AddComponent<Text>();
        add<Offlineleadboard>(board);
        for (int i = 1; i <= 3; i++)
        {
            add<LeadboardObject>(child(menuPlay, "LeadboardRow" + i));
        }

        AnimationManagerInfoView info = add<AnimationManagerInfoView>(view("InfoView"));

        GameObject gemsShopView = view("GemsShop");
        AnimationManagerGemsShop gemsShop = add<AnimationManagerGemsShop>(gemsShopView);
        gemsShop.Content = child(gemsShopView, "Content").transform;
        for (int i = 1; i <= 6; i++)
        {
            // The tapped pack is told by its name; its count and price labels sit on it.
            GameObject pack = child(gemsShop.Content.gameObject, "Pack" + i);
            pack.AddComponent<Button>();
            // The fields are looked up by name, Pack1Count to Pack6Count and Pack1Price to
            // Pack6Price. If a field is missing, GetField returns null and the SetValue call
            // throws.
            typeof(AnimationManagerGemsShop).GetField("Pack" + i + "Count").SetValue(gemsShop, child(pack, "Count").AddComponent<TextMeshProUGUI>());
            typeof(AnimationManagerGemsShop).GetField("Pack" + i + "Price").SetValue(gemsShop, child(pack, "Price").AddComponent<TextMeshProUGUI>());
        }

        GameObject tapjoyView = view("TapjoyContent");
        GameObject tapjoyInfo = view("TapjoyInfoView");
        add<AnimationManagerTapjoyInfoView>(tapjoyInfo);
        // TapjoyContent and TapjoyInfoView are separate views; the content script holds the info
        // view's GameObject.
        add<AnimationManagerTapjoyContent>(tapjoyView).TapjoyInfoView = tapjoyInfo;
        TapjoyExchangeScript exchange = add<TapjoyExchangeScript>(tapjoyView);
        exchange.TapjoyLogic = scene.TapjoyLogic;
        exchange.InfoView = info.gameObject;
        // The gems shop reaches the Tapjoy view directly, and the boost and life shops reach the
        // gems shop through GemsShop.
        gemsShop.TapjoyContent = tapjoyView;

        AnimationManagerBoostShop boostShop = add<AnimationManagerBoostShop>(view("BoostShop"));
        boostShop.GemsShop = gemsShopView;
        boostShop.InfoView = info;
        // The pre-play menu chooses a booster; the shop's buy button calls its BuyBoost.
        add<AnimationManagerMenuPlay>(menuPlay).BoostShop = boostShop;
        add<AnimationManagerBoostInfo>(view("BoostInfo"));

        GameObject liveShopView = view("LiveShop");
        AnimationManagerLiveShop liveShop = add<AnimationManagerLiveShop>(liveShopView);
        liveShop.GemsShop = gemsShopView;
        liveShop.InfoView = info;
        LifeShop lifeShop = add<LifeShop>(liveShopView);
        // One label serves both scripts on this view through the chained assignment, so a price
        // written by either shows on the same text.
        lifeShop.Price = liveShop.Price = child(liveShopView, "Price").AddComponent<TextMeshProUGUI>();

        GameObject rewardView = view("Reward");
        add<AnimationManagerReward>(rewardView);
        RewardIcon reward = add<RewardIcon>(rewardView);

        GameObject dailyView = view("DailyRewards");
        add<AnimationManagerDailyRewards>(dailyView);
        DailyRewardsLogic daily = add<DailyRewardsLogic>(dailyView);
        // This array has exactly seven entries, Day1 to Day7. Since it is non-null and not a Unity
        // object, fillBlanks skips it.
        daily.DailyRewards = new DailyRewardScript[7];
        for (int i = 0; i < 7; i++)
        {
            daily.DailyRewards[i] = add<DailyRewardScript>(child(dailyView, "Day" + (i + 1)));
        }
        daily.RewardPopup = child(dailyView, "RewardPopup", false); // shown when a reward is granted

        AnimationManagerNotifications notifications = add<AnimationManagerNotifications>(view("Notifications"));
        notifications.RewardView = reward;

        GameObject preFailedView = view("PreFailed");
        AnimationManagerPreFailed preFailed = add<AnimationManagerPreFailed>(preFailedView);
        preFailed.InfoView = info;
        preFailed.GemsShop = gemsShopView;
        preFailed.Animation = preFailedView.AddComponent<Animation>();
        PreFailed preFailedLabel = add<PreFailed>(preFailedView);
        // As with the life shop, PreFailed and its animation manager write to one shared price
        // label.
        preFailedLabel.Price = preFailed.Price = child(preFailedView, "Price").AddComponent<TextMeshProUGUI>();

        GameObject tutorialView = view("Tutorial");
        add<AnimationManagerTutorial>(tutorialView);
        add<Tutorial>(tutorialView);
        add<AnimationManagerSettings>(view("Settings")).TutorialObject = tutorialView;

        GameObject accountCreate = view("AccountCreateLoginView");
        add<AnimationManagerAccountCreateLoginView>(accountCreate);
        GameObject accountSummary = view("AccountSummaryView");
        add<AnimationManagerAccountSummaryView>(accountSummary);
        GameObject mainSceneLogin = view("MainSceneLoginView");
        add<AnimationManagerMainSceneLoginView>(mainSceneLogin);
        LoginFailedViewScript loginFailed = add<LoginFailedViewScript>(view("LoginFailedView"));
        // These references go into the manager made in buildManagers, across roots.
        scene.ConnectionManager.LoginFailedView = loginFailed;
        scene.ConnectionManager.LoginView = mainSceneLogin;

        GameObject closeGame = view("CloseGame");
        add<AnimationManagerCloseGame>(closeGame);
        add<AnimationManagerFeedbackRequestView>(view("FeedbackRequestView"));

        // Returns the Settings view made a few lines earlier; the menu circle uses it as its
        // settings menu.
        GameObject settingsView = globalView("Settings");
        GameObject circleView = view("MenuCircle");
        GUIEventsMenuCircle circle = add<GUIEventsMenuCircle>(circleView);
        circle.MenuCircleAnimation = circleView.AddComponent<Animation>();
        // Each circle entry is an inactive child carrying an Animation, named Sound, Music,
        // Settings, Account, Exit and Facebook.
        circle.SoundAnimation = animated(circleView, "Sound");
        circle.MusicAnimation = animated(circleView, "Music");
        circle.SettingsAnimation = animated(circleView, "Settings");
        circle.AccountAnimation = animated(circleView, "Account");
        circle.ExitAnimation = animated(circleView, "Exit");
        circle.FacebookAnimation = animated(circleView, "Facebook");
        // The Facebook button script and its Image sit on the Facebook entry's own object.
        GUIEventsFacebook facebook = add<GUIEventsFacebook>(circle.FacebookAnimation.gameObject);
        facebook.ActionButton = circle.FacebookAnimation.gameObject.AddComponent<Image>();
        circle.FacebookButton = facebook;
        // The off markers are children of the sound and music entries, so they hide along with
        // those entries.
        circle.SoundOffObject = child(circle.SoundAnimation.gameObject, "SoundOff");
        circle.MusicOffObject = child(circle.MusicAnimation.gameObject, "MusicOff");
        circle.AccountCreateLoginView = accountCreate;
        circle.AccountSummaryView = accountSummary;
        circle.SettingsMenu = settingsView;
        circle.CloseGameMenu = closeGame;

        GameObject wheelView = view("FoxWheel");
        add<AnimationManagerFoxWheel>(wheelView);
        // The turning disc carries the manager (it rotates its own transform) and the bubbles.
        GameObject disc = child(wheelView, "Wheel");
        // Bubble1 to Bubble10 and Item1 to Item10 are children of the disc, so they turn with it.
        // Both arrays are set with 10 entries, matching the 10 in arraySizes for Sectors.
        FortuneWheelManager wheel = add<FortuneWheelManager>(disc);
        wheel.Pointer = add<FortuneWheelPointerManager>(child(wheelView, "Pointer"));
        wheel.Bubbles = new Transform[10];
        wheel.ItemsManagers = new FortuneWheelItemManager[10];
        for (int i = 0; i < 10; i++)
        {
            GameObject bubble = child(disc, "Bubble" + (i + 1));
            add<WheelFlameScript>(bubble);
            wheel.Bubbles[i] = bubble.transform;
            wheel.ItemsManagers[i] = add<FortuneWheelItemManager>(child(disc, "Item" + (i + 1)));
        }
        wheel.GemsShop = gemsShopView;
        wheel.InfoView = info;
        wheel.rewardIcon = reward;
        FortuneWheelController controller = scene.FortuneWheelController;
        // The controller, a manager root, takes its wheel and widgets from this view, so it can
        // reach them before the view is first shown.
        controller.FortuneWheelManager = wheel;
        controller.CloseButton = child(wheelView, "CloseButton");
        controller.ResetChainLevelObject = child(wheelView, "ResetChainLevel");
        controller.ChainProgress = child(wheelView, "ChainProgress").AddComponent<Slider>();
        // A slider from 0 to 5 shows chain levels 0 to 5.
        controller.ChainProgress.maxValue = 5f; // chain levels 0 to 5
        controller.ChainLevelText = child(wheelView, "ChainLevelText").AddComponent<TextMeshProUGUI>();

        GameObject textboxView = view("Textbox");
        TextboxScript textbox = add<TextboxScript>(textboxView);
        add<GUIEventsTextbox>(textboxView);
        GameObject typewriter = child(textboxView, "Typewriter");
        textbox.Typewriter = add<KawaiiTypewriter>(typewriter);
        // The typewriter writes into a text component on its own object.
        textbox.Typewriter.TextObject = typewriter.AddComponent<TextMeshProUGUI>();

        GameObject promoDialogView = view("VelroZaPromoDialog");
        AnimationManagerVelroZaPromoDialog promoDialog = add<AnimationManagerVelroZaPromoDialog>(promoDialogView);
        GameObject promoView = view("VelroZaPromo");
        add<AnimationManagerVelroZaPromo>(promoView);
        VelroZaPromoScript promo = add<VelroZaPromoScript>(promoView);
        promo.DialogView = promoDialog;
        // One code per 25 levels: the slider shows the levels played since the last code.
        promo.ProgressSlider = child(promoView, "ProgressSlider").AddComponent<Slider>();
        // Ten levels played since the last code show the slider at 10 out of 25.
        promo.ProgressSlider.maxValue = 25;

        GameObject branchView = view("BranchIOView");
        AnimationManagerBranchIOContent branchContent = add<AnimationManagerBranchIOContent>(branchView);
        add<KawaiiBranchIOLogic>(branchView);
        // The info panel is an active child of the Branch view, so it shows whenever the view
        // does.
        branchContent.BranchInfoView = child(branchView, "BranchInfoView");

        GameObject earnedPaw = view("EarnedPaw");
        // The paw's transform is handed to the manager, which moves it.
        add<AnimationManagerEarnedPaw>(earnedPaw).EarnedPaw = child(earnedPaw, "Paw").transform;
    }

    /// <summary>A view under CanvasGlobal, stored inactive; popups block the map (MCInputHandler).</summary>
    private static GameObject view(string name, bool blocksMap = true)
    {
        // Every view is an inactive, registered child of CanvasGlobal. The MCInputHandler is added
        // through add, so it is collected in scripts and later gets fillBlanks.
        GameObject go = child(scene.CanvasGlobal, name, false);
        if (blocksMap)
        {
            add<MCInputHandler>(go);
        }
        return go;
    }

    private static Animation animated(GameObject parent, string name)
    {
        // The Animation is added with AddComponent, so it is not collected and is never filled.
        return child(parent, name, false).AddComponent<Animation>();
    }

    // ---- CanvasMap: the map's buttons and counters ----

    private static void buildCanvasMap()
    {
        // Built after CanvasGlobal because its buttons take views and view scripts from there.
        GameObject canvas = root("CanvasMap");
        scene.CanvasMap = canvas;
        canvasComponents(canvas);
        // viewScript returns null when the view lacks the component; a missing view throws
        // instead.
        AnimationManagerInfoView info = viewScript<AnimationManagerInfoView>("InfoView");

        AnimationManagerGems gems = add<AnimationManagerGems>(child(canvas, "Gems"));
        gems.GemsShop = globalView("GemsShop");
        gems.InfoView = info;

        GameObject lifes = child(canvas, "Lifes");
        add<AnimationManagerLifes>(lifes).LiveShop = globalView("LiveShop");
        child(lifes, "LifesText").AddComponent<TextMeshProUGUI>();
        add<LIFESAddCounter>(child(lifes, "LifesCounter"));

        child(canvas, "FacebookButton").AddComponent<Image>();

        GameObject noConnection = child(canvas, "NoConnectionButton");
        add<GUIEventsNoConnection>(noConnection).InfoView = info.gameObject;

        // The settings button opens the menu circle's script, not its GameObject.
        add<GUIEventsSettings>(child(canvas, "SettingsButton")).MenuCircle = viewScript<GUIEventsMenuCircle>("MenuCircle");

        GUIEventsDailyReward daily = add<GUIEventsDailyReward>(child(canvas, "DailyRewardButton"));
        daily.DailyRewardsLogic = viewScript<DailyRewardsLogic>("DailyRewards");

        add<GUIEventsFortuneWheel>(child(canvas, "FortuneWheelButton")).FoxWheel = globalView("FoxWheel");

        GUIEventsNotifications notifications = add<GUIEventsNotifications>(child(canvas, "NotificationsButton"));
        notifications.NotificationView = globalView("Notifications");

        add<GUIEventsVelroZaPromo>(child(canvas, "VelroZaPromoButton")).VelroZaPromoView = globalView("VelroZaPromo");

        GameObject branchButton = child(canvas, "BranchIOButton");
        // Adding a RectTransform replaces the object's plain Transform.
        branchButton.AddComponent<RectTransform>();
        add<GUIEventsBranchIO>(branchButton).BranchIOView = globalView("BranchIOView");
        // The menu circle is updated here because the Branch button only exists once CanvasMap is
        // built.
        viewScript<GUIEventsMenuCircle>("MenuCircle").BranchIOButton = branchButton;

        add<LanguagePickerScript>(child(canvas, "LanguagePicker"));

        // The Branch manager takes the map button's notifications script, not the Notifications
        // view.
        scene.BranchIO.NotificationsView = notifications;
    }

    // ---- CanvasLevel: the in-level HUD, the game field and the level menus ----

    private static void buildCanvasLevel()
    {
        GameObject canvas = root("CanvasLevel");
        scene.CanvasLevel = canvas;
        canvasComponents(canvas);
        // Most of this HUD is wired into LevelManager fields rather than found at run time.
        LevelManager levelManager = scene.LevelManager;

        // HUD: limit, moves/time label (listens for OnLevelLoaded), star bar, pause button.
        add<LimitTextScript>(child(canvas, "Limit"));
        GameObject movesLabel = child(canvas, "MovesLabel");
        movesLabel.AddComponent<Image>();
        add<MovesLabel>(movesLabel);
        // The top and bottom gradients start hidden, and the progress bar and target label are
        // active children.
        levelManager.ProgressBar = add<ProgressBarScript>(child(canvas, "ProgressBar"));
        levelManager.TopPanelGradient = child(canvas, "TopPanelGradient", false);
        levelManager.BottomPanelGradient = child(canvas, "BottomPanelGradient", false);
        levelManager.TargetText = child(canvas, "TargetText").AddComponent<TextMeshProUGUI>();

        // The game field (the board is laid under it) with its effects; shown while playing.
        GameObject field = child(canvas, "GameField", false);
        // The field is inactive, so its children stay asleep until play starts.
        add<GameFieldAnim>(field);
        levelManager.GameField = field;
        add<Background>(child(field, "Background"));
        levelManager.GratzWord = add<GratzWordScript>(child(field, "GratzWord", false));
        // Both prefabs are registered as "Prefabs/ComboMultiplier" and "Prefabs/PopupScore", and
        // LevelManager keeps the scripts.
        levelManager.ComboMultiplier = levelPrefab<ComboMultiplierScript>("ComboMultiplier");
        levelManager.PopupScore = levelPrefab<PopupScoreScript>("PopupScore");
        // An item: touched through its collider, its destroy clip's event through ItemAnimEvents.
        levelManager.ItemPrefab = levelPrefab<Item>("Item");
        // The collider and ItemAnimEvents are added after levelPrefab has filled Item's fields.
        // ItemAnimEvents itself is not filled, and its item points back at the prefab's own Item.
        levelManager.ItemPrefab.gameObject.AddComponent<BoxCollider2D>();
        levelManager.ItemPrefab.gameObject.AddComponent<ItemAnimEvents>().item = levelManager.ItemPrefab;
        add<AnimationManagerLevelWords>(child(field, "LevelWords", false));
        add<AuraScript>(child(field, "Aura"));
        add<OrbScript>(child(field, "Orb"));
        levelManager.StripesEffect = add<StripesEffectScript>(child(field, "StripesEffect"));
        GameObject hand = child(field, "HandTutorial", false);
        levelManager.HandTutorial = add<HandTutorial>(hand);
        // Taken from the LevelManager object, where buildManagers put TutorialManager.
        levelManager.HandTutorial.tutorialManager = levelManager.GetComponent<TutorialManager>();

        // PrePlay, MenuPause and MenuComplete start inactive and wake when first shown.
        levelManager.PrePlay = child(canvas, "PrePlay", false);
        add<AnimationManagerPrePlay>(levelManager.PrePlay);

        // The pause menu lies over the board: item touches wait while it is open (MCInputHandler).
        GameObject menuPause = child(canvas, "MenuPause", false);
        // Added straight to MenuPause, the same blocker view() gives the global popups.
        add<MCInputHandler>(menuPause);
        child(menuPause, "LifesPauseMenuText").AddComponent<TextMeshProUGUI>();
        add<AnimationManagerMenuPause>(menuPause);
        add<GUIEventsLevelPause>(child(canvas, "PauseButton")).MenuPause = menuPause;

        levelManager.MenuComplete = child(canvas, "MenuComplete", false);
        add<AnimationManagerMenuComplete>(levelManager.MenuComplete);
        for (int i = 1; i <= 3; i++)
        {
            // Three leaderboard rows, LeadboardRow1 to LeadboardRow3, as on the pre-play menu.
            add<LeadboardObject>(child(levelManager.MenuComplete, "LeadboardRow" + i));
        }

        // Cross-canvas and manager references, so they are set only after the canvases exist.
        levelManager.MapCamera = scene.MapCamera;
        levelManager.TutorialView = globalView("Tutorial");
        levelManager.FeedbackRequestView = globalView("FeedbackRequestView");
        levelManager.TextboxView = viewScript<TextboxScript>("Textbox");
    }

    // ---- InitScript: the main-scene controller, switched on last ----

    private static void buildInitScript()
    {
        // The last root made, so it is the last to be activated, after every manager and canvas
        // has woken.
        InitScript init = add<InitScript>(root("InitScript"));
        scene.InitScript = init;
        init.TapjoyLogic = scene.TapjoyLogic;
        init.CanvasGlobal = scene.CanvasGlobal;
        init.LoadingView = globalView("LoadingView");
        init.EnterNameView = globalView("EnterNameView");
        init.LiveShop = viewScript<AnimationManagerLiveShop>("LiveShop");
        init.MenuPlay = globalView("MenuPlay");
        init.GemsShop = globalView("GemsShop");
        init.Reward = viewScript<RewardIcon>("Reward");
        init.PreFailed = viewScript<AnimationManagerPreFailed>("PreFailed");
        init.FacebookButton = mapObject("FacebookButton");
        init.NoConnectionButton = mapObject("NoConnectionButton");
        init.DailyRewards = mapObject("DailyRewardButton").GetComponent<GUIEventsDailyReward>();
        init.NotificationsView = mapObject("NotificationsButton").GetComponent<GUIEventsNotifications>();
        init.VelroZaPromoButton = mapObject("VelroZaPromoButton");
        // Finds the children by name under the Lifes button. If either is missing, the
        // GetComponent call on a null result throws.
        init.LifesText = mapObject("Lifes").transform.Find("LifesText").GetComponent<TextMeshProUGUI>();
        init.LifesLogic = mapObject("Lifes").transform.Find("LifesCounter").GetComponent<LIFESAddCounter>();
        // Reaches into CanvasLevel, which is why this step runs after buildCanvasLevel.
        init.LifesPauseMenuText = scene.CanvasLevel.transform.Find("MenuPause").Find("LifesPauseMenuText").GetComponent<TextMeshProUGUI>();
        // The inspector's ad events: every third lost level shows the no-reward video.
        init.AdsEvents.Add(new AdEvents { GameEvent = GameState.GameOver, AdType = AdType.TapjoyNoReward, EveryLevel = 3 });
    }

    // ---- helpers ----

    private static GameObject root(string name)
    {
        // Roots start inactive so nothing wakes while the scene is still being wired. Registration
        // order is the order Scene.Get searches.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        scene.Register(go);
        return go;
    }

    /// <summary>
    /// The child is registered with the scene and deactivated only after parenting. An active child
    /// of an inactive root wakes when the root does.
    /// </summary>
    private static GameObject child(GameObject parent, string name, bool active = true)
    {
        GameObject go = placeholder(parent, name);
        if (!active)
        {
            go.SetActive(false);
        }
        scene.Register(go);
        return go;
    }

    /// <summary>
    /// Parented with worldPositionStays false, so it keeps a zero local position. It is not
    /// registered, so Scene.Get does not see objects made only through here.
    /// </summary>
    private static GameObject placeholder(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Recording the component is what makes it a fillBlanks target.
    /// </summary>
    private static T add<T>(GameObject go) where T : Component
    {
        T component = go.AddComponent<T>();
        scripts.Add(component);
        return component;
    }

    /// <summary>
    /// The scaler script is collected through add and holds the CanvasScaler added before it.
    /// </summary>
    private static void canvasComponents(GameObject canvas)
    {
        canvas.AddComponent<Canvas>();
        CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
        add<KawaiiCanvasScaler>(canvas).ScalerObject = scaler;
    }

    /// <summary>
    /// Transform.Find searches direct children of CanvasGlobal by name, and a miss throws when
    /// .gameObject is read.
    /// </summary>
    private static GameObject globalView(string name)
    {
        return scene.CanvasGlobal.transform.Find(name).gameObject;
    }

    private static T viewScript<T>(string name) where T : Component
    {
        return globalView(name).GetComponent<T>();
    }

    private static GameObject mapObject(string name)
    {
        return scene.CanvasMap.transform.Find(name).gameObject;
    }

    /// <summary>
    /// Gives every public field of an engine type that is still empty a blank placeholder, as a
    /// scene holds one: GameObjects and components on a new child named after the field, sprites,
    /// textures and sounds as blank assets, arrays with a few entries.
    /// </summary>
    private static void fillBlanks(Component script)
    {
        // The loop walks from the runtime type up to MonoBehaviour, not including it. DeclaredOnly
        // means each field is seen once, at its declaring type.
        for (Type type = script.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                // Readonly fields and fields marked NonSerialized are left as they are, just as
                // Unity's serializer leaves them out.
                if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
                {
                    continue;
                }
                object value = field.GetValue(script);
                UnityEngine.Object unityObject = value as UnityEngine.Object;
                // A set reference stays; a destroyed Unity object reads as null and is refilled.
                if (unityObject != null || (value != null && !(value is UnityEngine.Object)))
                {
                    // A null field is filled, and so is a destroyed Unity object, which compares
                    // equal to null. A non-null value that is not a Unity object, such as a list
                    // or a boxed number, is kept.
                    continue;
                }
                object blank;
                if (field.FieldType.IsArray)
                {
                    blank = blankArray(script, field);
                }
                else
                {
                    blank = blankValue(script.gameObject, field.FieldType, field.Name);
                }
                // A null result means no placeholder applies, for example a non-engine type or a
                // missing asset, and the field keeps its value.
                if (blank != null)
                {
                    field.SetValue(script, blank);
                }
            }
        }
    }

    private static Array blankArray(Component script, FieldInfo field)
    {
        Type element = field.FieldType.GetElementType();
        if (!isEngineType(element))
        {
            // Arrays of non-engine element types are left null.
            return null;
        }
        int size;
        // The key uses the script's runtime type name even for inherited fields. RewardIcon's
        // sprites array gets 12 entries, named sprites0 to sprites11.
        if (!arraySizes.TryGetValue(script.GetType().Name + "." + field.Name, out size))
        {
            size = defaultArraySize;
        }
        Array array = Array.CreateInstance(element, size);
        for (int i = 0; i < size; i++)
        {
            // Each element gets its own placeholder, named with the field name and index, such as
            // RewardImages0.
            array.SetValue(blankValue(script.gameObject, element, field.Name + i), i);
        }
        return array;
    }

    private static object blankValue(GameObject owner, Type type, string name)
    {
        // Types declared in any assembly other than GameObject's are not filled, and neither are
        // abstract types.
        if (!isEngineType(type) || type.IsAbstract)
        {
            return null;
        }
        if (type == typeof(GameObject))
        {
            // GameObject placeholders are children of the owner, named after the field. They are
            // neither registered nor deactivated.
            return placeholder(owner, name);
        }
        if (type == typeof(Transform))
        {
            return placeholder(owner, name).transform;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            // Transform is handled above because every GameObject already has one; any other
            // component type is added to a new child.
            return placeholder(owner, name).AddComponent(type);
        }
        if (type == typeof(Sprite))
        {
            // Assets are looked up at "Placeholders/<owner name>/<field name>". A sprite field
            // icon on the Reward view is looked up at Placeholders/Reward/icon.
            return Resources.Load<Sprite>("Placeholders/" + owner.name + "/" + name);
        }
        if (type == typeof(Texture2D))
        {
            return Resources.Load<Texture2D>("Placeholders/" + owner.name + "/" + name);
        }
        if (type == typeof(AudioClip))
        {
            return Resources.Load<AudioClip>("Placeholders/" + owner.name + "/" + name);
        }
        return null;
    }

    private static bool isEngineType(Type type)
    {
        // Counts only UnityEngine.Object types from the same assembly as GameObject.
        return type.Assembly == typeof(GameObject).Assembly && typeof(UnityEngine.Object).IsAssignableFrom(type);
    }

    /// <summary>
    /// A new scene starts like a new process: the game's static fields (singletons, static
    /// events, counters such as MCInputHandler.OpenViewCounter or ServerTime.Now) get back the
    /// values they had before the first scene was built.
    /// </summary>
    private static void resetStatics()
    {
        // The snapshot is taken on the first call only, and every later call restores it.
        Assembly game = typeof(InitScript).Assembly;
        if (freshStatics == null)
        {
            freshStatics = new Dictionary<FieldInfo, object>();
            foreach (Type type in game.GetTypes())
            {
                if (type.IsGenericTypeDefinition)
                {
                    // Static fields of open generic types cannot be read without type arguments.
                    continue;
                }
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsLiteral || field.IsInitOnly)
                    {
                        // Constants and readonly statics are neither captured nor restored.
                        continue;
                    }
                    // Only value types, strings, delegates (such as static events) and Unity
                    // objects are captured. A static of any other reference type, such as a
                    // collection, keeps whatever a previous scene put in it.
                    if (field.FieldType.IsValueType || field.FieldType == typeof(string)
                        || typeof(Delegate).IsAssignableFrom(field.FieldType)
                        || typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
                    {
                        // Reading a static field through reflection runs the type's static
                        // constructor if it has not run yet, so the snapshot includes initializer
                        // values.
                        freshStatics[field] = field.GetValue(null);
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> entry in freshStatics)
        {
            // Restoring a delegate field drops any handlers added since the snapshot.
            entry.Key.SetValue(null, entry.Value);
        }
    }
}

using GameSparks.Core;
using UnityEngine;
using Xunit;

/// <summary>J14 play a level, J15 pause, J16 out of time, J17 finish, J20 hint, J33 ads at game states, J34 free booster.</summary>
public class LevelFlowTests
{
    [Fact]
    public void PlayLevelSpendsALifeAndASwapClearsARun()
    {
        Scene scene = OnMap();
        LevelManager level = scene.LevelManager;

        OpenPlayMenu(scene, 1);
        level.PlayLevel();
        scene.Step();
        Assert.Equal(4, scene.KawaiiDataManager.Lifes);
        Assert.False(scene.MenuPlay.activeSelf);
        Assert.True(level.PrePlay.activeSelf);
        Assert.Equal(GameState.PrepareGame, level.gameStatus);

        scene.Get<AnimationManagerPrePlay>().OnFinished();
        Assert.False(level.PrePlay.activeSelf);
        Assert.True(level.GameField.activeSelf);
        Assert.Equal(GameState.WaitForPopup, level.gameStatus);

        TestScene.Call(scene.Get<GameFieldAnim>(), "EndAnimGamField");
        Assert.Equal(GameState.Playing, level.gameStatus);
        Assert.Equal(LIMIT.MOVES, level.limitType);
        Assert.Equal(20, level.Limit);
        Assert.Empty(level.GetMatches());

        // A swap that makes no run is undone and costs no move.
        Pattern(level);
        level.SwitchItems(level.GetItem(0, 1), level.GetItem(1, 1));
        Assert.Equal(20, level.Limit);
        Assert.Equal(2, level.GetItem(0, 1).Color);

        int score = level.Score;
        Item first = level.GetItem(0, 1);
        Swap(level);
        scene.Step();
        Assert.Equal("19", scene.Get<LimitTextScript>().LimitText.text);
        Assert.True(level.Score >= score + 30);
        Assert.NotSame(first, level.GetItem(0, 1));
        Assert.Empty(level.GetMatches());
        Assert.Equal(System.Math.Min(1f, level.Score / 1000f), level.ProgressBar.Sliders[0].fillAmount, 3);
    }

    [Fact]
    public void WithoutLivesPlayOpensTheLifeShopInstead()
    {
        Scene scene = OnMap();
        OpenPlayMenu(scene, 1);
        scene.KawaiiDataManager.Lifes = 0;

        scene.LevelManager.PlayLevel();

        Assert.True(scene.InitScript.LiveShop.gameObject.activeSelf);
        Assert.Equal(GameState.CreateMap, scene.LevelManager.gameStatus);
        Assert.False(scene.LevelManager.PrePlay.activeSelf);
        Assert.Equal(0, scene.KawaiiDataManager.Lifes);
    }

    [Fact]
    public void SpentTimeOpensTheContinuePopupForGemsOrGivingUp()
    {
        Scene scene = LoggedIn();
        LevelManager level = scene.LevelManager;
        AnimationManagerPreFailed preFailed = scene.Get<AnimationManagerPreFailed>();
        Play(scene, 2);
        Assert.Equal(LIMIT.TIME, level.limitType);
        scene.RunSeconds(1f);
        Assert.Equal(89, level.Limit);

        RunOutOfTime(scene);
        Assert.True(preFailed.gameObject.activeSelf);
        Assert.Equal("Out Of Time!", preFailed.LevelFailedHeader.text);
        Assert.Equal("10", preFailed.Price.text);

        // Too few gems: the gem shop opens for this pop-up, nothing is spent.
        scene.KawaiiDataManager.Gems = 5;
        preFailed.BuyFailed();
        Assert.True(scene.InitScript.GemsShop.activeSelf);
        Assert.Equal(MCBuyGemsSource.PreFailed, AnimationManagerGemsShop.BuySource);
        Assert.Equal(5, scene.KawaiiDataManager.Gems);
        Assert.Equal(0, level.Limit);
        scene.InitScript.GemsShop.SetActive(false);

        scene.KawaiiDataManager.Gems = 25;
        preFailed.BuyFailed();
        Assert.Equal(15, scene.KawaiiDataManager.Gems);
        Assert.Equal(30, level.Limit);
        Assert.False(preFailed.BuyButton.interactable);
        preFailed.OnFinished();
        Assert.False(preFailed.gameObject.activeSelf);
        Assert.Equal(GameState.Playing, level.gameStatus);
        scene.RunSeconds(1f);
        Assert.Equal(29, level.Limit);

        bool onMap = false;
        LevelManager.OnMapState += () => onMap = true;
        RunOutOfTime(scene);
        preFailed.GiveUp();
        preFailed.OnFinished();
        Assert.True(onMap);
        Assert.Equal(GameState.CreateMap, level.gameStatus);
        Assert.False(level.GameField.activeSelf);
        Assert.Equal(4, scene.KawaiiDataManager.Lifes);
    }

    [Fact]
    public void WonLevelStoresTheResultAndGivesItsRewardOnce()
    {
        Scene scene = OnMap();
        LevelManager level = scene.LevelManager;
        KawaiiDataManager data = scene.KawaiiDataManager;
        AnimationManagerMenuComplete complete = scene.Get<AnimationManagerMenuComplete>();
        Play(scene, 4);

        level.Score = level.star2;
        level.Limit = 1;
        Swap(level);
        Assert.True(complete.gameObject.activeSelf);
        Assert.Equal(level.Score, data.GetLevelScore(4));
        Assert.Equal(2, data.GetLevelStars(4));
        Assert.Equal(5, data.LatestReachedLevel);
        Assert.Equal(50, data.Gems);
        Assert.True(data.LevelAlreadyRewarded(4));

        // "Again" shows the reward first; closing it starts the level again.
        complete.Again();
        GameObject reward = scene.InitScript.Reward.gameObject;
        Assert.True(reward.activeSelf);
        Assert.Contains("50", scene.InitScript.Reward.Header.text);
        // Doubled by the ad: the level's 50 gems once more.
        Assert.True(scene.Get<AnimationManagerReward>().DoubleRewardButton.activeSelf);
        scene.Get<AnimationManagerReward>().DoubleReward();
        scene.Step(2);
        Assert.Equal(100, data.Gems);
        Assert.False(reward.activeSelf);
        Assert.Equal(GameState.PrepareGame, level.gameStatus);
        Assert.Equal(3, data.Lifes);

        scene.Get<AnimationManagerPrePlay>().OnFinished();
        TestScene.Call(scene.Get<GameFieldAnim>(), "EndAnimGamField");
        level.Score = level.star3;
        level.Limit = 1;
        Swap(level);
        Assert.True(complete.gameObject.activeSelf);
        Assert.Equal(3, data.GetLevelStars(4));
        Assert.Equal(100, data.Gems);

        complete.Next();
        Assert.False(reward.activeSelf);
        Assert.Equal(GameState.CreateMap, level.gameStatus);
        Assert.True(scene.MenuPlay.activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("OpenLevel"));
    }

    [Fact]
    public void LastLevelIsWonByPlayingEarnsAPromoCodeAndStaysTheReachedOne()
    {
        Scene scene = LoggedIn();
        LevelManager level = scene.LevelManager;
        Play(scene, 25);

        // The hinted swap, move after move.
        while (level.Limit > 0 && AI.Instance.FindTip())
        {
            Item tip = AI.Instance.tipItem;
            level.SwitchItems(tip, level.GetItem(tip.Square.Col + (int)AI.Instance.vDirection.x, tip.Square.Row - (int)AI.Instance.vDirection.y));
        }
        scene.Step(2);

        Assert.True(level.MenuComplete.activeSelf);
        Assert.Equal(25, scene.KawaiiDataManager.LatestReachedLevel);
        Assert.Contains(GS.SentRequests, r => r.Data.GetString("eventKey") == "PromoCodeSet" && r.Data.GetInt("level") == 25);
        Assert.DoesNotContain(GS.SentRequests, r => r.Data.GetString("eventKey") == "LevelSetHighest");
        // The complete menu lists the level's leaderboard: here only the player's own new score.
        LeadboardObject row = level.MenuComplete.transform.Find("LeadboardRow1").GetComponent<LeadboardObject>();
        Assert.True(row.gameObject.activeSelf);
        Assert.Equal("1 " + level.Score, row.place.text + " " + row.score.text);
    }

    [Fact]
    public void PauseShowsThePauseMenu()
    {
        Scene scene = OnMap();
        Play(scene, 1);

        scene.Get<GUIEventsLevelPause>().Pause();

        Assert.True(scene.CanvasLevel.transform.Find("MenuPause").gameObject.activeSelf);
    }

    [Fact]
    public void HintHandShowsASwapThatMakesARun()
    {
        Scene scene = OnMap();
        LevelManager level = scene.LevelManager;
        TutorialManager tutorial = scene.Get<TutorialManager>();
        Play(scene, 1);

        Pattern(level);
        Assert.Empty(tutorial.GetItemsPositions());

        level.GetItem(0, 1).Color = 3;
        Vector3[] positions = tutorial.GetItemsPositions();
        Item tip = AI.Instance.tipItem;
        Assert.Same(level.GetItem(2, 1), tip);
        Assert.Equal(level.GetItem(3, 1).transform.position, positions[1]);

        HandTutorial hand = scene.Get<HandTutorial>();
        hand.gameObject.SetActive(true);
        Assert.Equal(tip.transform.position + new Vector3(0.5f, -1f, 0f), hand.transform.position);

        level.SwitchItems(tip, level.GetItem(3, 1));
        Assert.Equal(19, level.Limit);
    }

    [Fact]
    public void EveryThirdLostLevelShowsTheVideo()
    {
        Scene scene = OnMap();
        AnimationManagerPreFailed preFailed = scene.Get<AnimationManagerPreFailed>();
        int videos = 0;
        scene.TapjoyLogic.OnVideoFinished += () => videos++;

        for (int lost = 1; lost <= 3; lost++)
        {
            Play(scene, 2);
            RunOutOfTime(scene);
            preFailed.GiveUp();
            preFailed.OnFinished();
            scene.Step(2);
            Assert.Equal(lost == 3 ? 1 : 0, videos);
        }
    }

    [Fact]
    public void RewardedVideoStartsTheLevelWithAFreeBooster()
    {
        Scene scene = OnMap();
        LevelManager level = scene.LevelManager;
        OpenPlayMenu(scene, 1);

        scene.InitScript.ShowRewardedAds(RewardedAdsType.LevelWithFreeBoost);
        scene.Step(2);
        Assert.True(level.PendingStartLevelWithBoost);
        scene.RunSeconds(1f);

        Assert.Equal(GameState.PrepareGame, level.gameStatus);
        Assert.Equal(4, scene.KawaiiDataManager.Lifes);
        Assert.False(level.PendingStartLevelWithBoost);
        int boosters = 0;
        foreach (Square square in level.Squares)
        {
            if (square.Item.Booster == BoostType.Packages || square.Item.Booster == BoostType.Stripes)
            {
                boosters++;
            }
        }
        Assert.Equal(1, boosters);
    }

    // ---- helpers ----

    /// <summary>A started scene with a named player who has read the first dialog: the map, nothing open.</summary>
    private static Scene OnMap()
    {
        Scene scene = TestScene.Build();
        PlayerPrefs.SetString("UserName", "Mia");
        PlayerPrefs.SetInt("DialogRead_" + ConversationType.FirstStart, 1);
        scene.RunSeconds(1.5f);
        return scene;
    }

    private static Scene LoggedIn()
    {
        Scene scene = TestScene.Build();
        GS.ServerHandler = (kind, data) => kind == "DeviceAuthenticationRequest"
            ? new GSRequestData().Add("userId", "user-1").Add("displayName", "Mia")
            : new GSRequestData();
        PlayerPrefs.SetInt("DialogRead_" + ConversationType.FirstStart, 1);
        scene.RunSeconds(2f);
        Assert.True(scene.ConnectionManager.IsAuthenticated);
        return scene;
    }

    /// <summary>A losing score and one second left, then that second.</summary>
    private static void RunOutOfTime(Scene scene)
    {
        scene.LevelManager.Score = 0;
        scene.LevelManager.Limit = 1;
        scene.RunSeconds(1f);
        Assert.Equal(0, scene.LevelManager.Limit);
        scene.Get<AnimationManagerPreFailed>().WaitForGiveUp();
    }

    /// <summary>Rows alternate 0 1 0 1.., 2 3 2 3..: no run and no swap makes one.</summary>
    private static void Pattern(LevelManager level)
    {
        foreach (Square square in level.Squares)
        {
            if (square != null)
            {
                square.Item.Color = square.Col % 2 + 2 * (square.Row % 2);
            }
        }
    }

    /// <summary>Row 1 as 3 3 2 3..: the swap of (2,1) and (3,1) makes 3 3 3.</summary>
    private static void Swap(LevelManager level)
    {
        Pattern(level);
        level.GetItem(0, 1).Color = 3;
        level.SwitchItems(level.GetItem(2, 1), level.GetItem(3, 1));
    }

    private static void OpenPlayMenu(Scene scene, int number)
    {
        if (scene.KawaiiDataManager.LatestReachedLevel < number)
        {
            scene.KawaiiDataManager.LatestReachedLevel = number;
        }
        scene.LevelsMap.OnLevelTapped(number);
        Assert.True(scene.MenuPlay.activeSelf);
    }

    /// <summary>From the map to Playing, the host playing the banner's and the field's animation events.</summary>
    private static void Play(Scene scene, int number)
    {
        OpenPlayMenu(scene, number);
        scene.LevelManager.PlayLevel();
        scene.Get<AnimationManagerPrePlay>().OnFinished();
        TestScene.Call(scene.Get<GameFieldAnim>(), "EndAnimGamField");
        Assert.Equal(GameState.Playing, scene.LevelManager.gameStatus);
    }
}

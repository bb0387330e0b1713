/*
 * Drives the level lifecycle through a built scene. A test opens the play menu, spends a life, and
 * moves gameStatus from PrepareGame through WaitForPopup to Playing. It then makes moves,
 * cascades, pauses, runs out of time, wins, and starts levels through ads. Each test starts from a
 * fresh scene made by OnMap or LoggedIn and advances it by frame steps or simulated seconds. It
 * calls end-of-animation handlers such as OnFinished and EndAnimGamField directly to move the flow
 * on. Lives, gems and PlayerPrefs carry from one phase of a test to the next, so the order of
 * steps within each test matters.
 */
using GameSparks.Core;
using UnityEngine;
using Xunit;
using static TestScene;

/// <summary>Play a level, pause, out of time, finish, hint, ads at game states, free booster.</summary>
public class LevelFlowTests
{
    /// <summary>
    /// Plays level 1 from the play menu to its first cascade, checking each state change along the
    /// way, then the scoring of a striped item's row clear and of cascade waves.
    /// </summary>
    [Fact]
    public void PlayLevelSpendsALifeAndASwapClearsARun()
    {
        Scene scene = OnMap();
        LevelManager level = scene.LevelManager;

        // PlayLevel needs one Step before the play menu hides and the pre-play view appears.
        OpenPlayMenu(scene, 1);
        level.PlayLevel();
        scene.Step();
        Assert.Equal(4, scene.KawaiiDataManager.Lifes);
        Assert.False(scene.MenuPlay.activeSelf);
        Assert.True(level.PrePlay.activeSelf);
        Assert.Equal(GameState.PrepareGame, level.gameStatus);

        // The field is shown after the pre-play animation ends, but play waits in WaitForPopup
        // until the field animation's event, called by name, sets Playing.
        scene.Get<AnimationManagerPrePlay>().OnFinished();
        Assert.False(level.PrePlay.activeSelf);
        Assert.True(level.GameField.activeSelf);
        Assert.Equal(GameState.WaitForPopup, level.gameStatus);

        TestScene.Call(scene.Get<GameFieldAnim>(), "EndAnimGamField");
        Assert.Equal(GameState.Playing, level.gameStatus);
        Assert.Equal(LIMIT.MOVES, level.limitType);
        // Level 1 gives 20 moves and a 1000-point target, and it starts with no run on the board.
        Assert.Equal(20, level.Limit);
        Assert.Empty(level.GetMatches());
        Assert.Equal(0, level.Score);
        Assert.Equal("1000", level.TargetText.text);

        // A drag that makes no run is undone and costs no move; one onto a far item swaps nothing.
        Pattern(level);
        // Pattern lays out a known board. Dragging (0,1) onto (1,1) makes no run, so the items
        // swap back. Dragging (2,1) onto (3,3) is not a neighbour move and changes nothing.
        // Neither drag spends a move, which keeps Limit at 20.
        Drag(level.GetItem(0, 1), level.GetItem(1, 1));
        level.GetItem(0, 1).Color = 3;
        Drag(level.GetItem(2, 1), level.GetItem(3, 3));
        Assert.Equal(20, level.Limit);
        Assert.Equal(3, level.GetItem(0, 1).Color);
        Assert.Equal(2, level.GetItem(2, 1).Color);

        // The run takes the striped item, which clears its whole row.
        Item first = level.GetItem(0, 1);
        // The run's end items are kept so that the test can later check that new items took their
        // squares.
        Item last = level.GetItem(6, 1);
        first.Booster = BoostType.Stripes;
        // One Step lets the limit text catch up with the move, going from 20 to 19.
        Swap(level);
        scene.Step();
        Assert.Equal("19", scene.Get<LimitTextScript>().LimitText.text);
        // The score may be above 70 because later waves add to it, but the first popup shows
        // exactly the swap's 70.
        Assert.True(level.Score >= 70);
        Assert.Equal("70", level.GameField.GetComponentInChildren<PopupScoreScript>().Score.text);
        Assert.Equal("StrippedEffect" + FoxColor.Blue, level.StripesEffect.AnimatorController.CurrentState);
        Assert.NotSame(first, level.GetItem(0, 1));
        Assert.NotSame(last, level.GetItem(6, 1));
        Assert.Empty(level.GetMatches());
        // Fill is min(1, score/1000), so 70 points give 0.07 and any score from 1000 up gives 1.
        Assert.Equal(System.Math.Min(1f, level.Score / 1000f), level.ProgressBar.Sliders[0].fillAmount, 3);

        // The matched item plays its destroy clip; the clip's event removes it.
        Assert.Equal("Destroying", first.AnimatorController.CurrentState);
        // After the clip's event and one Step, the item is destroyed and so compares equal to
        // null.
        TestScene.Call(first.GetComponent<ItemAnimEvents>(), "SetAnimationDestroyingFinished");
        scene.Step();
        Assert.True(first == null);

        // Played on to the first cascade: its n-th wave scores n times its items' points (its popup
        // comes just before its multiplier), and the word adds up the cascade's points.
        while (!level.GratzWord.gameObject.activeSelf && level.Limit > 0)
        {
            // The loop stops at the first cascade word, or when moves run out.
            PlayBestSwap(level);
        }
        Assert.Equal("x2", level.GameField.GetComponentInChildren<ComboMultiplierScript>().ComboMultiplier.text);
        int cascadePoints = 0;
        PopupScoreScript wave = null;
        // Children are read in order, and each popup is remembered until the multiplier that
        // follows it. A wave under "x3" must score a multiple of 30 (10 points times 3), and that
        // wave's score joins the cascade total. Popups with no multiplier after them, such as the
        // swap's own wave, are not counted.
        foreach (Transform child in level.GameField.transform)
        {
            ComboMultiplierScript combo = child.GetComponent<ComboMultiplierScript>();
            if (child.GetComponent<PopupScoreScript>() != null)
            {
                wave = child.GetComponent<PopupScoreScript>();
            }
            else if (combo != null)
            {
                Assert.Equal(0, int.Parse(wave.Score.text) % (10 * int.Parse(combo.ComboMultiplier.text.Substring(1))));
                cascadePoints += int.Parse(wave.Score.text);
            }
        }
        // The cascade word shows "+" and the sum of the multiplied waves.
        Assert.Equal("+" + cascadePoints, level.GratzWord.CascadePoints.text);
    }

    /// <summary>
    /// With no lives, playing opens the life shop, leaves the map state and pre-play untouched, and
    /// keeps the count at 0.
    /// </summary>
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

    /// <summary>
    /// Level 2 is timed, with 90 seconds (89 after one). Continuing costs 10 gems and adds 30
    /// seconds. Giving up, or pressing Escape on the waiting pop-up, returns to the map.
    /// </summary>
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

        // RunOutOfTime leaves Limit at 0 with the pop-up showing.
        RunOutOfTime(scene);
        Assert.True(preFailed.gameObject.activeSelf);
        Assert.Equal("Out Of Time!", preFailed.LevelFailedHeader.text);
        Assert.Equal("10", preFailed.Price.text);

        // Too few gems: the gem shop opens for this pop-up, nothing is spent.
        scene.KawaiiDataManager.Gems = 5;
        // 5 gems is below the 10-gem price, so the gem shop opens with PreFailed as its source.
        // Gems and Limit stay unchanged, and the shop is closed by hand before the next try.
        preFailed.BuyFailed();
        Assert.True(scene.InitScript.GemsShop.activeSelf);
        Assert.Equal(MCBuyGemsSource.PreFailed, AnimationManagerGemsShop.BuySource);
        Assert.Equal(5, scene.KawaiiDataManager.Gems);
        Assert.Equal(0, level.Limit);
        scene.InitScript.GemsShop.SetActive(false);

        scene.KawaiiDataManager.Gems = 25;
        // 25 gems buy the continue: 25 - 10 = 15 gems, the limit goes from 0 to 30, and the buy
        // button is disabled.
        preFailed.BuyFailed();
        Assert.Equal(15, scene.KawaiiDataManager.Gems);
        Assert.Equal(30, level.Limit);
        Assert.False(preFailed.BuyButton.interactable);
        preFailed.OnFinished();
        Assert.False(preFailed.gameObject.activeSelf);
        Assert.Equal(GameState.Playing, level.gameStatus);
        scene.RunSeconds(1f);
        Assert.Equal(29, level.Limit);

        // OnMapState is static, so the flag catches the return to the map from any level manager.
        bool onMap = false;
        LevelManager.OnMapState += () => onMap = true;
        RunOutOfTime(scene);
        // Giving up costs no further life: the one spent when the level started leaves 4.
        preFailed.GiveUp();
        preFailed.OnFinished();
        Assert.True(onMap);
        Assert.Equal(GameState.CreateMap, level.gameStatus);
        Assert.False(level.GameField.activeSelf);
        Assert.Equal(4, scene.KawaiiDataManager.Lifes);

        // Escape on the waiting pop-up gives up too.
        onMap = false;
        Play(scene, 2);
        RunOutOfTime(scene);
        // The pop-up is in its waiting state after WaitForGiveUp, so Escape closes it and leaves
        // for the map after one Step.
        Engine.PressKey(KeyCode.Escape);
        scene.Step();
        Assert.False(preFailed.gameObject.activeSelf);
        Assert.True(onMap);
        Assert.Equal(GameState.CreateMap, level.gameStatus);
    }

    /// <summary>
    /// Wins level 4 twice. The score, stars, reached level and 50-gem reward are stored. The reward
    /// is given once, and a replay raises the stars without paying again.
    /// </summary>
    [Fact]
    public void WonLevelStoresTheResultAndGivesItsRewardOnce()
    {
        Scene scene = OnMap();
        PlayerPrefs.SetInt("FeedbackChoice", -1);
        LevelManager level = scene.LevelManager;
        KawaiiDataManager data = scene.KawaiiDataManager;
        AnimationManagerMenuComplete complete = scene.Get<AnimationManagerMenuComplete>();
        Play(scene, 4);

        // The score at star2 and one move left make the swap spend the last move and end the level
        // as a two-star win.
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
        // Again first shows the reward pop-up for the level's 50 gems, with a button to double it.
        GameObject reward = scene.InitScript.Reward.gameObject;
        Assert.True(reward.activeSelf);
        Assert.Contains("50", scene.InitScript.Reward.Header.text);
        // Doubled by the ad: the level's 50 gems once more.
        Assert.True(scene.Get<AnimationManagerReward>().DoubleRewardButton.activeSelf);
        // Doubling adds the 50 gems again (50 to 100). Two steps close the reward and restart the
        // level, spending a life (4 to 3).
        scene.Get<AnimationManagerReward>().DoubleReward();
        scene.Step(2);
        Assert.Equal(100, data.Gems);
        Assert.False(reward.activeSelf);
        Assert.Equal(GameState.PrepareGame, level.gameStatus);
        Assert.Equal(3, data.Lifes);

        scene.Get<AnimationManagerPrePlay>().OnFinished();
        TestScene.Call(scene.Get<GameFieldAnim>(), "EndAnimGamField");
        // The replay reaches star3, so the stars rise to 3 while the gems stay at 100, since the
        // level is already rewarded.
        level.Score = level.star3;
        level.Limit = 1;
        Swap(level);
        Assert.True(complete.gameObject.activeSelf);
        Assert.Equal(3, data.GetLevelStars(4));
        Assert.Equal(100, data.Gems);

        // Next goes back to the map with the play menu open and stores 5 as the open level.
        complete.Next();
        Assert.False(reward.activeSelf);
        Assert.Equal(GameState.CreateMap, level.gameStatus);
        Assert.True(scene.MenuPlay.activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("OpenLevel"));
    }

    /// <summary>
    /// The feedback view does not appear after winning level 1, does appear after winning level 4,
    /// and stays closed once it has been answered.
    /// </summary>
    [Fact]
    public void FeedbackRequestFollowsAWonLevelFromTheFourthUntilAnswered()
    {
        Scene scene = OnMap();
        LevelManager level = scene.LevelManager;
        GameObject view = scene.View("FeedbackRequestView");
        AnimationManagerMenuComplete complete = scene.Get<AnimationManagerMenuComplete>();
        Play(scene, 1);
        Win(level);
        Assert.True(complete.gameObject.activeSelf);
        Assert.False(view.activeSelf);

        complete.Next();
        // Next opens the play menu, so it is hidden before Play opens it for the next level.
        scene.MenuPlay.SetActive(false);
        Play(scene, 4);
        Win(level);
        Assert.True(view.activeSelf);
        // It takes two negative touches to close the view.
        view.GetComponent<AnimationManagerFeedbackRequestView>().NegativeTouched();
        view.GetComponent<AnimationManagerFeedbackRequestView>().NegativeTouched();
        Assert.False(view.activeSelf);

        // Answered: winning it again asks nothing.
        complete.Next();
        scene.Get<AnimationManagerReward>().CloseMenu();
        scene.MenuPlay.SetActive(false);
        Play(scene, 4);
        Win(level);
        Assert.True(complete.gameObject.activeSelf);
        Assert.False(view.activeSelf);
    }

    /// <summary>
    /// Pause stops the clock: 89 stays through 10 seconds and a swap scores nothing. Resuming lets
    /// 89 become 88. Leave returns to the map without spending another life.
    /// </summary>
    [Fact]
    public void PauseStopsTheClockAndItsMenuResumesOrLeaves()
    {
        Scene scene = OnMap();
        LevelManager level = scene.LevelManager;
        GUIEventsLevelPause pause = scene.Get<GUIEventsLevelPause>();
        AnimationManagerMenuPause menu = scene.Get<AnimationManagerMenuPause>();
        Play(scene, 2);
        scene.RunSeconds(1f);

        pause.Pause();
        Assert.True(menu.gameObject.activeSelf);
        Assert.Equal("Paused", menu.Header.text);
        Assert.Equal("4", scene.InitScript.LifesPauseMenuText.text);
        scene.RunSeconds(10f);
        Assert.Equal(89, level.Limit);
        // Touches on the board under the menu make no move.
        Swap(level);
        Assert.Equal(0, level.Score);

        menu.CloseMenu();
        scene.RunSeconds(1f);
        Assert.Equal(88, level.Limit);

        pause.Pause();
        menu.Leave();
        Assert.False(menu.gameObject.activeSelf);
        Assert.Equal(GameState.CreateMap, level.gameStatus);
        Assert.False(level.GameField.activeSelf);
        Assert.Equal(4, scene.KawaiiDataManager.Lifes);
        // A delta of 1/30 second after leaving shows that the pause did not leave time stopped.
        Assert.Equal(1f / 30f, Time.deltaTime, 5);
    }

    /// <summary>
    /// After about 4.5 idle seconds the hint hand appears at the tip item's position plus (0.5, -1,
    /// 0). A move hides it, and once hints are toggled off, 10 idle seconds show nothing.
    /// </summary>
    [Fact]
    public void HintHandShowsAfterIdleWithHintsOnOnly()
    {
        Scene scene = OnMap();
        LevelManager level = scene.LevelManager;
        GameObject hand = scene.Get<HandTutorial>().gameObject;
        OpenPlayMenu(scene, 1);
        level.PlayLevel();
        scene.Get<AnimationManagerPrePlay>().OnFinished();
        // A board left without a move (here the one the field comes up with) is filled anew.
        Pattern(level);
        TestScene.Call(scene.Get<GameFieldAnim>(), "EndAnimGamField");
        Assert.True(AI.Instance.FindTip());
        Assert.Empty(level.GetMatches());

        scene.RunSeconds(4.5f);
        Assert.False(hand.activeSelf);
        // The hand may come up to 30 frames after the 4.5 seconds.
        for (int frame = 0; frame < 30 && !hand.activeSelf; frame++)
        {
            scene.Step();
        }
        Assert.True(hand.activeSelf);
        Item tip = AI.Instance.tipItem;
        Assert.Equal(tip.transform.position + new Vector3(0.5f, -1f, 0f), hand.transform.position);

        // A move hides it.
        Swap(level);
        Assert.False(hand.activeSelf);
        Assert.Equal(19, level.Limit);

        GameObject settings = scene.View("Settings");
        settings.SetActive(true);
        // The toggle is pressed while the settings view is active, then the view is closed again.
        settings.GetComponent<AnimationManagerSettings>().ToggleHints();
        settings.SetActive(false);
        scene.RunSeconds(10f);
        Assert.False(hand.activeSelf);
    }

    /// <summary>
    /// Level 5 targets 16 blocks. Reaching star3 by score still fails the level when its last move
    /// clears no block. The intro dialog is marked read first.
    /// </summary>
    [Fact]
    public void BlocksLevelIsWonByItsBlocksOnly()
    {
        Scene scene = OnMap();
        LevelManager level = scene.LevelManager;
        PlayerPrefs.SetInt("DialogRead_" + ConversationType.IntroductionBarriers, 1);
        Play(scene, 5);
        Assert.Equal(Target.BLOCKS, level.target);
        Assert.Equal("16", level.TargetText.text);

        // Row 1 lies above the blocks: its run clears none, and the score does not win.
        level.Score = level.star3;
        level.Limit = 1;
        Swap(level);
        AnimationManagerPreFailed preFailed = scene.Get<AnimationManagerPreFailed>();
        Assert.True(preFailed.gameObject.activeSelf);
        Assert.Equal("Clear all blocks", preFailed.GetComponent<PreFailed>().TargetDescription.text);
        Assert.Equal("16", level.TargetText.text);
    }

    /// <summary>
    /// Plays every level from 1 to MaxLevel with the best swap each time. Time passes 2 seconds per
    /// move on timed levels and 0.1 otherwise, and each level must end in Win with its target text
    /// at "0" for blocks or at star1 otherwise.
    /// </summary>
    [Fact]
    public void EveryShippedLevelIsWonByPlayingWell()
    {
        Scene scene = LoggedIn();
        LevelManager level = scene.LevelManager;
        PlayerPrefs.SetInt("FeedbackChoice", -1);
        for (int number = 1; number <= level.LevelDataLogic.MaxLevel; number++)
        {
            scene.KawaiiDataManager.Lifes = 5;
            LevelData data = level.LevelDataLogic.GetLevelData(number);
            // The dialogs before and after the level are marked read, and lives are refilled to 5
            // for each level.
            PlayerPrefs.SetInt("DialogRead_" + data.CharacterEventBefore, 1);
            PlayerPrefs.SetInt("DialogRead_" + data.CharacterEventAfter, 1);
            Play(scene, number);
            while (level.gameStatus == GameState.Playing && level.Limit > 0)
            {
                PlayBestSwap(level);
                scene.RunSeconds(level.limitType == LIMIT.TIME ? 2f : 0.1f);
            }
            Assert.Equal(GameState.Win, level.gameStatus);
            Assert.True(level.MenuComplete.activeSelf);
            Assert.Equal(level.target == Target.BLOCKS ? "0" : level.star1.ToString(), level.TargetText.text);
            // The last level's complete menu stays open for the leaderboard checks below.
            if (number < level.LevelDataLogic.MaxLevel)
            {
                level.MenuComplete.SetActive(false);
            }
        }

        // The last level earns a promo code and stays the reached one.
        scene.Step(2);
        // 25 is the last level. Winning it sends a PromoCodeSet event for level 25 and leaves 25
        // as the reached level.
        Assert.Equal(25, scene.KawaiiDataManager.LatestReachedLevel);
        Assert.Contains(GS.SentRequests, r => r.Data.GetString("eventKey") == "PromoCodeSet" && r.Data.GetInt("level") == 25);
        // Its complete menu lists the level's leaderboard: here only the player's own new score.
        LeadboardObject row = level.MenuComplete.transform.Find("LeadboardRow1").GetComponent<LeadboardObject>();
        Assert.True(row.gameObject.activeSelf);
        Assert.Equal("1 " + level.Score, row.place.text + " " + row.score.text);
    }

    /// <summary>
    /// Gives up on level 2 three times. Only after the third loss does a video finish.
    /// </summary>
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

    /// <summary>
    /// With no lives, the ad button opens the life shop and plays no ad. With lives, it sets a
    /// pending boost, then starts the level with one Packages or Stripes booster on the board.
    /// </summary>
    [Fact]
    public void RewardedVideoStartsTheLevelWithAFreeBooster()
    {
        Scene scene = OnMap();
        LevelManager level = scene.LevelManager;
        int videos = 0;
        scene.TapjoyLogic.OnVideoFinished += () => videos++;
        OpenPlayMenu(scene, 1);

        // Without lives the ad button opens the life shop, as play does, and shows no ad.
        scene.KawaiiDataManager.Lifes = 0;
        scene.Get<AnimationManagerMenuPlay>().PlayWithAd();
        scene.RunSeconds(2f);
        Assert.Equal(0, videos);
        Assert.True(scene.InitScript.LiveShop.gameObject.activeSelf);
        Assert.Equal(GameState.CreateMap, level.gameStatus);
        scene.InitScript.LiveShop.gameObject.SetActive(false);
        scene.KawaiiDataManager.Lifes = 5;

        Assert.True(scene.Get<AnimationManagerMenuPlay>().AdButton.activeSelf);
        // Two steps after the ad the boost is pending. A second later the level is preparing, a
        // life is spent (5 to 4), and the pending flag is cleared.
        scene.Get<AnimationManagerMenuPlay>().PlayWithAd();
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

    /// <summary>
    /// The rainbow is chosen and paid for before play. Dragging it onto a neighbour clears the
    /// rainbow and every item of the neighbour's colour for one move.
    /// </summary>
    [Fact]
    public void ChosenRainbowItemClearsEveryItemOfTheColourItIsSwappedWith()
    {
        Scene scene = OnMap();
        LevelManager level = scene.LevelManager;
        // One colourful bomb is owned, and playing with it spends it (1 to 0).
        scene.KawaiiDataManager.BoostColorful_bomb = 1;
        OpenPlayMenu(scene, 1);
        scene.Get<AnimationManagerMenuPlay>().ChooseRainbow();
        scene.Get<AnimationManagerMenuPlay>().PlayWithBoost();
        Assert.Equal(0, scene.KawaiiDataManager.BoostColorful_bomb);
        scene.Get<AnimationManagerPrePlay>().OnFinished();
        Pattern(level); // no run at start
        TestScene.Call(scene.Get<GameFieldAnim>(), "EndAnimGamField");

        Item rainbow = System.Linq.Enumerable.Single(level.Squares, s => s.Item.Booster == BoostType.Colorful_bomb).Item;
        // The neighbour is left of the rainbow, or right of it when the rainbow sits in column 0.
        Item other = level.GetItem(rainbow.Square.Col == 0 ? 1 : rainbow.Square.Col - 1, rainbow.Square.Row);
        // The expected clears are listed before the drag, while the squares still hold the old
        // items.
        System.Collections.Generic.List<Item> cleared = new System.Collections.Generic.List<Item> { rainbow };
        foreach (Square square in level.Squares)
        {
            if (square.Item.Color == other.Color)
            {
                cleared.Add(square.Item);
            }
        }
        Drag(rainbow, other);
        Assert.Equal(19, level.Limit);
        // Each listed item's square now holds a different item.
        Assert.All(cleared, item => Assert.NotSame(item, item.Square.Item));
    }

    // ---- helpers ----

    /// <summary>A started scene with a named player who has read the first dialog: the map, nothing open.</summary>
    private static Scene OnMap()
    {
        // 1.5 simulated seconds let the scene settle on the map with the stored name and the first
        // dialog read.
        Scene scene = TestScene.Build();
        PlayerPrefs.SetString("UserName", "Mia");
        PlayerPrefs.SetInt("DialogRead_" + ConversationType.FirstStart, 1);
        scene.RunSeconds(1.5f);
        return scene;
    }

    private static Scene LoggedIn()
    {
        Scene scene = TestScene.Build();
        // The server answers device authentication with a user id and display name, and answers
        // every other request empty. Two seconds later the scene must be authenticated.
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
        // A score of 0 keeps the last second from ending as a win.
        scene.LevelManager.Score = 0;
        scene.LevelManager.Limit = 1;
        scene.RunSeconds(1f);
        Assert.Equal(0, scene.LevelManager.Limit);
        // WaitForGiveUp puts the pop-up in the waiting state that GiveUp and Escape act on.
        scene.Get<AnimationManagerPreFailed>().WaitForGiveUp();
    }
}

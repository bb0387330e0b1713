using System.Collections.Generic;
using System.IO;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Level data (shipped files, remote updates), the level map, opening a level from the map.</summary>
public class MapTests
{
    // The markers the map asserts read: the six levels with goals, rewards and dialogs.
    private const int firstLevels = 6;

    // Level 2 as a remote value: a COLLECT goal on a 5x5 grid, 11 moves, 7 coins as reward.
    private const string RemoteLevel2 = "MODE 3§SIZE 5/5§LIMIT 0/11§COLOR LIMIT 3§STARS 10/20/30§REWARDS 9/7§DIALOG 0/0§COLLECT ITEMS 1/2"
        + "§1:0:0 1:0:0 1:0:0 1:0:0 1:0:0§1:0:0 1:0:0 1:0:0 1:0:0 1:0:0§1:0:0 1:0:0 1:0:0 1:0:0 1:0:0§1:0:0 1:0:0 1:0:0 1:0:0 1:0:0§0:0:0 1:0:0 1:0:0 1:0:0 0:0:0";

    [Fact]
    public void ShippedLevelsParseToTheirValues()
    {
        Scene scene = TestScene.Started();
        LevelDataLogic levels = scene.LevelManager.LevelDataLogic;

        // Levels 7 to 25 are plain score levels; the map has a marker for each.
        Assert.Equal(25, levels.MaxLevel);
        Assert.Null(levels.GetLevelData(26));
        Assert.NotNull(marker(scene, 25));
        Assert.Null(marker(scene, 26));

        LevelData five = levels.GetLevelData(5);
        Assert.Equal(Target.BLOCKS, five.Target);
        Assert.Equal(LIMIT.MOVES, five.LimitType);
        Assert.Equal(30, five.Limit);
        Assert.Equal(5, five.ColorLimit);
        Assert.True(five.FillLevelOnStart);
        Assert.Equal(new[] { 2000, 3500, 5000 }, new[] { five.Star1, five.Star2, five.Star3 });
        Assert.Equal(BoostType.None, five.RewardType);
        Assert.Equal(ConversationType.IntroductionBarriers, five.CharacterEventBefore);
        Assert.Equal(8, five.MaxCols);
        Assert.Equal(64, five.LevelSquaresFile.Length);
        Assert.Equal(SquareTypes.EMPTY, five.LevelSquaresFile[0].Block);
        Assert.Equal(SquareTypes.BLOCK, five.LevelSquaresFile[2 * 8 + 2].Block);

        LevelData two = levels.GetLevelData(2);
        Assert.Equal(LIMIT.TIME, two.LimitType);
        Assert.Equal(90, two.Limit);
        Assert.True(two.LockedExtraMovesBooster);
        Assert.False(two.LockedHandsBooster);

        LevelData four = levels.GetLevelData(4);
        Assert.Equal(BoostType.Coins, four.RewardType);
        Assert.Equal(50, four.RewardAmount);
        Assert.Equal(SquareTypes.NONE, four.LevelSquaresFile[0].Block);

        // "REWARDS 8/0" and "DIALOG 0/0" leave levels 1 and 2 out.
        Assert.Equal(new[] { 3, 4, 5, 6 }, levels.GetLevelsWithSpecialEvents().ConvertAll(l => l.LevelNumber));
    }

    [Fact]
    public void RemoteLevelReplacesTheLevelAndIsReadBackByTheNextStart()
    {
        string folder = TestScene.NewDataFolder();
        Scene first = SceneBuilder.Build(folder);
        first.RunSeconds(2f);
        LevelData two = first.LevelManager.LevelDataLogic.GetLevelData(2);

        RemoteSettings.SetString("LevelData2", RemoteLevel2);
        RemoteSettings.SetString("LevelData26", RemoteLevel2);
        RemoteSettings.CallOnUpdate();

        // Replaced in place: the object others hold has the new values.
        Assert.Same(two, first.LevelManager.LevelDataLogic.GetLevelData(2));
        Assert.Equal(Target.COLLECT, two.Target);
        Assert.Equal(LIMIT.MOVES, two.LimitType);
        Assert.Equal(11, two.Limit);
        Assert.Equal(BoostType.Coins, two.RewardType);
        Assert.Equal(2, (int)two.CollectItems[1]);
        Assert.Equal(RemoteLevel2.Replace("§", "\n"), first.KawaiiDataManager.GetUpdatedLevelData(2));
        // An ingredient level takes its new ingredients with their counts.
        RemoteSettings.SetString("LevelData3", "MODE 2§LIMIT 0/9§COLLECT COUNT 4/5§COLLECT ITEMS 1/2");
        RemoteSettings.CallOnUpdate();
        Assert.Equal(new[] { 4, 5 }, first.LevelManager.LevelDataLogic.GetLevelData(3).IngrCountTarget);
        Assert.Equal(new[] { (Ingredients)1, (Ingredients)2 }, first.LevelManager.LevelDataLogic.GetLevelData(3).IngrTarget);
        // No level is added beyond the shipped ones.
        Assert.Equal(25, first.LevelManager.LevelDataLogic.MaxLevel);
        Assert.Equal(string.Empty, first.KawaiiDataManager.GetUpdatedLevelData(26));

        Scene second = SceneBuilder.Build(folder);
        second.RunSeconds(2f);

        LevelData stored = second.LevelManager.LevelDataLogic.GetLevelData(2);
        Assert.Equal(Target.COLLECT, stored.Target);
        Assert.Equal(11, stored.Limit);
        Assert.Equal(5, stored.MaxCols);
        Assert.Equal(SquareTypes.NONE, stored.LevelSquaresFile[24].Block);
        // The map's goal icon of level 2 follows: COLLECT (3) is sprite 4.
        MapTargetIcon icon = marker(second, 2).Find("TargetIcon").GetComponent<MapTargetIcon>();
        Assert.Same(icon.targetSprite[4], icon.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void UnreadableLevelTextKeepsTheShippedLevel()
    {
        Scene scene = SceneBuilder.Build(TestScene.NewDataFolder());
        // A stored update that does not parse: the shipped file is read instead.
        scene.KawaiiDataManager.AddUpdatedLevelData(3, "MODE 0\nLIMIT 0/x");
        scene.RunSeconds(2f);
        LevelData three = scene.LevelManager.LevelDataLogic.GetLevelData(3);
        Assert.Equal(25, three.Limit);
        Assert.Equal(BoostType.Stripes, three.RewardType);

        // A remote value with three COLLECT values throws: level 4 stays and nothing is stored.
        RemoteSettings.SetString("LevelData4", "MODE 3§LIMIT 0/9§COLLECT ITEMS 1/2/3");
        RemoteSettings.CallOnUpdate();
        Assert.Equal(25, scene.LevelManager.LevelDataLogic.GetLevelData(4).Limit);
        Assert.Equal(string.Empty, scene.KawaiiDataManager.GetUpdatedLevelData(4));

        // A shipped level file that does not parse is skipped, and the next one still loads.
        string shipped = Engine.ResourcesFolder;
        string copy = Path.Combine(TestScene.NewDataFolder(), "Resources");
        foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file.Replace(shipped, copy)));
            File.Copy(file, file.Replace(shipped, copy));
        }
        File.WriteAllText(Path.Combine(copy, "Levels", "26.txt"), "MODE 0\nLIMIT 0/x");
        File.Copy(Path.Combine(copy, "Levels", "1.txt"), Path.Combine(copy, "Levels", "27.txt"));
        Engine.ResourcesFolder = copy;
        try
        {
            scene = TestScene.Started();
            Assert.Null(scene.LevelManager.LevelDataLogic.GetLevelData(26));
            Assert.Equal(20, scene.LevelManager.LevelDataLogic.GetLevelData(27).Limit);
        }
        finally
        {
            Engine.ResourcesFolder = shipped;
        }
    }

    [Fact]
    public void MapShowsNumbersGoalsStarsAndLocks()
    {
        Scene scene = SceneBuilder.Build(TestScene.NewDataFolder());
        scene.KawaiiDataManager.LatestReachedLevel = 3;
        scene.KawaiiDataManager.AddLevelStars(1, 3);
        scene.KawaiiDataManager.AddLevelStars(2, 1);
        scene.RunSeconds(2f);

        Assert.Equal(new[] { "111-", "100-", "000-", "000L", "000L", "000L" }, markerStates(scene));
        Assert.Equal("4", marker(scene, 4).Find("Number").GetComponent<MapLevelNumber>().LevelNumber.text);
        // Goal icons: a time limit is sprite 0, otherwise the goal + 1 (level 5 BLOCKS: 2).
        Assert.Equal(new[] { 1, 0, 1, 1, 2, 0 }, iconIndexes(scene));

        // A refresh (as after a win or the server's stars) shows the new values.
        scene.KawaiiDataManager.AddLevelStars(3, 2);
        scene.KawaiiDataManager.LatestReachedLevel = 5;
        scene.LevelsMap.Reset();
        Assert.Equal(new[] { "111-", "100-", "110-", "000-", "000-", "000L" }, markerStates(scene));
        Assert.Equal(5, scene.LevelsMap.GetLastestReachedLevel());
    }

    [Fact]
    public void RewardOrbShowsUntilTheRewardIsRecorded()
    {
        Scene scene = SceneBuilder.Build(TestScene.NewDataFolder());
        List<object> rewarded = new List<object>();
        GS.ServerHandler = (kind, data) =>
        {
            if (kind == "DeviceAuthenticationRequest")
            {
                return new GSRequestData().Add("userId", "u1").Add("displayName", "Mia");
            }
            if (kind == "LeaderboardsEntriesRequest" && data.JSON.Contains("LevelsRewarded"))
            {
                return new GSRequestData().Add("LevelsRewarded", rewarded);
            }
            return new GSRequestData();
        };
        scene.RunSeconds(2f);
        Assert.True(scene.ConnectionManager.IsAuthenticated);

        // Levels 3, 4, 6 have a reward (blue), level 5 only an unread dialog (red).
        Assert.Equal(new[] { null, null, "LevelRewardOrbBlue", "LevelRewardOrbBlue", "LevelRewardOrbRed", "LevelRewardOrbBlue" }, orbs(scene));

        // The server reports levels 3 and 4 rewarded: level 4's orb goes, level 3 still has its dialog.
        rewarded.Add(new Dictionary<string, object> { { "Level", 3 } });
        rewarded.Add(new Dictionary<string, object> { { "Level", 4 } });
        scene.NetworkManager.DataManager.GetLevelRewardData();
        scene.Step();
        Assert.True(scene.KawaiiDataManager.LevelAlreadyRewarded(4));
        Assert.Equal(new[] { null, null, "LevelRewardOrbRed", null, "LevelRewardOrbRed", "LevelRewardOrbBlue" }, orbs(scene));

        // Level 3's dialog read, level 6's reward recorded (its dialog after is still unread).
        PlayerPrefs.SetInt("DialogRead_" + ConversationType.IntroductionBoostStripes, 1);
        scene.NetworkManager.DataManager.SetLevelRewardAchieved(6);
        scene.LevelManager.ReCheckRewardMarkers();
        Assert.Equal(new[] { null, null, null, null, "LevelRewardOrbRed", "LevelRewardOrbRed" }, orbs(scene));
    }

    [Fact]
    public void TapOnAnUnlockedLevelOpensThePlayMenuWithThatLevel()
    {
        Scene scene = returningPlayer();
        scene.KawaiiDataManager.LatestReachedLevel = 2;
        scene.KawaiiDataManager.AddLevelScore(2, 1234);
        Assert.True(scene.MapCamera.ReceiveInput);

        scene.LevelsMap.OnLevelTapped(2);
        scene.Step();

        Assert.True(scene.MenuPlay.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("OpenLevel"));
        LevelManager level = scene.LevelManager;
        Assert.Equal(2, level.currentLevel);
        Assert.Equal(LIMIT.TIME, level.limitType);
        Assert.Equal(90, level.Limit);
        Assert.Equal(Target.SCORE, level.target);
        Assert.Equal(new[] { 1500, 3000, 4500 }, new[] { level.star1, level.star2, level.star3 });
        Assert.True(level.FillLevelOnStart);
        Assert.Equal(64, level.Squares.Length);
        Assert.NotNull(level.GetItem(7, 7));
        // OnLevelLoaded: the HUD's label shows the time sprite.
        MovesLabel label = scene.Get<MovesLabel>();
        Assert.Same(label.sprites[1], label.GetComponent<Image>().sprite);
        // The menu's number and the player's best score.
        Assert.Equal("2", scene.MenuPlay.GetComponentInChildren<LevelTextScript>().LevelText.text);
        Assert.Equal("1234", scene.MenuPlay.transform.Find("Offlineleadboard/Slot/Score").GetComponent<Text>().text);
        // The open menu takes the map camera's input until it closes.
        Assert.False(scene.MapCamera.ReceiveInput);
        scene.MenuPlay.SetActive(false);
        Assert.True(scene.MapCamera.ReceiveInput);
        Assert.Equal(0, MCInputHandler.OpenViewCounter);
    }

    [Fact]
    public void LockedLevelOpenViewOrTouchOnUiLeavesThePlayMenuShut()
    {
        Scene scene = returningPlayer();

        scene.LevelsMap.OnLevelTapped(2);
        Assert.False(scene.MenuPlay.activeSelf);

        GameObject shop = scene.View("GemsShop");
        shop.SetActive(true);
        scene.LevelsMap.OnLevelTapped(1);
        Assert.False(scene.MenuPlay.activeSelf);
        shop.SetActive(false);

        GameObject settings = scene.View("Settings");
        settings.SetActive(true);
        scene.LevelsMap.OnLevelTapped(1);
        Assert.False(scene.MenuPlay.activeSelf);
        settings.SetActive(false);

        EventSystem.current.PointerOverUI = true;
        scene.LevelsMap.OnLevelTapped(1);
        Assert.False(scene.MenuPlay.activeSelf);
        Assert.False(PlayerPrefs.HasKey("OpenLevel"));

        EventSystem.current.PointerOverUI = false;
        scene.LevelsMap.OnLevelTapped(1);
        Assert.True(scene.MenuPlay.activeSelf);
    }

    /// <summary>Started offline as a player with a name who has read the first dialog: no view open.</summary>
    private static Scene returningPlayer()
    {
        Scene scene = SceneBuilder.Build(TestScene.NewDataFolder());
        PlayerPrefs.SetString("UserName", "Mia");
        PlayerPrefs.SetInt("DialogRead_" + ConversationType.FirstStart, 1);
        scene.RunSeconds(2f);
        Assert.Equal(0, MCInputHandler.OpenViewCounter);
        return scene;
    }

    private static Transform marker(Scene scene, int level)
    {
        return scene.LevelsMap.transform.Find("Level" + level);
    }

    /// <summary>Per marker: "1"/"0" for Star1..Star3 shown, then "L" when locked.</summary>
    private static string[] markerStates(Scene scene)
    {
        string[] states = new string[firstLevels];
        for (int n = 1; n <= states.Length; n++)
        {
            Transform m = marker(scene, n);
            for (int s = 1; s <= 3; s++)
            {
                states[n - 1] += m.Find("Star" + s).gameObject.activeSelf ? "1" : "0";
            }
            states[n - 1] += m.Find("Lock").gameObject.activeSelf ? "L" : "-";
        }
        return states;
    }

    private static int[] iconIndexes(Scene scene)
    {
        int[] indexes = new int[firstLevels];
        for (int n = 1; n <= indexes.Length; n++)
        {
            MapTargetIcon icon = marker(scene, n).Find("TargetIcon").GetComponent<MapTargetIcon>();
            indexes[n - 1] = System.Array.IndexOf(icon.targetSprite, icon.GetComponent<SpriteRenderer>().sprite);
        }
        return indexes;
    }

    /// <summary>Per marker: the orb's animation while the orb is shown, else null.</summary>
    private static string[] orbs(Scene scene)
    {
        string[] states = new string[firstLevels];
        for (int n = 1; n <= states.Length; n++)
        {
            Transform orb = marker(scene, n).Find("RewardOrb");
            states[n - 1] = orb.gameObject.activeSelf ? orb.GetComponent<Animator>().CurrentState : null;
        }
        return states;
    }
}

/*
 * Runs the scene against a scripted server handler that answers each request by its event key or
 * leaderboard name, then checks how local and server data are merged and which events reach the
 * server. The online helper logs the device in as "me" and hands every other request to a per-test
 * function; board puts rows under the board's own name and script wraps values under "scriptData".
 * Local state is mostly set after building the scene and before running it, so the login sync sees
 * it. Offline-then-online tests quit the first scene and build a second on the same folder, and
 * sent filters the recorded requests by event key to show what was pushed.
 */
using System;
using System.Collections.Generic;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Progress sync, booster sync, players on the map, level leaderboard, and the
/// gem balance, answered through the GameSparks stand-in's server handler.
/// </summary>
public class ServerDataTests
{
    [Fact]
    public void LoginMergesProgressWithTheServer()
    {
        Scene scene = online(TestScene.NewDataFolder(), name =>
        {
            switch (name)
            {
                // The server's level 5 is above the local 3, so the local value becomes 5 and no
                // LevelSetHighest is sent.
                case "HighestLevel": return board(name, row("Level", 5));
                // Stars merge per level to the higher value: level 1 keeps the local 3 and sends
                // it, level 2 takes the server's 3 and sends nothing, level 3 exists only locally
                // and sends 2, giving 3, 3, 2.
                case "LevelStars": return board(name, row("Level", 1, "Stars", 1), row("Level", 2, "Stars", 3));
                case "LevelsRewarded": return board(name, row("Level", 2));
            }
            return null;
        });
        KawaiiDataManager data = scene.KawaiiDataManager;
        // Set before running, so the login sync compares these local values with the server's.
        data.LatestReachedLevel = 3;
        data.AddLevelStars(1, 3);
        data.AddLevelStars(2, 1);
        data.AddLevelStars(3, 2);
        scene.RunSeconds(2f);

        Assert.True(scene.ConnectionManager.IsAuthenticated);
        Assert.Equal(5, data.LatestReachedLevel);
        Assert.Equal(new[] { 3, 3, 2 }, new[] { data.GetLevelStars(1), data.GetLevelStars(2), data.GetLevelStars(3) });
        Assert.Equal(new[] { "1:3", "3:2" }, sent("StarsSet").ConvertAll(r => r.GetString("Level") + ":" + r.GetString("Stars")));
        Assert.Empty(sent("LevelSetHighest"));
        Assert.True(data.LevelAlreadyRewarded(2));
        // The flag is 1 because online sets it before the start.
        Assert.Equal(1, PlayerPrefs.GetInt("DialogRead_FirstStart"));
        // The map shows the merged values.
        Assert.True(scene.LevelsMap.transform.Find("Level2/Star3").gameObject.activeSelf);
        // The merged level 5 unlocks marker 5, while marker 6 stays locked.
        Assert.False(scene.LevelsMap.transform.Find("Level5/Lock").gameObject.activeSelf);
        Assert.True(scene.LevelsMap.transform.Find("Level6/Lock").gameObject.activeSelf);
    }

    [Fact]
    public void LowerServerLevelGetsTheLocalOne()
    {
        // The server's level 2 is below the local 4, so the local value is kept and sent.
        Scene scene = online(TestScene.NewDataFolder(), name => name == "HighestLevel" ? board(name, row("Level", 2)) : null);
        scene.KawaiiDataManager.LatestReachedLevel = 4;
        scene.RunSeconds(2f);

        Assert.Equal(4, scene.KawaiiDataManager.LatestReachedLevel);
        Assert.Equal(new[] { "4" }, sent("LevelSetHighest").ConvertAll(r => r.GetString("Level")));
    }

    [Fact]
    public void OfflineBoosterChangesArePushedOnTheNextBoosterGet()
    {
        string folder = TestScene.NewDataFolder();
        Scene offline = SceneBuilder.Build(folder);
        // This first start runs with a named player but without the online helper's handler.
        PlayerPrefs.SetString("UserName", "Mia");
        offline.RunSeconds(2f);
        offline.KawaiiDataManager.BoostBomb = 3;
        // Spending from 3 to 2 flags Bomb as changed offline and sends nothing.
        offline.InitScript.SpendBoost(BoostType.Bomb);
        Assert.Equal(2, offline.KawaiiDataManager.BoostBomb);
        Assert.True(offline.KawaiiDataManager.GetValueChangesWhileOffline("Bomb"));
        Assert.Empty(sent("BoosterSet"));
        Engine.SendApplicationQuit();

        bool failSet = false;
        // The server holds 9 bombs and 4 hands, which the flagged local count must override.
        GSData boosters = script("playerBoosterData", new GSRequestData().Add("Boost:Bomb", 9).Add("Boost:Hand", 4));
        Scene scene = online(folder, name =>
        {
            if (name == "BoosterGet") return boosters;
            // failSet is flipped later so that BoosterSet answers with an error field.
            if (name == "BoosterSet" && failSet) return new GSRequestData().Add("error", "down");
            return null;
        });
        scene.RunSeconds(2f);

        // Flagged: the local counts stay and are sent; the success clears the flags.
        Assert.Equal(2, scene.KawaiiDataManager.BoostBomb);
        Assert.NotEmpty(sent("BoosterSet"));
        // Every BoosterSet sent carries the local 2, not the server's 9.
        Assert.All(sent("BoosterSet"), r => Assert.Equal("2", r.GetString("Boost_Bomb")));
        Assert.False(scene.KawaiiDataManager.GetValueChangesWhileOffline("Bomb"));

        // Not flagged: the server's counts are taken.
        scene.NetworkManager.DataManager.GetBoosterData();
        scene.Step();
        Assert.Equal(9, scene.KawaiiDataManager.BoostBomb);
        Assert.Equal(4, scene.KawaiiDataManager.BoostHand);

        // A change the server refuses is flagged again.
        failSet = true;
        // With BoosterSet answering an error, the spent hand stays flagged as changed offline.
        scene.InitScript.SpendBoost(BoostType.Hand);
        scene.Step();
        Assert.True(scene.KawaiiDataManager.GetValueChangesWhileOffline("Hand"));
    }

    [Fact]
    public void RandomPlayersWithIdAndLevelStandOnTheMap()
    {
        Scene scene = online(TestScene.NewDataFolder(), randomPlayers);
        scene.RunSeconds(2f);

        // Slots 1 and 4: at the markers of levels 3 and 5, with the slots' pictures.
        Transform avatars = scene.LevelsMap.transform.Find("Avatars");
        // Three avatars: slots 1 and 4 as players, plus the player's own.
        Assert.Equal(3, avatars.childCount);
        List<FriendData> friends = scene.NetworkManager.FriendsManager.RandomFriends;
        // The list keeps slot order and skips slot 2 (no level) and slot 3 (no id).
        Assert.Equal(new[] { "p1", "p4", "me" }, friends.ConvertAll(f => f.UserID));
        int[] levels = { 3, 5 };
        // Each avatar's picture index equals its slot number.
        int[] pictures = { 1, 4 };
        for (int i = 0; i < 2; i++)
        {
            Transform avatar = avatars.GetChild(i);
            Assert.Same(friends[i].Avatar, avatar.gameObject);
            Assert.Equal(scene.LevelsMap.transform.Find("Level" + levels[i]).position, avatar.position);
            Assert.Same(scene.InitScript.RandomFriendsSprites[pictures[i]], avatar.GetComponentInChildren<Image>().sprite);
        }

        // Her own avatar stands at the level she has reached, after a won level too.
        Assert.Equal(scene.LevelsMap.transform.Find("Level1").position, avatars.GetChild(2).position);
        // After winning level 1 and pressing Next, two steps move the own avatar to marker 2.
        TestScene.Play(scene, 1);
        TestScene.Win(scene.LevelManager);
        scene.Get<AnimationManagerMenuComplete>().Next();
        scene.Step(2);
        Assert.Equal(scene.LevelsMap.transform.Find("Level2").position, avatars.GetChild(2).position);
    }

    [Fact]
    public void PlayMenuShowsTheLevelLeaderboard()
    {
        Scene scene = online(TestScene.NewDataFolder(), name =>
        {
            // Level 1 has two rows; the second has an empty name, which shows as "Anonymous".
            if (name == "Scores.Level.1")
                return new GSRequestData().Add("data", new List<object>
                {
                    row("userId", "p1", "userName", "Ann", "rank", 1, "Score", 900),
                    row("userId", "p4", "userName", "", "rank", 2, "Score", 300),
                });
            // Level 2: no rows on the board ("data"); the player's own score (read by board name) is 700.
            if (name == "Scores.Level.2")
                return new GSRequestData().Add("data", new List<object>()).Add(name, new List<object> { row("Score", 700) });
            // Any other name falls through to randomPlayers, so the players and their pictures
            // load as on the map.
            return randomPlayers(name);
        });
        // The local 500 for level 1 fills the own row, placed after the board's rows.
        scene.KawaiiDataManager.AddLevelScore(1, 500);
        scene.KawaiiDataManager.LatestReachedLevel = 2;
        scene.RunSeconds(2f);

        scene.LevelsMap.OnLevelTapped(1);
        scene.Step(2);

        Assert.True(scene.MenuPlay.activeSelf);
        Assert.Equal(new[] { "p1", "p4", "me" }, scene.NetworkManager.leadboardList.ConvertAll(r => r.userID));
        Assert.Equal(new[] { "1 Ann 900", "2 Anonymous 300", "1 Mia 500" }, rows(scene));
        LeadboardObject own = scene.MenuPlay.transform.Find("LeadboardRow3").GetComponent<LeadboardObject>();
        // The own row is marked red with picture 0, while p1's row uses picture 1 from its slot.
        Assert.Equal(Color.red, own.playerName.color);
        Assert.Same(scene.InitScript.RandomFriendsSprites[0], own.icon.sprite);
        Assert.Same(scene.InitScript.RandomFriendsSprites[1], scene.MenuPlay.transform.Find("LeadboardRow1").GetComponent<LeadboardObject>().icon.sprite);

        // No local score: the own row comes from the server's; no rows of level 1 stay.
        scene.MenuPlay.SetActive(false);
        // Closing the menu and tapping level 2 must replace level 1's rows, not add to them.
        scene.LevelsMap.OnLevelTapped(2);
        scene.Step(3);
        // With no local score, the server's 700 fills the own row and is also stored locally.
        Assert.Equal(new[] { "1 Mia 700" }, rows(scene));
        Assert.Equal(700, scene.KawaiiDataManager.GetLevelScore(2));
    }

    [Fact]
    public void ServerBalanceIsShownAndSpendingIsSent()
    {
        Scene scene = online(TestScene.NewDataFolder(), name => name == "GemsGet" ? script("playerGems", 120) : null);
        scene.RunSeconds(2f);

        Assert.Equal(120, scene.KawaiiDataManager.Gems);
        Assert.Equal("120", scene.CanvasMap.transform.Find("Gems").GetComponent<AnimationManagerGems>().GemsText.text);

        scene.View("BoostShop").SetActive(true);
        // BuyBoost succeeds, 120 minus 30 leaves 90, and the spend is sent as one GemsSpend of 30.
        Assert.True(scene.View("BoostShop").GetComponent<AnimationManagerBoostShop>().BuyBoost(BoostType.Bomb, 30, 1));
        scene.Step();

        Assert.Equal(90, scene.KawaiiDataManager.Gems);
        Assert.Equal(new[] { "30" }, sent("GemsSpend").ConvertAll(r => r.GetString("Amount")));
    }

    [Fact]
    public void GemsChangedOfflineAreSentAfterARestartBeforeTheBalanceIsRead()
    {
        Scene offline = TestScene.Started();
        offline.KawaiiDataManager.Gems = 30;
        // Locally 30 − 5 + 2 = 27, a net change of −3, and nothing is sent while offline.
        offline.InitScript.SpendGems(5);
        offline.InitScript.AddGems(2);
        Assert.Empty(sent("GemsSpend"));
        Engine.SendApplicationQuit();

        // The server holds 30 until the spend reaches it.
        Scene scene = online(offline.DataFolder, name => name == "GemsGet" ? script("playerGems", sent("GemsSpend").Count > 0 ? 27 : 30) : null);
        // The net −3 goes out as one GemsSpend of 3 with no GemsAdd; the handler answers 27 only
        // once a spend is recorded, so reading 27 proves the spend was sent before the balance was
        // read.
        scene.RunSeconds(2f);

        Assert.Equal(new[] { "3" }, sent("GemsSpend").ConvertAll(r => r.GetString("Amount")));
        Assert.Empty(sent("GemsAdd"));
        Assert.Equal(27, scene.KawaiiDataManager.Gems);
        Assert.Equal(0, scene.KawaiiDataManager.GemsChangeWhileOffline);
    }

    // ---- the server ----

    /// <summary>
    /// The scene on that folder, with a named player, and a server that logs the device in as "me"
    /// and answers each request by its event key or board name (null: an empty answer).
    /// </summary>
    private static Scene online(string folder, Func<string, GSData> answer)
    {
        Scene scene = SceneBuilder.Build(folder);
        // Set after building and before running, so the start sees a named player who has read the
        // first dialog.
        PlayerPrefs.SetString("UserName", "Mia");
        PlayerPrefs.SetInt("DialogRead_FirstStart", 1);
        GS.ServerHandler = (kind, data) =>
        {
            if (kind == "DeviceAuthenticationRequest")
                return new GSRequestData().Add("userId", "me").Add("displayName", "Mia");
            // The name is the event key, else the leaderboard short code, else the first entry of
            // a "leaderboards" list.
            string name = data.GetString("eventKey") ?? data.GetString("leaderboardShortCode");
            if (name == null && data.BaseData.ContainsKey("leaderboards"))
                name = ((List<string>)data.BaseData["leaderboards"])[0];
            // A missing name or a null answer becomes an empty GSRequestData, so no request is
            // answered with null.
            return (name == null ? null : answer(name)) ?? new GSRequestData();
        };
        return scene;
    }

    private static GSData randomPlayers(string name)
    {
        if (name != "RandomPlayersGet")
            return null;
        // Slot 2 has no level, slot 3 no id: only 1 and 4 are players; slot 5 is the player herself.
        return script("Friend1PlayerId", "p1", "Friend1LevelData", new List<object> { row("Level", 3) },
            "Friend2PlayerId", "p2",
            "Friend3LevelData", new List<object> { row("Level", 2) },
            "Friend4PlayerId", "p4", "Friend4LevelData", new List<object> { row("Level", 5) },
            "Friend5PlayerId", "me", "Friend5LevelData", new List<object> { row("Level", 1) });
    }

    private static GSData script(params object[] keysAndValues)
    {
        // The keys and values become one row placed under "scriptData".
        return new GSRequestData().Add("scriptData", row(keysAndValues));
    }

    private static GSData board(string name, params GSData[] rows)
    {
        return new GSRequestData().Add(name, new List<object>(rows));
    }

    private static GSRequestData row(params object[] keysAndValues)
    {
        GSRequestData data = new GSRequestData();
        // Pairs are read two at a time, so the array must hold an even count of items with a
        // string at each even index.
        for (int i = 0; i < keysAndValues.Length; i += 2)
        {
            data.Add((string)keysAndValues[i], keysAndValues[i + 1]);
        }
        return data;
    }

    /// <summary>The fields of every LogEvent with that key that reached the server.</summary>
    private static List<GSData> sent(string eventKey)
    {
        // Only requests with this event key are kept; requests without an event key drop out.
        return GS.SentRequests.FindAll(r => r.Data.GetString("eventKey") == eventKey).ConvertAll(r => r.Data);
    }

    /// <summary>"place name score" of each shown leaderboard row of the play menu.</summary>
    private static List<string> rows(Scene scene)
    {
        List<string> shown = new List<string>();
        foreach (Transform child in scene.MenuPlay.transform)
        {
            LeadboardObject row = child.GetComponent<LeadboardObject>();
            // Hidden rows are skipped, so rows left inactive from an earlier level are not
            // counted.
            if (row != null && child.gameObject.activeSelf)
                shown.Add(row.place.text + " " + row.playerName.text + " " + row.score.text);
        }
        return shown;
    }
}

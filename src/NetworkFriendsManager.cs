/*
 * Fills the level map's friend markers and the per-level leaderboard from the backend, in one of
 * two modes. Facebook mode applies when a FacebookManager exists and FB.IsLoggedIn, and keeps its
 * friends in FacebookManager.Friends; otherwise backend-chosen random players are kept in
 * RandomFriends. LevelManager events drive the work: entering map state places friends at their
 * levels, and the play and complete menus start a coroutine that waits for a session, then loads
 * the leaderboard of the level stored under "OpenLevel". Fetching friends first clears the
 * previous list and destroys its avatars. Leaderboard rows are merged by user ID into
 * NetworkManager.Instance.leadboardList and then shown, with the player's own row added when it is
 * missing.
 */
using GameSparks;
using GameSparks.Api.Requests;
using GameSparks.Api.Messages;
using System.Collections.Generic;
using System.Collections;
using Facebook.Unity;
using System;
using UnityEngine;

public partial class NetworkFriendsManager
{
    /// <summary>
    /// Gateway for friend and leaderboard requests; the null checks below guard every call on it.
    /// </summary>
    GameSparksFriendsManager friendsManager;
    /// <summary>
    /// Random players used when Facebook is not logged in; getFriendsRandom clears and refills it.
    /// </summary>
    public List<FriendData> RandomFriends;

    /// <summary>
    /// Subscribes to static LevelManager events, so map and menu changes trigger placement and
    /// leaderboard loads without any other call.
    /// </summary>
    public NetworkFriendsManager()
    {
        friendsManager = new GameSparksFriendsManager();
        RandomFriends = new List<FriendData>();

        LevelManager.OnMapState += placeFriendsPositionsOnMap;
        LevelManager.OnMenuPlay += getLeadboardOnLevel;
        LevelManager.OnMenuComplete += getLeadboardOnLevel;
    }

    /// <summary>
    /// The mode follows the current Facebook login, so only that mode's list is cleared here.
    /// </summary>
    public void RemoveFriendsFromMap()
    {
        if (FacebookManager.Instance != null && FB.IsLoggedIn)
        {
            removeFriendsFromMapFacebook();
        }
        else
        {
            removeFriendsFromMapRandom();
        }
        
    }

    /// <summary>
    /// Without a session nothing happens. Each fetch replaces its mode's list and then places the
    /// players on the map.
    /// </summary>
    public void GetFriends()
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        if (friendsManager != null)
        {
            if (FacebookManager.Instance != null && FB.IsLoggedIn)
            {
                getFriendsFacebook();
            }
            else
            {
                getFriendsRandom();
            }
        }
    }

    void getLeadboardOnLevel()
    {
        // LevelManager.Instance hosts the coroutine, so it must exist when a menu event fires.
        LevelManager.Instance.StartCoroutine(GetLeadboardCor());
    }

    private void getFriendsFacebook()
    {
        Debug.LogError("Getting facebook friends...");
        friendsManager.GetFriendsFacebook((dic) =>
        {
            Debug.LogError("Friends count: " + dic.Count);
            RemoveFriendsFromMap();
            // The random players of a device login leave the map too.
            removeFriendsFromMapRandom();
            // The player is added first, so the list holds the player followed by every friend in
            // the reply except the player.
            FacebookManager.Instance.AddFriend(FacebookManager.Instance.GetCurrentUserAsFriend());

            foreach (var item in dic)
            {
                // The dictionary key is the Facebook ID and the value is the backend user ID. The
                // player's own row of the social leaderboard is already in the list.
                if (NetworkManager.Instance.IsYou(item.Value))
                    continue;
                FacebookManager.Instance.AddFriend(new FriendData { FacebookID = item.Key, UserID = item.Value });
            }

            // Pictures are requested before placement; placement then sets levels on the same
            // FriendData objects.
            FacebookManager.Instance.GetFriendsPicture();
            placeFriendsPositionsOnMap();
        });
    }
    private void getFriendsRandom()
    {
        Debug.LogError("Getting random friends...");
        // While Facebook is not logged in, RemoveFriendsFromMap clears RandomFriends, so the new
        // players replace the old ones instead of adding to them.
        friendsManager.GetFriendsRandom((friends) =>
        {
            Debug.LogError("Friends count: " + friends.Count);
            RemoveFriendsFromMap();

            RandomFriends.AddRange(friends);

            placeFriendsPositionsOnMap();
        });
    }

    private void placeFriendsPositionsOnMap()
    {
        // Also the OnMapState handler; nothing is placed without a session.
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        if (friendsManager != null)
        {
            if (FacebookManager.Instance != null && FB.IsLoggedIn)
            {
                placeFriendsPositionsOnMapFacebook();
            }
            else
            {
                placeFriendsPositionsOnMapRandom();
            }

        }
    }

    private void placeFriendsPositionsOnMapFacebook()
    {
        // Each reply entry pairs a user ID (Key) with a level (Value). Entries with no matching
        // friend are skipped, and so is the player's own entry. The player's level is then taken
        // from the device.
        friendsManager.PlaceFriendsPositionsOnMapFacebook((list) =>
        {
            foreach (var item in list)
            {
                FriendData friend = FacebookManager.Friends.Find(bk => bk.UserID == item.Key && bk.UserID != NetworkManager.Instance.UserID);
                if (friend != null)
                {
                    friend.Level = item.Value;
                }
            }

            setYourLevel(FacebookManager.Friends);
            NetworkManager.Instance.FriendsOnMapLoaded();
        });
    }
    private void placeFriendsPositionsOnMapRandom()
    {
        // With no random players nothing is placed and FriendsOnMapLoaded is not called.
        if (RandomFriends == null || RandomFriends.Count == 0)
            return;

        setRandomFriendsPicture();
        setYourLevel(RandomFriends);
        NetworkManager.Instance.FriendsOnMapLoaded();
    }

    /// <summary>
    /// The player's own entry stands at the level she has reached, which a won level raises.
    /// </summary>
    private void setYourLevel(List<FriendData> friends)
    {
        FriendData you = friends.Find(bk => NetworkManager.Instance.IsYou(bk.UserID));
        if (you != null)
        {
            // The local value overrides any level the server reported for the player.
            you.Level = KawaiiDataManager.Instance.LatestReachedLevel;
        }
    }

    private void setRandomFriendsPicture()
    {
        for (int i = 0; i < RandomFriends.Count; i++)
        {
            if (NetworkManager.Instance.IsYou(RandomFriends[i].UserID))
                continue;

            // Sprite indices 1 to 5 pick the slot with the same number; any other value, 0
            // included, picks slot 6, so RandomFriendsSprites needs at least seven entries. The
            // player's own entry keeps its current picture.
            switch (RandomFriends[i].RandomSpriteIndex)
            {
                case 1:
                    RandomFriends[i].Picture = InitScript.Instance.RandomFriendsSprites[1];
                    break;
                case 2:
                    RandomFriends[i].Picture = InitScript.Instance.RandomFriendsSprites[2];
                    break;
                case 3:
                    RandomFriends[i].Picture = InitScript.Instance.RandomFriendsSprites[3];
                    break;
                case 4:
                    RandomFriends[i].Picture = InitScript.Instance.RandomFriendsSprites[4];
                    break;
                case 5:
                    RandomFriends[i].Picture = InitScript.Instance.RandomFriendsSprites[5];
                    break;
                default:
                    RandomFriends[i].Picture = InitScript.Instance.RandomFriendsSprites[6];
                    break;
            }
        }
    }

    private void removeFriendsFromMapFacebook()
    {
        // Avatar objects are destroyed before the list is cleared, so they do not outlive their
        // entries.
        foreach (var item in FacebookManager.Friends)
        {
            if (item.Avatar != null)
                UnityEngine.Object.Destroy(item.Avatar);
        }

        FacebookManager.Friends.Clear();
    }
    private void removeFriendsFromMapRandom()
    {
        foreach (var item in RandomFriends)
        {
            if (item.Avatar != null)
                UnityEngine.Object.Destroy(item.Avatar);
        }

        RandomFriends.Clear();
    }

    #region Leadboard
    private IEnumerator GetLeadboardCor()
    {
        // Waits for a session instead of returning, so a menu opened before login still gets its
        // leaderboard once authenticated.
        yield return new UnityEngine.WaitUntil(() => ConnectionManager.Instance.IsAuthenticated == true);
        if (friendsManager != null)
        {
            int levelNumber = PlayerPrefs.GetInt("OpenLevel");

            // Cleared before the request so rows from an earlier level do not mix into this one.
            NetworkManager.Instance.leadboardList.Clear();

            if (FacebookManager.Instance != null && FB.IsLoggedIn)
            {
                getLeadboardCorFacebook(levelNumber);
            }                
            else
            {
                getLeadboardCorRandom(levelNumber);
            }            
        }
    }

    private void getLeadboardCorFacebook(int LevelNumber)
    {
        friendsManager.GetLeadboardOnLevelFacebook(LevelNumber, (list) =>
        {
            Debug.LogError("Facebook friends list count: " + list.Count);

            // An empty Facebook leaderboard gets a row for the player, taken from the local score,
            // or from GetPlayerScore when the local score is 0. In that case the reply adds the
            // row and fills the list again, and a server score of 0 adds no row. The fill below
            // still runs at once, possibly with an empty list.
            if (list.Count == 0)
            {
                int levelScore = KawaiiDataManager.Instance.GetLevelScore(LevelNumber);

                if (levelScore == 0)
                {
                    NetworkManager.Instance.DataManager.GetPlayerScore((serverLevelScore) =>
                    {
                        if (serverLevelScore > 0)
                        {
                            KawaiiDataManager.Instance.AddLevelScore(LevelNumber, serverLevelScore);
                            list.Add(createLeadboardPlayerDataForThisPlayer(serverLevelScore));
                            fillLeadboardListFacebook(list);
                        }
                    });
                }
                else
                {
                    list.Add(createLeadboardPlayerDataForThisPlayer(levelScore));
                }
            }

            fillLeadboardListFacebook(list);
        });
    }
    private void getLeadboardCorRandom(int LevelNumber)
    {
        friendsManager.GetLeadboardOnLevelRandom(LevelNumber, (list) =>
        {
            Debug.LogError("Random friends list count: " + list.Count);

            if (list.Count == 0)
            {
                addLeadboardDataForThisPlayer(LevelNumber, list);
            }
            else
            {
                // A non-empty reply that lacks the player's row gets one added as well.
                if (list.Find(pl => pl.userID == NetworkManager.Instance.LoginManger.UserID) == null)
                {
                    addLeadboardDataForThisPlayer(LevelNumber, list);
                }
            }

            fillLeadboardListRandom(list);
        });
    }

    /// <summary>
    /// A local score above 0 is appended before the caller's fill. A zero local score asks the
    /// server, and only a reply above 0 adds the row and fills again.
    /// </summary>
    private void addLeadboardDataForThisPlayer(int LevelNumber, List<LeadboardPlayerData> list)
    {
        int levelScore = KawaiiDataManager.Instance.GetLevelScore(LevelNumber);

        if (levelScore == 0)
        {
            NetworkManager.Instance.DataManager.GetPlayerScore((serverLevelScore) =>
            {
                if (serverLevelScore > 0)
                {
                    KawaiiDataManager.Instance.AddLevelScore(LevelNumber, serverLevelScore);
                    list.Add(createLeadboardPlayerDataForThisPlayer(serverLevelScore));
                    fillLeadboardListRandom(list);
                }
            });
        }
        else
        {
            list.Add(createLeadboardPlayerDataForThisPlayer(levelScore));
        }
    }

    /// <summary>
    /// The player's own row: name from PlayerPrefs "UserName" or empty, position fixed at 1.
    /// </summary>
    private LeadboardPlayerData createLeadboardPlayerDataForThisPlayer(int levelScore)
    {
        LeadboardPlayerData playerData = new LeadboardPlayerData();
        playerData.Name = PlayerPrefs.GetString("UserName", string.Empty);
        playerData.userID = NetworkManager.Instance.UserID;
        playerData.position = 1;
        playerData.score = levelScore;
        return playerData;
    }

    private void fillLeadboardListFacebook(List<LeadboardPlayerData> playerData)
    {
        // Links each row to its friend entry to reuse that picture, then either replaces the row
        // with the same user ID or appends it. Example: a second fill carrying the player's row
        // swaps that row in place, so the list keeps one row per user ID.
        foreach (var pl in playerData)
        {
            FriendData frd = FacebookManager.Friends.Find(bk => bk.UserID == pl.userID);
            if (frd != null)
            {
                pl.friendData = frd;
                pl.picture = frd.Picture;
            }

            LeadboardPlayerData existingPlayerData = NetworkManager.Instance.leadboardList.Find(bk => bk.userID == pl.userID);
            if (existingPlayerData != null)
            {
                int existingIndex = NetworkManager.Instance.leadboardList.IndexOf(existingPlayerData);
                NetworkManager.Instance.leadboardList[existingIndex] = pl;
            }
            else
            {
                NetworkManager.Instance.leadboardList.Add(pl);
            }
        }

        showLeadboardRows();
    }

    private void fillLeadboardListRandom(List<LeadboardPlayerData> playerData)
    {
        // Same merge as fillLeadboardListFacebook, but friend entries are looked up in
        // RandomFriends.
        foreach (LeadboardPlayerData pl in playerData)
        {
            FriendData frd = RandomFriends.Find(bk => bk.UserID == pl.userID);
            if (frd != null)
            {
                pl.friendData = frd;
                pl.picture = frd.Picture;
            }

            LeadboardPlayerData existingPlayerData = NetworkManager.Instance.leadboardList.Find(bk => bk.userID == pl.userID);
            if (existingPlayerData != null)
            {
                int existingIndex = NetworkManager.Instance.leadboardList.IndexOf(existingPlayerData);
                NetworkManager.Instance.leadboardList[existingIndex] = pl;
            }
            else
            {
                NetworkManager.Instance.leadboardList.Add(pl);
            }
        }

        showLeadboardRows();
    }
    #endregion
}

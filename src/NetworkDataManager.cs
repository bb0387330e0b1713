/*
 * Keeps the player's progress on the device (KawaiiDataManager) and on the GameSparks backend in
 * step. Each public method forwards to the GamesparksDataManager held in dataManager, and read
 * methods merge the reply into local data inside their callback. Every public method checks
 * ConnectionManager for an authenticated session. A few of them record the change locally before
 * that check, so offline progress is kept for the next sync. Merges mostly keep the larger value
 * and send the local one back when the server's is lower or missing. GetPlayerLevel chains into
 * GetStars, and the constructor hooks GetPlayerScore to LevelManager.OnEnterGame.
 */
using System;
using GameSparks;
using GameSparks.Api.Requests;
using GameSparks.Api.Messages;
using System.Collections.Generic;
using GameSparks.Core;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public partial class NetworkDataManager
{
    /// <summary>
    /// Takes no arguments, so handlers receive a bare signal with no data attached.
    /// </summary>
    public delegate void OnUpdateNotificationCountEvent();

    /// <summary>
    /// Created in the constructor; every server request this class makes goes through it.
    /// </summary>
    private GamesparksDataManager dataManager;
    /// <summary>
    /// Raised after ask-for-life messages or promo codes have been merged into KawaiiDataManager;
    /// the null checks before raising mean no handler has to be attached.
    /// </summary>
    public event OnUpdateNotificationCountEvent OnUpdateNotificationCount;

    #region constructor
    /// <summary>
    /// Entering a game triggers a score fetch for the current level through the parameterless
    /// GetPlayerScore.
    /// </summary>
    public NetworkDataManager()
    {
        dataManager = new GamesparksDataManager();
        LevelManager.OnEnterGame += GetPlayerScore;
    }
    #endregion constructor

    public void SetPlayerName()
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        dataManager.SetPlayerName();
    }

    /// <summary>
    /// The callback gets the integer result unchanged; without a session it is never invoked, so a
    /// caller must not wait on it.
    /// </summary>
    public void AccountCheckForRegisteredMail(string email, Action<int> Callback)
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        dataManager.AccountCheckForRegisteredMail(email, (result) => 
        {
            Callback.Invoke(result);
        });
    }

    /// <summary>
    /// Sets ServerTime.Now from the backend clock and falls back to the device's UTC clock when
    /// there is no session or the request fails. setDailyRewardTime only takes effect on the
    /// authenticated path.
    /// </summary>
    public void GetCurrentDateTime(bool setDailyRewardTime = false)
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
        {
            Debug.LogError("Server time: NotAuthenticated");
            ServerTime.Now = DateTime.UtcNow;
            return;
        }

        dataManager.GetCurrentDateTime((receivedDateTime) =>
        {
            // DateTime.MinValue is taken as a failed request.
            if(receivedDateTime == DateTime.MinValue)
            {
                Debug.LogError("Server time: DateTime.MinValue");
                receivedDateTime = DateTime.UtcNow;
            }

            ServerTime.Now = receivedDateTime;

            if (setDailyRewardTime)
                KawaiiDataManager.Instance.DailyRewardTimeSinceLastReward = receivedDateTime;
        });
    }

    #region Player level score
    /// <summary>
    /// The local best is raised before the session check, so an offline result stays on the device.
    /// The server is sent every score, not only a new best. Example: local best 800 and new score
    /// 650 keeps 800 locally but sends 650.
    /// </summary>
    public void SetPlayerScore(int level, int score)
    {
        if (score > KawaiiDataManager.Instance.GetLevelScore(level))
        {
            KawaiiDataManager.Instance.AddLevelScore(level, score);
        }

        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        dataManager.SetPlayerScore(level, score);
    }

    /// <summary>
    /// Parameterless form used as the OnEnterGame handler; it passes no callback.
    /// </summary>
    public void GetPlayerScore()
    {
        GetPlayerScore(null);
    }

    /// <summary>
    /// A server score above zero is stored locally. A zero server score with a local score above
    /// zero sends the local one up and reports level progression.
    /// </summary>
    public void GetPlayerScore(Action<int> callback = null)
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        // The reply belongs to the level asked for, even if another level opens before it comes.
        int level = LevelManager.Instance.currentLevel;
        dataManager.GetPlayerScore(level, (levelScore) =>
        {
            int localScore = KawaiiDataManager.Instance.GetLevelScore(level);

            // Example: server 0 and local 1200 sends 1200 and tracks the level; server 900 calls
            // AddLevelScore(level, 900). In both cases the callback gets the server value, so 0
            // means the server had nothing even after an upload.
            if (levelScore > 0)
                KawaiiDataManager.Instance.AddLevelScore(level, levelScore);
            else if (localScore > 0)
            {
                Debug.LogWarning("Level Score missing on server -> sending Level " + level +" > Score: " + localScore);
                dataManager.SetPlayerScore(level, localScore);
                EventsListener.Instance.TrackLevelProgression(level);
            }

            if (callback != null)
                callback(levelScore);
        });
    }
    #endregion Player level score

    #region Player maximum level
    /// <summary>
    /// Only raises the stored maximum. An equal or lower level, or a call without a session,
    /// changes nothing either locally or on the server.
    /// </summary>
    public void SetPlayerLevel(int level)
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        if (level <= KawaiiDataManager.Instance.LatestReachedLevel)
            return;

        KawaiiDataManager.Instance.LatestReachedLevel = level;
        dataManager.SetPlayerLevel(level);
    }

    public void GetPlayerLevel()
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        dataManager.GetPlayerLevel((value) =>
        {
            // Example: server 12 and local 9 sets local to 12; server 7 and local 9 sends 9 back
            // up; equal values leave both unchanged.
            if (value > KawaiiDataManager.Instance.LatestReachedLevel)
            {
                KawaiiDataManager.Instance.LatestReachedLevel = value;
            }
            else if (value < KawaiiDataManager.Instance.LatestReachedLevel)
            {
                dataManager.SetPlayerLevel(KawaiiDataManager.Instance.LatestReachedLevel);
            }

            // A server level above 1 marks the first-start conversation as already read in
            // PlayerPrefs.
            if(value > 1)
            {
                PlayerPrefs.SetInt("DialogRead_" + ConversationType.FirstStart, 1);
            }

            // Runs after LatestReachedLevel is settled, because GetStars only reconciles levels 1
            // through that value.
            GetStars();
        });
    }
    #endregion Player maximum level

    #region Player stars on level
    /// <summary>
    /// Local stars are only raised, and this happens before the session check. The server is sent
    /// the given count whenever a session exists. Note that the backend call takes stars before
    /// level.
    /// </summary>
    public void SetStars(int level, int stars)
    {
        if (stars > KawaiiDataManager.Instance.GetLevelStars(level))
        {
            KawaiiDataManager.Instance.AddLevelStars(level, stars);
        }

        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        dataManager.SetStars(stars, level);
    }

    public void GetStars()
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        // An empty reply changes nothing, not even for levels the device has stars for. Otherwise
        // each level from 1 to LatestReachedLevel ends with the larger of the two counts, and the
        // map is reset to show them. Server entries above that level are ignored.
        dataManager.GetStars((dic) =>
        {
            if (dic.Count > 0)
            {
                for (int i = 1; i <= KawaiiDataManager.Instance.LatestReachedLevel; i++)
                {
                    int starsOnLocalDevice = KawaiiDataManager.Instance.GetLevelStars(i);
                    if (dic.ContainsKey(i))
                    {
                        // Example: local 3 and server 2 uploads 3 and keeps it; local 1 and server
                        // 3 stores 3.
                        if(starsOnLocalDevice > dic[i])
                        {
                            uploadMissingStarsData(i, starsOnLocalDevice);
                            KawaiiDataManager.Instance.AddLevelStars(i, starsOnLocalDevice);
                        }
                        else
                        {
                            KawaiiDataManager.Instance.AddLevelStars(i, dic[i]);
                        }
                    }
                    else
                    {
                        // A level absent on the server is uploaded only if the device has stars
                        // for it.
                        if (starsOnLocalDevice > 0)
                        {
                            uploadMissingStarsData(i, starsOnLocalDevice);
                            KawaiiDataManager.Instance.AddLevelStars(i, starsOnLocalDevice);
                        }
                    }
                }
                LevelsMap.Instance.Reset();
            }
        });
    }

    /// <summary>
    /// Goes through SetStars, so the local count is raised there too and the upload still needs a
    /// session.
    /// </summary>
    private void uploadMissingStarsData(int level, int stars)
    {
        SetStars(level, stars);
        Debug.LogError("Stars data missing on server -> sending Level " + level + " > Stars: " + stars);
    }

    #endregion Player stars on level

    #region Player boosters
    /// <summary>
    /// Offline, each of the eight boost types is flagged as changed while offline instead of being
    /// sent, which makes GetBoosterData keep the local counts later. Online, all eight local counts
    /// go in one request, each keyed "Boost_" plus the type name.
    /// </summary>
    public void SetBoosterData()
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
        {
            KawaiiDataManager.Instance.AddWhileOfflineItem(BoostType.ExtraMoves.ToString());
            KawaiiDataManager.Instance.AddWhileOfflineItem(BoostType.Packages.ToString());
            KawaiiDataManager.Instance.AddWhileOfflineItem(BoostType.Stripes.ToString());
            KawaiiDataManager.Instance.AddWhileOfflineItem(BoostType.ExtraTime.ToString());
            KawaiiDataManager.Instance.AddWhileOfflineItem(BoostType.Bomb.ToString());
            KawaiiDataManager.Instance.AddWhileOfflineItem(BoostType.Colorful_bomb.ToString());
            KawaiiDataManager.Instance.AddWhileOfflineItem(BoostType.Hand.ToString());
            KawaiiDataManager.Instance.AddWhileOfflineItem(BoostType.Random_color.ToString());

            return;
        }

        Dictionary<string, string> parameters = new Dictionary<string, string>()
        {
                {"Boost_" + BoostType.ExtraMoves.ToString(), KawaiiDataManager.Instance.BoostExtraMoves.ToString()},
                {"Boost_" + BoostType.Packages.ToString(), KawaiiDataManager.Instance.BoostPackages.ToString()},
                {"Boost_" + BoostType.Stripes.ToString(), KawaiiDataManager.Instance.BoostStripes.ToString()},
                {"Boost_" + BoostType.ExtraTime.ToString(), KawaiiDataManager.Instance.BoostExtraTime.ToString()},
                {"Boost_" + BoostType.Bomb.ToString(), KawaiiDataManager.Instance.BoostBomb.ToString()},
                {"Boost_" + BoostType.Colorful_bomb.ToString(), KawaiiDataManager.Instance.BoostColorful_bomb.ToString()},
                {"Boost_" + BoostType.Hand.ToString(), KawaiiDataManager.Instance.BoostHand.ToString()},
                {"Boost_" + BoostType.Random_color.ToString(), KawaiiDataManager.Instance.BoostRandom_color.ToString()},
        };

        dataManager.SetBoosterData(parameters);
    }

    public void GetBoosterData()
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        // Each reply key must name a BoostType once "Boost:" is removed, or Enum.Parse throws. A
        // type flagged as changed offline keeps its local count and triggers an upload of all
        // local counts. Every other type takes the server count, and an empty reply does nothing.
        dataManager.GetBoosterData((dic) =>
        {
            if (dic.Count > 0)
            {
                bool updateServerData = false;

                foreach (var item in dic)
                {
                    BoostType boosterType = (BoostType)System.Enum.Parse(typeof(BoostType), item.Key.Replace("Boost:",string.Empty));

                    if (KawaiiDataManager.Instance.GetValueChangesWhileOffline(boosterType.ToString()))
                    {
                        Debug.LogWarning("Boost " + boosterType + " was changed while offline, updating to server");
                        updateServerData = true;
                    }
                    else
                    {
                        setBoosterToDataManager(boosterType, item.Value);
                    }

                    if (updateServerData)
                        SetBoosterData();
                }
            }
        });
    }

    /// <summary>
    /// Copies one server count into the matching KawaiiDataManager property; a BoostType without a
    /// case here is ignored.
    /// </summary>
    private void setBoosterToDataManager(BoostType boostType, int amount)
    {
        switch (boostType)
        {
            case BoostType.Stripes:
                KawaiiDataManager.Instance.BoostStripes = amount;
                break;
            case BoostType.Packages:
                KawaiiDataManager.Instance.BoostPackages = amount;
                break;
            case BoostType.Colorful_bomb:
                KawaiiDataManager.Instance.BoostColorful_bomb = amount;
                break;
            case BoostType.ExtraMoves:
                KawaiiDataManager.Instance.BoostExtraMoves = amount;
                break;
            case BoostType.ExtraTime:
                KawaiiDataManager.Instance.BoostExtraTime = amount;
                break;
            case BoostType.Hand:
                KawaiiDataManager.Instance.BoostHand = amount;
                break;
            case BoostType.Bomb:
                KawaiiDataManager.Instance.BoostBomb = amount;
                break;
            case BoostType.Random_color:
                KawaiiDataManager.Instance.BoostRandom_color = amount;
                break;
        }
    }
    #endregion Player boosters

    #region Fortune wheel
    /// <summary>
    /// Stores ServerTime.Now locally at once, then replaces it with the time the backend returns
    /// and reports true. Without a session neither step happens and Callback is never called.
    /// </summary>
    public void SetLastFreeSpinTime(Action<bool> Callback)
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        KawaiiDataManager.Instance.LastFreeSpinTime = ServerTime.Now;

        dataManager.SetLastFreeSpinTime((value) =>
        {
            KawaiiDataManager.Instance.LastFreeSpinTime = value;
            Callback.Invoke(true);
        });
    }

    public void GetLastFreeSpinTime()
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        // The stored time is updated first, so the wheel, if one exists, recomputes its restore
        // time from the server value.
        dataManager.GetLastFreeSpinTime((value) =>
        {
            KawaiiDataManager.Instance.LastFreeSpinTime = value;

            if (FortuneWheelController.Instance != null)
                FortuneWheelController.Instance.GetRestoreTime();
        });
    }
    #endregion Fortune wheel

    #region Level reward achieved
    /// <summary>
    /// The reward is recorded on the device even without a session; only the upload needs one.
    /// </summary>
    public void SetLevelRewardAchieved(int level)
    {
        KawaiiDataManager.Instance.AddRewardedLevel(level);

        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        dataManager.SetLevelRewardAchieved(level);
    }

    public void GetLevelRewardData()
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        // Server levels are added to the local set. An empty list skips the marker refresh, and
        // the refresh is also skipped while LevelManager.Instance is null.
        dataManager.GetLevelRewardData((levelList) =>
        {
            if(levelList.Count > 0)
            {
                foreach (var item in levelList)
                {
                    KawaiiDataManager.Instance.AddRewardedLevel(item);
                }

                if (LevelManager.Instance != null)
                    LevelManager.Instance.ReCheckRewardMarkers();
            }
        });
    }
    #endregion Level reward achieved

    #region Ask for lives
    public void SetAskForLifeMessage(AskForLifeMessages newMessage)
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        dataManager.SetAskForLifeMessage(newMessage);
    }

    /// <summary>
    /// Sends the messages of links opened before sign-in as the signed-in player's; one's own
    /// link is dropped.
    /// </summary>
    public void SendQueuedAskForLifeMessages()
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        // Messages are signed with the login's user ID and the stored user name, or "NotSet" if no
        // name is stored; each returned message is sent as its own request.
        foreach (var message in KawaiiDataManager.Instance.SignQueuedAskForLifeMessages(NetworkManager.Instance.LoginManger.UserID, PlayerPrefs.GetString("UserName", "NotSet")))
        {
            dataManager.SetAskForLifeMessage(message);
        }
    }

    public void GetAskForLifeMessages()
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        // Every received message is added locally, and then OnUpdateNotificationCount listeners
        // are told, even when the list was empty.
        dataManager.GetAskForLifeMessages((messages) =>
        {
            foreach (var item in messages)
            {
                KawaiiDataManager.Instance.AddAskForLifeMessage(item);
            }

            if(OnUpdateNotificationCount != null)
                OnUpdateNotificationCount();
        });
    }

    /// <summary>
    /// This and CompleteAskForLifeMessage only forward the request ID; they do not change the local
    /// message state.
    /// </summary>
    public void ProgressAskForLifeMessage(string requestID)
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        dataManager.ProgressAskForLifeMessage(requestID);
    }

    public void CompleteAskForLifeMessage(string requestID)
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        dataManager.CompleteAskForLifeMessage(requestID);
    }
    #endregion Ask for lives

    #region Promo codes
    public void GetPromoCodes()
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        // Same pattern as GetAskForLifeMessages: add every code, then notify, even when nothing
        // arrived.
        dataManager.GetPromoCodes((promoCodes) =>
        {
            Debug.LogError("Received " + promoCodes.Count + " promo codes!");
            foreach (var item in promoCodes)
            {
                KawaiiDataManager.Instance.AddPromoCode(item);
            }

            if (OnUpdateNotificationCount != null)
                OnUpdateNotificationCount();
        });
    }

    public void SetPromoCode(int level)
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        // The reply is either a code or an error string. Empty, "InvalidLevel" and
        // "AlreadyRewarded" are logged and not stored; anything else is saved together with the
        // level that was asked for.
        dataManager.SetPromoCode(level, (promoCode) =>
        {
            if (!string.IsNullOrEmpty(promoCode) && promoCode != "InvalidLevel" && promoCode != "AlreadyRewarded")
            {
                KawaiiDataManager.Instance.AddPromoCode(new PromoCode { Code = promoCode, Level = level });
                Debug.LogError("PromoCode for level " + level + " added!");
            }
            else
            {
                Debug.LogError("PromoCode error: " + promoCode);
            }
        });
    }

    /// <summary>
    /// Only forwards the code; local promo code data is left as it is.
    /// </summary>
    public void MarkPromoCodeAsSeen(string promoCode)
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        dataManager.MarkPromoCodeAsSeen(promoCode);
    }
    #endregion Promo codes
}

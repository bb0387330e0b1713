/*
 * Saves and loads player data through the GameSparks client SDK: display name, email lookup,
 * server time, level scores, highest reached level, stars, boosters, free-spin time, rewarded
 * levels, ask-for-life messages and promo codes. Writes are LogEventRequest calls that carry an
 * event key plus attributes, and most are marked durable. Reads use either a LogEventRequest whose
 * answer comes back in ScriptData, or a LeaderboardsEntriesRequest whose entries are read from the
 * raw JSONData. Each Get method calls its callback from inside the response handler, so results
 * arrive asynchronously, and it passes a default value (0, 1, an empty collection or
 * DateTime.MinValue) when the request fails or throws. Saving boosters also updates
 * KawaiiDataManager's offline-item list, and creating a promo code starts a coroutine on
 * LevelManager's instance that posts the code over HTTP with retries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Has no instance fields, and each method builds a new request, so separate instances don't share
/// any per-call state.
/// </summary>
public class GamesparksDataManager
{
    public static int LatestReachedLevel;

    #region -PROFILE-

    /// <summary>
    /// Reads the name from the PlayerPrefs key "UserName", so that key must be written before this
    /// is called. There is no callback, so callers can't learn whether the name was stored; the
    /// outcome is only logged.
    /// </summary>
    public void SetPlayerName()
    {
        new ChangeUserDetailsRequest().SetDisplayName(PlayerPrefs.GetString("UserName")).SetDurable(true).Send(response =>
        {
            if (!response.HasErrors)
                Debug.Log("UserName Saved To GameSparks");
            else
                Debug.LogError("Error Saving UserName...");
        });
    }

    #region -AccountManager-

    /// <summary>
    /// Reports a three-way code to Callback: 1 when the server put a MailFound key in ScriptData, 0
    /// when the request succeeded without it (including a null ScriptData), and -1 on a request
    /// error or an exception. Only the presence of the key counts; its value is never read.
    /// </summary>
    public void AccountCheckForRegisteredMail(string email, Action<int> Callback)
    {
        new LogEventRequest()
            .SetEventKey("EmailGet")
            .SetEventAttribute("email", email)
            .Send(response =>
            {
                // The Callback calls are inside the try, so if the caller's own callback throws,
                // the catch runs and calls Callback a second time with -1.
                try
                {
                    if (!response.HasErrors)
                    {
                        // The null check comes first, so a success with no script data reads as
                        // "not found" and not as an exception.
                        if (response.ScriptData != null && response.ScriptData.ContainsKey("MailFound"))
                            Callback(1);
                        else
                            Callback(0);
                    }
                    else
                    {
                        Debug.LogError("Error Checking Mail Address...");
                        Callback(-1);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Debug.LogError("Exception Checking Mail Address...");
                    Callback(-1);
                }
            });
    }

    #endregion -AccountManager-

    #region -DataProvider-

    #region -GetDateRequest-

    public void GetCurrentDateTime(Action<DateTime> Callback)
    {
        new LogEventRequest()
            .SetEventKey("DateTimeGet")
            .Send(response =>
            {
                // Starts as MinValue so that callers get MinValue for any failure; treat it as "no
                // server time".
                var serverDateTime = DateTime.MinValue;

                try
                {
                    if (!response.HasErrors)
                    {
                        // GetLong gives a nullable value, and .Value throws when DateTimeNow is
                        // absent, which the catch turns into MinValue.
                        var nowMillis = (response.ScriptData.GetLong("DateTimeNow")).Value;
                        DateTime unixRef = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        // The value is milliseconds since the Unix epoch; for example 86,400,000
                        // gives midnight UTC exactly one day after the epoch. The result has Kind
                        // Utc, so convert it before comparing with local times.
                        serverDateTime = unixRef.AddMilliseconds(nowMillis);
                    }
                    else
                        Debug.LogError("Error Retrieving Current DateTime...");
                }
                catch
                {
                    Debug.LogError("Exception Retrieving Current DateTime...");
                }

                Callback(serverDateTime);
            });
    }

    #endregion -GetDateRequest-

    #region -PlayerScoreRequests-

    /// <summary>
    /// The ScoreSave event carries both level and score; GetPlayerScore reads the value back from
    /// the leaderboard named "Scores.Level." followed by the level number.
    /// </summary>
    public void SetPlayerScore(int level, int score)
    {
        new LogEventRequest()
            .SetEventKey("ScoreSave")
            .SetEventAttribute("Score", score)
            .SetEventAttribute("Level", level)
            .SetDurable(true)
            .Send(response =>
            {
                if (!response.HasErrors)
                    Debug.LogError("Score Saved To GameSparks - Level " + level + " > Score: " + score);
                else
                    Debug.LogError("Error Saving Score Data...");
            });
    }

    /// <summary>
    /// Queries one level's leaderboard by name, for example level 3 queries "Scores.Level.3". It
    /// passes 0 when the board is missing or empty, when the entry has no Score, or when anything
    /// throws.
    /// </summary>
    public void GetPlayerScore(int level, Action<int> Callback)
    {
        new LeaderboardsEntriesRequest().SetLeaderboards(new List<string> {"Scores.Level." + level}).Send(response =>
        {
            var playerHighscore = 0;

            try
            {
                if (!response.HasErrors)
                {
                    // JSONData holds each requested board under its name as a list of entry
                    // dictionaries. The casts below assume that shape, and any mismatch throws
                    // into the catch, leaving 0.
                    if (response.JSONData.ContainsKey("Scores.Level." + level))
                    {
                        object leaderboardData = null;
                        response.JSONData.TryGetValue("Scores.Level." + level, out leaderboardData);
                        var pageObject = (List<object>) leaderboardData;

                        if (pageObject.Count > 0)
                        {
                            // Only the first entry of the board is used.
                            var playerDataSet = (Dictionary<string, object>) pageObject[0];

                            if (playerDataSet.TryGetValue("Score", out leaderboardData))
                            {
                                // Goes through ToString so any numeric JSON type can be parsed.
                                // Non-integer text such as "1200.5" makes int.Parse throw, and the
                                // result stays 0.
                                playerHighscore = int.Parse(leaderboardData.ToString());

                                Debug.Log("Level HighScore: " + playerHighscore);
                            }
                            else
                                Debug.LogError("Error parsing Score data...");
                        }
                        else
                            Debug.LogWarning("Score json data empty...");
                    }
                    else
                    {
                        Debug.LogError("Score response not containing key...");
                        Debug.LogError(response.BaseData.JSON);
                    }
                }
                else
                    Debug.LogError("Error Retrieving Score Data...");
            }
            catch
            {
                Debug.LogError("Exception Retrieving Score Data...");
            }

            Callback(playerHighscore);
        });
    }

    #endregion -PlayerScoreRequests-

    #region -PlayerLevelRequests-

    //Reached Level
    public void SetPlayerLevel(int level)
    {
        // No comparison with the stored level is made here; the value is sent as given.
        // GetPlayerLevel reads it back from the HighestLevel leaderboard.
        new LogEventRequest()
            .SetEventKey("LevelSetHighest")
            .SetEventAttribute("Level", level)
            .SetDurable(true)
            .Send(response =>
            {
                if (!response.HasErrors)
                    Debug.Log("Highest Level Saved To GameSparks: " + level);
                else
                    Debug.LogError("Error Saving Highest Level Data...");
            });
    }

    public void GetPlayerLevel(Action<int> Callback)
    {
        new LeaderboardsEntriesRequest().SetLeaderboards(new List<string> {"HighestLevel"}).Send(response =>
        {
            // Defaults to 1, not 0, so a player with no saved entry, or any failure, is reported
            // as being on level 1.
            var playerHighestLevel = 1;

            try
            {
                if (!response.HasErrors)
                {
                    // Uses the same shape and casts as GetPlayerScore; a wrong shape throws into
                    // the catch and keeps the default of 1.
                    if (response.JSONData.ContainsKey("HighestLevel"))
                    {
                        object leaderboardData = null;
                        response.JSONData.TryGetValue("HighestLevel", out leaderboardData);
                        var pageObject = (List<object>) leaderboardData;

                        if (pageObject.Count > 0)
                        {
                            var playerDataSet = (Dictionary<string, object>) pageObject[0];

                            // An entry without Level is not logged, and the default of 1 is kept.
                            if (playerDataSet.TryGetValue("Level", out leaderboardData))
                            {
                                playerHighestLevel = int.Parse(leaderboardData.ToString());
                                Debug.Log("Highest level: " + playerHighestLevel);
                            }
                        }
                        else
                            Debug.LogWarning(
                                "Highest level json data empty. Maybe not data was previously saved!");
                    }
                    else
                        Debug.LogError("Highest level response not containing key...");
                }
                else
                    Debug.LogError("Error Loading Highest Level Data...");
            }
            catch
            {
                Debug.LogError("Exception Loading Highest Level Data...");
            }

            Callback(playerHighestLevel);
        });
    }

    #endregion -PlayerLevelRequests-

    #region -Stars-

    /// <summary>
    /// Takes stars before level, the reverse of SetPlayerScore's (level, score) order, so check the
    /// argument order at call sites.
    /// </summary>
    public void SetStars(int stars, int level)
    {
        new LogEventRequest()
            .SetEventKey("StarsSet")
            .SetEventAttribute("Level", level)
            .SetEventAttribute("Stars", stars)
            .SetDurable(true)
            .Send(response =>
            {
                if (!response.HasErrors)
                    Debug.Log("Stars Saved To GameSparks - Level " + level + " > Stars: " + stars);
                else
                    Debug.LogError("Error Saving Stars Data...");
            });
    }

    public void GetStars(Action<Dictionary<int, int>> Callback)
    {
        new LeaderboardsEntriesRequest().SetLeaderboards(new List<string> {"LevelStars"}).Send(response =>
        {
            // Maps each level to its star count across every entry on the LevelStars board; for
            // example entries {Level 2, Stars 3} and {Level 5, Stars 1} give {2:3, 5:1}. On
            // failure the callback gets whatever was gathered before it.
            var playerLevelStars = new Dictionary<int, int>();

            try
            {
                if (!response.HasErrors)
                {
                    if (response.JSONData.ContainsKey("LevelStars"))
                    {
                        object leaderboardData = null;
                        response.JSONData.TryGetValue("LevelStars", out leaderboardData);
                        var pageObject = (List<object>) leaderboardData;

                        if (pageObject.Count > 0)
                        {
                            foreach (var obj in pageObject)
                            {
                                var playerDataSet = (Dictionary<string, object>) obj;

                                object level = null;
                                object stars = null;

                                // Both keys must be present; an entry missing either one is logged
                                // and skipped, and the loop goes on.
                                if (playerDataSet.TryGetValue("Level", out level) &&
                                    playerDataSet.TryGetValue("Stars", out stars))
                                {
                                    int intLevel = int.Parse(level.ToString());
                                    int intStars = int.Parse(stars.ToString());

                                    // Dictionary.Add throws on a repeated level, which ends the
                                    // loop through the catch; entries already added are still
                                    // passed to Callback.
                                    playerLevelStars.Add(intLevel, intStars);
                                }
                                else
                                    Debug.LogError("Can't parse stars!");
                            }
                        }
                        else
                            Debug.LogWarning(
                                "Stars json data empty. Maybe not data was previously saved!");
                    }
                    else
                        Debug.LogError("Highest level response not containing key...");
                }
                else
                    Debug.LogError("Error Loading Stars Data...");
            }
            catch
            {
                Debug.LogError("Exception Loading Stars Data...");
            }

            Callback(playerLevelStars);
        });
    }

    #endregion -Stars-

    #region -Boosts-

    /// <summary>
    /// Each dictionary entry becomes one string event attribute, with its key used as the attribute
    /// name unchanged. An empty dictionary still sends BoosterSet with no attributes.
    /// </summary>
    public void SetBoosterData(Dictionary<string, string> dic)
    {
        var request =
            new LogEventRequest()
                .SetEventKey("BoosterSet")
                .SetDurable(true);

        foreach (var entry in dic)
        {
            // SetEventAttribute changes the request in place, so the return value doesn't need to
            // be reassigned inside the loop.
            request.SetEventAttribute(entry.Key, entry.Value);
        }

        request.Send(response =>
        {
            if (!response.HasErrors)
            {
                // On success, clears the offline marker for all eight boost types, whatever keys
                // dic contained.
                removeOfflineChanges();
                Debug.LogWarning("Boosts Saved To GameSparks...");
            }
            else
            {
                // On failure, records every boost type with KawaiiDataManager as changed while
                // offline, regardless of which entries dic carried.
                setOfflineChanges();
                Debug.LogError("Error Saving Boosts Data...");
            }
        });
    }

    /// <summary>
    /// Returns boost counts keyed by the server's field names, and keeps only keys that contain
    /// "Boost:". For example {"Boost:Bomb": "2", "other": "5"} gives {"Boost:Bomb": 2}.
    /// </summary>
    public void GetBoosterData(Action<Dictionary<string, int>> Callback)
    {
        new LogEventRequest()
            .SetEventKey("BoosterGet")
            .Send(response =>
            {
                var playerBoosters = new Dictionary<string, int>();
                try
                {
                    if (!response.HasErrors)
                    {
                        // A null result is logged as a warning and leaves the map empty; a null
                        // ScriptData throws into the catch instead.
                        GSData boostData = response.ScriptData.GetGSData("playerBoosterData");

                        if (boostData != null)
                        {
                            foreach (var entry in boostData.BaseData)
                            {
                                // Skips empty keys and empty values. A null value throws at
                                // ToString, and a non-numeric value throws at int.Parse; either
                                // one ends the loop through the catch, and earlier boosts are
                                // kept.
                                if (!string.IsNullOrEmpty(entry.Key) && !string.IsNullOrEmpty(entry.Value.ToString()) &&
                                    entry.Key.Contains("Boost:"))
                                {
                                    playerBoosters.Add(entry.Key, int.Parse(entry.Value.ToString()));
                                }
                            }

                            Debug.Log("Received boosts data!");
                        }
                        else
                        {
                            Debug.LogWarning("No booster data in response!");
                        }
                    }
                    else
                        Debug.LogError("Error Retrieving Boosts Data...");
                }
                catch
                {
                    Debug.LogError("Exception Retrieving Boosts Data...");
                }

                Callback(playerBoosters);
            });
    }

    /// <summary>
    /// Marks only these eight BoostType values. A BoostType not listed here is never tracked, and
    /// this list mirrors the one in removeOfflineChanges.
    /// </summary>
    private void setOfflineChanges()
    {
        KawaiiDataManager.Instance.AddWhileOfflineItem(BoostType.ExtraMoves.ToString());
        KawaiiDataManager.Instance.AddWhileOfflineItem(BoostType.Packages.ToString());
        KawaiiDataManager.Instance.AddWhileOfflineItem(BoostType.Stripes.ToString());
        KawaiiDataManager.Instance.AddWhileOfflineItem(BoostType.ExtraTime.ToString());
        KawaiiDataManager.Instance.AddWhileOfflineItem(BoostType.Bomb.ToString());
        KawaiiDataManager.Instance.AddWhileOfflineItem(BoostType.Colorful_bomb.ToString());
        KawaiiDataManager.Instance.AddWhileOfflineItem(BoostType.Hand.ToString());
        KawaiiDataManager.Instance.AddWhileOfflineItem(BoostType.Random_color.ToString());
    }

    /// <summary>
    /// Undoes setOfflineChanges for the same eight types; in this class it runs only after a
    /// successful BoosterSet.
    /// </summary>
    private void removeOfflineChanges()
    {
        KawaiiDataManager.Instance.RemoveWhileOfflineItem(BoostType.ExtraMoves.ToString());
        KawaiiDataManager.Instance.RemoveWhileOfflineItem(BoostType.Packages.ToString());
        KawaiiDataManager.Instance.RemoveWhileOfflineItem(BoostType.Stripes.ToString());
        KawaiiDataManager.Instance.RemoveWhileOfflineItem(BoostType.ExtraTime.ToString());
        KawaiiDataManager.Instance.RemoveWhileOfflineItem(BoostType.Bomb.ToString());
        KawaiiDataManager.Instance.RemoveWhileOfflineItem(BoostType.Colorful_bomb.ToString());
        KawaiiDataManager.Instance.RemoveWhileOfflineItem(BoostType.Hand.ToString());
        KawaiiDataManager.Instance.RemoveWhileOfflineItem(BoostType.Random_color.ToString());
    }

    #endregion -Boosts-

    #region -FreeSpin-

    /// <summary>
    /// Takes no time argument: the server records the spin and returns the stored time in spin_Data
    /// as a string, which is passed to Callback. Callback gets MinValue when the string is empty or
    /// the request fails. This handler has no try/catch, so a string that can't be parsed throws
    /// out of the handler and Callback is not called.
    /// </summary>
    public void SetLastFreeSpinTime(Action<DateTime> Callback)
    {
        new LogEventRequest()
            .SetEventKey("FreeSpinTimeSet")
            .SetDurable(true)
            .Send(response =>
            {
                if (!response.HasErrors)
                {
                    // Here spin_Data is read as a plain string, whereas GetLastFreeSpinTime reads
                    // spin_Data as an object that holds a LastSpinTime field.
                    var freeSpin = response.ScriptData.GetString("spin_Data");
                    if (!string.IsNullOrEmpty(freeSpin))
                    {
                        // The server returns the stored time as a string, read with the invariant
                        // culture whatever the device's culture is.
                        DateTime spinTime = DateTime.Parse(freeSpin, CultureInfo.InvariantCulture);
                        Callback(spinTime);
                        Debug.Log("LastSpinTime Set To GameSparks: " + spinTime.ToLongDateString() + " | " +
                                  spinTime.ToLongTimeString());
                    }
                    else
                    {
                        Callback(DateTime.MinValue);
                        Debug.LogError("Error parsing LastSpinTime...");
                    }
                }
                else
                {
                    Callback(DateTime.MinValue);
                    Debug.LogError("Error Saving LastSpinTime...");
                }
            });
    }

    public void GetLastFreeSpinTime(Action<DateTime> Callback)
    {
        new LogEventRequest()
            .SetEventKey("FreeSpinTimeGet")
            .Send(response =>
            {
                // A player with no saved spin gets DateTime.MinValue, the same value returned on
                // failure, so callers can't tell the two apart.
                var lastSpinTime = DateTime.MinValue;

                try
                {
                    if (!response.HasErrors)
                    {
                        var freeSpinData = response.ScriptData.GetGSData("spin_Data");
                        if (freeSpinData != null)
                        {
                            var lastFreeSpin = freeSpinData.GetString("LastSpinTime");
                            if (!string.IsNullOrEmpty(lastFreeSpin))
                            {
                                // Parsed with the invariant culture, as in SetLastFreeSpinTime, so
                                // the device's locale doesn't change how the text is read.
                                lastSpinTime = DateTime.Parse(lastFreeSpin, CultureInfo.InvariantCulture);
                                Debug.Log("LastSpinTime Received From GameSparks: " + lastSpinTime);
                            }
                            else
                                Debug.LogWarning("Error parsing LastSpinTime. Maybe there is no previous date saved!");
                        }
                        else
                            Debug.LogError("LastSpinTime Data is empty...");
                    }
                    else
                        Debug.LogError("Error Getting LastSpinTime Data...");
                }
                catch
                {
                    Debug.LogError("Exception Getting LastSpinTime Data...");
                }

                Callback(lastSpinTime);
            });
    }

    #endregion -FreeSpin-

    #region -PerfectRewards-

    /// <summary>
    /// Records one level as rewarded; GetLevelRewardData reads all of them back from the
    /// LevelsRewarded leaderboard.
    /// </summary>
    public void SetLevelRewardAchieved(int level)
    {
        new LogEventRequest()
            .SetEventKey("LevelsRewardedSet")
            .SetEventAttribute("Level", level)
            .SetDurable(true)
            .Send(response =>
            {
                if (!response.HasErrors)
                    Debug.LogWarning("Rewarded level Saved To GameSparks - Level " + level);
                else
                    Debug.LogError("Error Saving Stars Data...");
            });
    }

    public void GetLevelRewardData(Action<List<int>> Callback)
    {
        new LeaderboardsEntriesRequest().SetLeaderboards(new List<string> {"LevelsRewarded"}).Send(response =>
        {
            // Collects the Level of every entry on LevelsRewarded, in the order the server sends
            // them; for example entries for levels 4 and 9 give [4, 9]. Repeated levels are kept,
            // because the result is a List.
            var playerLevelsRewards = new List<int>();

            try
            {
                if (!response.HasErrors)
                {
                    if (response.JSONData.ContainsKey("LevelsRewarded"))
                    {
                        object leaderboardData = null;
                        response.JSONData.TryGetValue("LevelsRewarded", out leaderboardData);
                        var pageObject = (List<object>) leaderboardData;

                        if (pageObject.Count > 0)
                        {
                            var playerDataSet = (Dictionary<string, object>) pageObject[0];

                            foreach (var obj in pageObject)
                            {
                                var playerDataSetLocal = (Dictionary<string, object>) obj;
                                // An entry missing Level is logged and skipped. A non-numeric
                                // value throws and ends the loop through the catch, with levels
                                // already read kept.
                                if (playerDataSetLocal.TryGetValue("Level", out leaderboardData))
                                {
                                    playerLevelsRewards.Add(int.Parse(leaderboardData.ToString()));
                                    Debug.Log("Rewarded level data received - Level " + leaderboardData.ToString());
                                }
                                else
                                    Debug.LogError("Can't parse rewarded level!");
                            }
                        }
                        else
                            Debug.LogWarning(
                                "Rewarded level json data empty. Maybe not data was previously saved!");
                    }
                    else
                        Debug.LogError("Rewarded levels response not containing key...");
                }
                else
                    Debug.LogError("Error Retrieving Score Data...");
            }
            catch
            {
                Debug.LogError("Exception Retrieving Score Data...");
            }

            Callback(playerLevelsRewards);
        });
    }

    #endregion -PerfectRewards-

    #region -AskForLifeRequests-

    /// <summary>
    /// Sends the referrer id and name, the referred name and the request id. ReferredID, Type and
    /// Status on the message are not sent.
    /// </summary>
    public void SetAskForLifeMessage(AskForLifeMessages newMessage)
    {
        new LogEventRequest()
            .SetEventKey("AskForLifeMessagesSet")
            .SetEventAttribute("referrerid", newMessage.ReferrerID)
            .SetEventAttribute("referrername", newMessage.ReferrerName)
            .SetEventAttribute("referredname", newMessage.ReferredName)
            .SetEventAttribute("requestid", newMessage.RequestID)
            .SetDurable(true)
            .Send(response =>
            {
                if (!response.HasErrors)
                    Debug.LogWarning("Ask for life message (Referred) Saved To GameSparks - requestId " +
                                     newMessage.RequestID);
                else
                    Debug.LogError("Error Saving Ask for life message (Referred): " + response.Errors.JSON);
            });
    }

    /// <summary>
    /// Merges two lists from ScriptData into one result: pendingReferrerMessages tagged
    /// MessageAskForLifeReferrer come first, then pendingReferredMessages tagged
    /// MessageAskForLifeReferred. Type is the only field that tells the two kinds apart.
    /// </summary>
    public void GetAskForLifeMessages(Action<List<AskForLifeMessages>> Callback)
    {
        new LogEventRequest()
            .SetEventKey("AskForLifeMessagesGet")
            .Send(response =>
            {
                var messages = new List<AskForLifeMessages>();

                try
                {
                    if (!response.HasErrors)
                    {
                        // An exception in either loop stops all reading; the messages already
                        // added are still passed to Callback.
                        var pendingReferrerMessagesData = response.ScriptData.GetGSDataList("pendingReferrerMessages");
                        foreach (var msg in pendingReferrerMessagesData)
                        {
                            AskForLifeMessages askForLifeMsg = new AskForLifeMessages();
                            askForLifeMsg.Type = KawaiiMessageType.MessageAskForLifeReferrer;
                            askForLifeMsg.ReferrerID =
                                msg.GetString("referrerId");
                            askForLifeMsg.ReferrerName =
                                msg.GetString("referrerName");
                            askForLifeMsg.ReferredID =
                                msg.GetString("referredId");
                            askForLifeMsg.ReferredName =
                                msg.GetString("referredName");
                            askForLifeMsg.RequestID =
                                msg.GetString("requestId");
                            // Status arrives as a string and is parsed to int. A missing status
                            // (null) or a non-numeric one throws into the catch.
                            askForLifeMsg.Status = int.Parse(msg.GetString("status"));

                            Debug.LogError("Message Referrer: " + askForLifeMsg.ReferrerName + " -> Referred: " +
                                           askForLifeMsg.ReferredName + " Status: " + askForLifeMsg.Status);

                            messages.Add(askForLifeMsg);
                        }

                        var pendingReferredMessagesData = response.ScriptData.GetGSDataList("pendingReferredMessages");
                        foreach (var msg in pendingReferredMessagesData)
                        {
                            AskForLifeMessages askForLifeMsg = new AskForLifeMessages();
                            askForLifeMsg.Type = KawaiiMessageType.MessageAskForLifeReferred;
                            askForLifeMsg.ReferrerID =
                                msg.GetString("referrerId");
                            askForLifeMsg.ReferrerName =
                                msg.GetString("referrerName");
                            askForLifeMsg.ReferredID =
                                msg.GetString("referredId");
                            askForLifeMsg.ReferredName =
                                msg.GetString("referredName");
                            askForLifeMsg.RequestID =
                                msg.GetString("requestId");
                            askForLifeMsg.Status = int.Parse(msg.GetString("status"));

                            Debug.LogError("Message Referrer: " + askForLifeMsg.ReferrerName + " -> Referred: " +
                                           askForLifeMsg.ReferredName + " Status: " + askForLifeMsg.Status);

                            messages.Add(askForLifeMsg);
                        }
                    }
                    else
                        Debug.LogError("Error Getting Ask for life message: " + response.Errors.JSON);
                }
                catch (Exception e)
                {
                    Debug.LogError("Exception Getting Ask for life message...");
                    Debug.LogException(e);
                }

                Callback(messages);
            });
    }

    /// <summary>
    /// Identifies the message by requestid only; CompleteAskForLifeMessage uses the same attribute
    /// with a different event key.
    /// </summary>
    public void ProgressAskForLifeMessage(string requestID)
    {
        new LogEventRequest()
            .SetEventKey("AskForLifeMessagesProgress")
            .SetEventAttribute("requestid", requestID)
            .SetDurable(true)
            .Send(response =>
            {
                if (!response.HasErrors)
                    Debug.LogWarning("Ask for life message (Progress) Saved To GameSparks - requestId " + requestID);
                else
                    Debug.LogError("Error Saving Ask for life message (Progress)...");
            });
    }

    /// <summary>
    /// Same shape as ProgressAskForLifeMessage, but sent under the AskForLifeMessagesComplete
    /// event.
    /// </summary>
    public void CompleteAskForLifeMessage(string requestId)
    {
        new LogEventRequest()
            .SetEventKey("AskForLifeMessagesComplete")
            .SetEventAttribute("requestid", requestId)
            .SetDurable(true)
            .Send(response =>
            {
                if (!response.HasErrors)
                    Debug.LogWarning("Ask for life message (Completed) Saved To GameSparks - requestId " + requestId);
                else
                    Debug.LogError("Error Saving Ask for life message (Completed)...");
            });
    }

    #endregion -AskForLifeRequests-

    #region -PromoCodes-

    public void GetPromoCodes(Action<List<PromoCode>> Callback)
    {
        new LogEventRequest()
            .SetEventKey("PromoCodeGet")
            .Send(response =>
            {
                // Stays empty on any error; if a later entry throws, the codes read before it are
                // still returned.
                var promoCodes = new List<PromoCode>();

                try
                {
                    if (!response.HasErrors)
                    {
                        var promoCodesData = response.ScriptData.GetGSDataList("promoCodes");
                        foreach (var data in promoCodesData)
                        {
                            PromoCode promoCode = new PromoCode();
                            promoCode.Code = data.GetString("promoCode");
                            // GetInt gives a nullable value, and .Value throws when level is
                            // missing, which ends the loop through the catch.
                            promoCode.Level = data.GetInt("level").Value;
                            // Seen is always set to 0 here, and no seen flag is read from the
                            // response.
                            promoCode.Seen = 0;

                            Debug.LogError("Promo Code: " + promoCode.Code + " | Level: " + promoCode.Level);

                            promoCodes.Add(promoCode);
                        }
                    }
                    else
                        Debug.LogError("Error Getting Promo Codes: " + response.Errors.JSON);
                }
                catch (Exception e)
                {
                    Debug.LogError("Exception Getting Promo Codes...");
                    Debug.LogException(e);
                }

                Callback(promoCodes);
            });
    }

    /// <summary>
    /// Asks the server to create a code for the level. On success the code is posted to an outside
    /// HTTP endpoint by a coroutine and also passed to Callback. Callback gets an empty string on
    /// error. Unlike most Set calls, this request is not marked durable.
    /// </summary>
    public void SetPromoCode(int level, Action<string> Callback)
    {
        new LogEventRequest()
            .SetEventKey("PromoCodeSet")
            .SetEventAttribute("level", level)
            .Send(response =>
            {
                string promoCode = string.Empty;
                if (!response.HasErrors)
                {
                    promoCode = response.ScriptData.GetString("promoCode");
                    // This class is not a MonoBehaviour, so LevelManager.Instance hosts the
                    // coroutine; if that object is destroyed, the post stops. Callback below runs
                    // at once and does not wait for the post.
                    LevelManager.Instance.StartCoroutine(sendPromoCodeToServer(promoCode));
                    Debug.Log("PromoCode Saved To GameSparks");
                }
                else
                    Debug.LogError("Error Saving PromoCode");

                Callback(promoCode);
            });
    }

    /// <summary>
    /// Posts the code as form data and retries only on network errors, up to five attempts about
    /// one second apart. Success or an HTTP error ends the loop after that attempt. After the fifth
    /// network failure the coroutine ends without a further report.
    /// </summary>
    private IEnumerator sendPromoCodeToServer(string promoCode)
    {
        int tryCount = 0;

        // The same form fields are sent on every attempt.
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("unknown26", "YOUR_PROMO_SERVICE_KEY");
        postData.Add("unknown27", promoCode);

        while (tryCount < 5)
        {
            // using disposes each request before the next attempt creates a new one, because a
            // UnityWebRequest can be sent only once.
            using (UnityWebRequest www = UnityWebRequest.Post("https://misc.promoservice.example/fpaddcode.php", postData))
            {
                yield return www.SendWebRequest();

                // isNetworkError covers connection failures, not HTTP status errors, so an error
                // status from the server counts as done and is not retried.
                if (www.isNetworkError)
                {
                    tryCount += 1;
                    Debug.LogWarning("Try " + tryCount + ": " + www.error);

                    // Skips the wait after the fifth failure (tryCount 5), so the loop condition
                    // fails and the coroutine ends at once.
                    if (tryCount < 5)
                        yield return new WaitForSeconds(1);
                }
                else
                    break;
            }
        }
    }

    /// <summary>
    /// Identifies the code by its string, under the lowercase attribute name promocode;
    /// GetPromoCodes still sets Seen to 0 on every code it returns.
    /// </summary>
    public void MarkPromoCodeAsSeen(string promoCode)
    {
        new LogEventRequest()
            .SetEventKey("PromoCodeMarkSeen")
            .SetEventAttribute("promocode", promoCode)
            .SetDurable(true)
            .Send(response =>
            {
                if (!response.HasErrors)
                    Debug.Log("PromoCode Marked To Seen To GameSparks");
                else
                    Debug.LogError("Error Mark To Seen PromoCode");
            });
    }

    #endregion -PromoCodes-

    #endregion -DataProvider-

    #endregion
}

/*
 * Wraps GameSparks leaderboard and event requests that gather friends, their levels and their
 * per-level scores, and hands each result to a caller-supplied callback once the asynchronous
 * response arrives. Friends come from two sources: social entries on the "HighestLevel"
 * leaderboard, and up to five random players returned by the "RandomPlayersGet" event script.
 * GetLeadboardOnLevelRandom reads the random-player list held by
 * NetworkManager.Instance.FriendsManager, so its request covers only whatever players that list
 * holds when it is called. On an error response each method passes an empty collection to its
 * callback rather than null.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using SmartLocalization;

//facebook GS

public class GameSparksFriendsManager
{
    public GameSparksFriendsManager() { }

    /// <summary>
    /// Builds a map from every value in each entry's ExternalIds to that entry's UserId, over at
    /// most 50 "HighestLevel" entries, so a player linked to two external providers yields two keys
    /// pointing at the same UserId.
    /// </summary>
    public void GetFriendsFacebook(Action<Dictionary<string,string>> Callback)
    {
        new SocialLeaderboardDataRequest()
			.SetLeaderboardShortCode ("HighestLevel")
			.SetDontErrorOnNotSocial (true)
            .SetEntryCount (50)
			.Send ((response) => {
				if (!response.HasErrors) 
				{
					Debug.LogError("Found friends Data...");
					Dictionary<string, string> _userIDs = new Dictionary<string, string>();
					foreach(LeaderboardDataResponse._LeaderboardData entry in response.Data)
					{
                        IDictionary<string, object> externalIds = entry.ExternalIds.BaseData;
                        foreach (KeyValuePair<string, object> playerDetail in externalIds)
                        {
                            // Dictionary.Add throws on a repeated key, which would end the handler
                            // before Callback runs.
                            _userIDs.Add(playerDetail.Value.ToString(), entry.UserId);
                        }
					}

                    Callback(_userIDs); 
                }
				else
				{
					Debug.LogError("Error Retrieving friends Data...");

					// On error the callback gets an empty list, as for the random players.
					Callback(new Dictionary<string, string>());
				}
			});
    }


    /// <summary>
    /// Fires the "RandomPlayersGet" event and reads up to five players from its ScriptData under
    /// keys such as Friend1PlayerId and Friend1LevelData through Friend5. The callback runs after
    /// the try/catch, so it is called even after an error response or an exception, with whatever
    /// players were collected so far.
    /// </summary>
    public void GetFriendsRandom(Action<List<FriendData> > Callback)
    {
        new GameSparks.Api.Requests.LogEventRequest().SetEventKey("RandomPlayersGet")
            .Send((response) =>
            {
                List<FriendData> _randomFriends = new List<FriendData>();

                try
                {
                    if (!response.HasErrors)
                    {
                        // The slot number i also becomes RandomSpriteIndex, so indices run 1 to 5
                        // rather than from zero.
                        for (int i = 1; i <= 5; i++)
                        {
                            string _playerID = string.Empty;
                            int _level = -1;

                            if (response.ScriptData.ContainsKey("Friend" + i + "PlayerId"))
                                _playerID = response.ScriptData.GetString("Friend" + i + "PlayerId");
                            if (response.ScriptData.ContainsKey("Friend" + i + "LevelData"))
                                    {
                                            var list = response.ScriptData.GetGSDataList("Friend" + i + "LevelData");
                                            // Only the first element of the LevelData list is
                                            // read.
                                            if (list != null && list.Count > 0 && list[0].ContainsKey("Level"))
                                            {
                                                _level = (int)list[0].GetInt("Level");
                                            }
                                    }
                           

                            // A slot lacking either an ID or a Level keeps its empty or -1 value
                            // and is skipped. For example, if Friend3LevelData is an empty list,
                            // player 3 is dropped while players 4 and 5 keep indices 4 and 5.
                            if (!string.IsNullOrEmpty(_playerID) && _level != -1)
                            {
                                _randomFriends.Add(new FriendData() { UserID = _playerID, Level = _level, RandomSpriteIndex = i });
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Error Retrieving Random Players Data: " + response.Errors.JSON);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(new Exception("Exception Retrieving Random Players Data...", e));

                }
                Callback(_randomFriends);
            });
    }

    /// <summary>
    /// Requests the same "HighestLevel" leaderboard as GetFriendsFacebook, but maps each UserId to
    /// the entry's Level field, parsed from its JSON string form.
    /// </summary>
    public void PlaceFriendsPositionsOnMapFacebook(Action<Dictionary<string, int>> Callback)
    {
        new SocialLeaderboardDataRequest()
            .SetLeaderboardShortCode("HighestLevel")
            .SetDontErrorOnNotSocial(true)
            .SetEntryCount(50)
            .Send((response) => {
                if (!response.HasErrors)
                {
                    Dictionary<string, int> friendLevels = new Dictionary<string, int>();

                    foreach (LeaderboardDataResponse._LeaderboardData entry in response.Data)
                    {
						int rank = (int)entry.Rank;
						string username = entry.UserName;
						
						Debug.Log(entry.UserId + " " + entry.JSONData["Level"]);
						// This throws if two entries share a UserId or if Level is not an integer
						// string.
						friendLevels.Add(entry.UserId, int.Parse(entry.JSONData["Level"].ToString()));
                    }

                    Callback(friendLevels);

                }
                else
                {
                    Debug.LogError("Error Retrieving friends Data...");

                    Callback(new Dictionary<string, int>());
                }
            });
    }

    /// <summary>
    /// Reads the top 10 social entries of a per-level leaderboard; LevelNumber 7 gives the short
    /// code "Scores.Level.7". Position is parsed from Rank's string form and score from the entry's
    /// JSON "Score" field.
    /// </summary>
    public void GetLeadboardOnLevelFacebook(int LevelNumber, Action<List<LeadboardPlayerData>> Callback)
    {
        new SocialLeaderboardDataRequest()
            .SetDontErrorOnNotSocial(true)
            .SetLeaderboardShortCode("Scores.Level." + LevelNumber)
            .SetEntryCount(10)
			.Send((response) => {
				List<LeadboardPlayerData> _playerData = new List<LeadboardPlayerData>();
				if (!response.HasErrors)
				{
					foreach(LeaderboardDataResponse._LeaderboardData entry in response.Data)
					{
                        LeadboardPlayerData _newData = new LeadboardPlayerData();
                        _newData.Name = entry.UserName;
                        _newData.userID = entry.UserId;
                        _newData.position = int.Parse(entry.Rank.ToString());
                        _newData.score = int.Parse(entry.JSONData["Score"].ToString());
                        _playerData.Add(_newData);
					}

                    // An empty result is only logged; the callback still receives the empty list.
                    if(_playerData.Count == 0)
                    {
                        Debug.LogError("Leadboard Data empty. Maybe this level has no score set?");
                    }

				}
				else
				{
					Debug.LogError("Error Retrieving leadboard Data. Maybe this level has no score set?");
                    Debug.LogError(response.Errors.JSON);
				}
                Callback(_playerData);
            });
    }

    /// <summary>
    /// Builds the ID list from the stored random players and asks a social LeaderboardDataRequest
    /// for exactly that many entries, restricted to those IDs through SetFriendIds. With five
    /// stored players the entry count is 5.
    /// </summary>
    public void GetLeadboardOnLevelRandom(int LevelNumber, Action<List<LeadboardPlayerData>> Callback)
    {

        List<string> friendIds = new List<string>();
        foreach(FriendData data in NetworkManager.Instance.FriendsManager.RandomFriends)
        {
            friendIds.Add(data.UserID);
        }

        new LeaderboardDataRequest()
            .SetDontErrorOnNotSocial(true)
            .SetSocial(true)
            .SetLeaderboardShortCode("Scores.Level." + LevelNumber)
            .SetFriendIds(friendIds)
            .SetEntryCount(friendIds.Count)
			.Send((response) => {
				List<LeadboardPlayerData> _playerData = new List<LeadboardPlayerData>();
				if (!response.HasErrors)
				{
					foreach(LeaderboardDataResponse._LeaderboardData entry in response.Data)
					{
                        LeadboardPlayerData _newData = new LeadboardPlayerData();
                        // Entries without a user name are shown with the localized anonymous
                        // label.
                        if (string.IsNullOrEmpty(entry.UserName))
                        {
                            _newData.Name = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericAnonymous);
                        }
                        else
                        {
                            _newData.Name = entry.UserName;
                        }
                        _newData.userID = entry.UserId;
                        _newData.position = int.Parse(entry.Rank.ToString());
                        _newData.score = int.Parse(entry.JSONData["Score"].ToString());
                        _playerData.Add(_newData);
					}

                    if(_playerData.Count == 0)
                    {
                        Debug.LogError("Leadboard Data empty. Maybe this level has no score set?");
                    }

				}
				else
				{
					// An error is only logged as a warning here; the callback still receives the
					// empty list.
					Debug.LogWarning("Error Retrieving leadboard \"Scores.Level." + LevelNumber + "\". Maybe this level has no score set?");
				}
                Callback(_playerData);
            });
    }
}

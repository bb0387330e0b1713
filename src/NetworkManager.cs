using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Entry point to the online services: owns the data, friends, login and currency managers and
/// hands login results on to the ConnectionManager.
/// </summary>
public class NetworkManager : MonoBehaviour
{
    public delegate void OnFriendsOnMapLoadedEvent();
    public delegate void OnPlayerPictureLoadedEvent();

    public static NetworkManager Instance;

    public static event OnFriendsOnMapLoadedEvent OnFriendsOnMapLoaded;
    public static event OnPlayerPictureLoadedEvent OnPlayerPictureLoaded;

    public NetworkDataManager DataManager;
    public NetworkFriendsManager FriendsManager;
    public GamesparksLogin LoginManger;
    public NetworkCurrencyManager CurrencyManager;

    /// <summary>
    /// The server's id of the signed-in player, set by each login.
    /// </summary>
    public string UserID;

    /// <summary>
    /// Rows of the leaderboard of the level opened last, the player's own row included.
    /// </summary>
    public List<LeadboardPlayerData> leadboardList = new List<LeadboardPlayerData>();

    #region UNITY_MESSAGES

    public void Awake()
    {
        Instance = this;

        // Created here so that every Start (e.g. GUIEventsNotifications) finds them.
        DataManager = new NetworkDataManager();
        FriendsManager = new NetworkFriendsManager();
        LoginManger = new GamesparksLogin();
        CurrencyManager = new NetworkCurrencyManager();
    }

    public void Start()
    {
        // The clock starts from the device's time; a login replaces it with the server's.
        DataManager.GetCurrentDateTime();
    }

    #endregion

    #region Public Methods

    public bool IsYou(string userId)
    {
        return LoginManger.IsYou(userId);
    }

    public void LoginSuccessful()
    {
        ConnectionManager.Instance.LoginSuccessful();
        DataManager.GetCurrentDateTime();
        DataManager.SendQueuedAskForLifeMessages();
    }

    public void LoginFailed()
    {
        ConnectionManager.Instance.LoginFailed();
    }

    public void LoginWithFBSuccessful()
    {
        LoginSuccessful();
    }

    public void LoginWithFBFailed()
    {
        ConnectionManager.Instance.LoginWithFBFailed();
    }

    public void FriendsOnMapLoaded()
    {
        if (OnFriendsOnMapLoaded != null)
        {
            OnFriendsOnMapLoaded();
        }
    }

    public void PlayerPictureLoaded()
    {
        if (OnPlayerPictureLoaded != null)
        {
            OnPlayerPictureLoaded();
        }
    }

    #endregion
}

using System.Collections;
using Facebook.Unity;
using GameSparks.Core;
using UnityEngine;

/// <summary>
/// Keeps the sign-in to the game server: logs in at start (Facebook, else stored account, else
/// device ID), again after GS.Reconnect, and tells the game about each login through the static
/// events. The connection counts as authenticated from a successful login until the server is lost.
/// </summary>
public class ConnectionManager : MonoBehaviour
{
    public delegate void OnLoginStarted();
    public delegate void OnLoginSuccessful();
    public delegate void OnLoginFailed(ConnectionType connectionType);
    public delegate void OnLoginFbFailed();
    public delegate void OnGameSparksTimeOutEvent(bool useFacebook);

    public static ConnectionManager Instance;

    public static event OnLoginStarted OnLoginStartedEvent;
    public static event OnLoginSuccessful OnLoginSuccessfulEvent;
    public static event OnLoginFailed OnLoginFailedEvent;
    public static event OnLoginFbFailed OnLoginFbFailedEvent;
    public static event OnGameSparksTimeOutEvent OnGameSparksTimeOut;

    /// <summary>
    /// The scene's "no connection" button, handed over by InitScript.Awake. Shown while not
    /// authenticated.
    /// </summary>
    public GameObject NoConnectionButton;

    /// <summary>
    /// Dialog shown when the stored account or Facebook login fails.
    /// </summary>
    public LoginFailedViewScript LoginFailedView;

    /// <summary>
    /// The main scene's e-mail login view, opened when the player wants to try the account login
    /// again with other data.
    /// </summary>
    public GameObject LoginView;

    // Seconds of game time to wait for the server's answer to a login.
    private const float loginTimeOut = 10f;

    private bool isAuthenticated = false;

    /// <summary>
    /// The login waiting for its answer; None when no login is pending.
    /// </summary>
    private ConnectionType pendingLogin = ConnectionType.None;

    /// <summary>
    /// Counts the logins started, so a timeout only fires for the login it was started for.
    /// </summary>
    private int loginCount = 0;

    public bool IsAuthenticated
    {
        get { return isAuthenticated; }
    }

    #region UNITY_MESSAGES

    public void Awake()
    {
        Instance = this;
    }

    public void OnEnable()
    {
        GS.GameSparksAvailable += onGameSparksAvailable;
    }

    public void OnDisable()
    {
        GS.GameSparksAvailable -= onGameSparksAvailable;
    }

    public IEnumerator Start()
    {
        // The dialog is a scene reference, so it is only known from Start on.
        LoginFailedView.OnTryLoginWithNewData += onTryLoginWithNewData;
        LoginFailedView.OnSkipAccountLogin += onSkipAccountLogin;

        updateNoConnectionButton();

        // A Facebook login kept from before is known once FacebookManager has initialised Facebook.
        yield return new WaitUntil(() => FB.IsInitialized);
        login();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Connects the game server with a Facebook access token. Unlike a direct
    /// GamesparksLogin.LoginWithFB, the login is announced and timed.
    /// </summary>
    public void LoginWithFacebook(string accessToken)
    {
        startLogin(ConnectionType.Facebook);
        NetworkManager.Instance.LoginManger.LoginWithFB(accessToken, string.Empty);
    }

    /// <summary>
    /// A login (device, account or Facebook) succeeded.
    /// </summary>
    public void LoginSuccessful()
    {
        pendingLogin = ConnectionType.None;
        isAuthenticated = true;
        updateNoConnectionButton();

        if (OnLoginSuccessfulEvent != null)
        {
            OnLoginSuccessfulEvent();
        }
    }

    /// <summary>
    /// A device or account login failed. The session of an earlier login is kept. The stored
    /// account login started here and a retry from the login view show the login-failed dialog.
    /// </summary>
    public void LoginFailed()
    {
        ConnectionType connectionType = pendingLogin;
        pendingLogin = ConnectionType.None;

        if (connectionType == ConnectionType.Account || LoginView.activeSelf)
        {
            showLoginFailedView(LoginFailedReason.AccountLoginFailed);
        }

        if (OnLoginFailedEvent != null)
        {
            OnLoginFailedEvent(connectionType);
        }
    }

    public void LoginWithFBFailed()
    {
        pendingLogin = ConnectionType.None;
        showLoginFailedView(LoginFailedReason.FacebookLoginFailed);

        if (OnLoginFbFailedEvent != null)
        {
            OnLoginFbFailedEvent();
        }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Logs in with Facebook while it is logged in, else with the stored account when there is
    /// one, else with the device ID.
    /// </summary>
    private void login()
    {
        string email = PlayerPrefs.GetString("AccountEmail", null);
        string password = PlayerPrefs.GetString("AccountPassword", null);

        if (FB.IsLoggedIn)
        {
            LoginWithFacebook(AccessToken.CurrentAccessToken.TokenString);
        }
        else if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
        {
            startLogin(ConnectionType.Account);
            NetworkManager.Instance.LoginManger.LoginWithEmail(KawaiiEncryption.Instance.Decrypt(email), KawaiiEncryption.Instance.Decrypt(password));
        }
        else
        {
            loginWithDeviceId();
        }
    }

    private void loginWithDeviceId()
    {
        startLogin(ConnectionType.DeviceId);
        NetworkManager.Instance.LoginManger.LoginWithDeviceId();
    }

    private void startLogin(ConnectionType connectionType)
    {
        pendingLogin = connectionType;
        loginCount++;

        if (OnLoginStartedEvent != null)
        {
            OnLoginStartedEvent();
        }

        StartCoroutine(waitForLoginAnswer(loginCount, connectionType == ConnectionType.Facebook));
    }

    private IEnumerator waitForLoginAnswer(int login, bool useFacebook)
    {
        yield return new WaitForSeconds(loginTimeOut);

        // Only the latest login counts, and only while its answer is still missing.
        if (login == loginCount && pendingLogin != ConnectionType.None)
        {
            Debug.LogWarning("GameSparks login timed out");
            pendingLogin = ConnectionType.None;

            if (OnGameSparksTimeOut != null)
            {
                OnGameSparksTimeOut(useFacebook);
            }
        }
    }

    /// <summary>
    /// GameSparks reports the server found again (after a reconnect) or lost.
    /// </summary>
    private void onGameSparksAvailable(bool available)
    {
        if (available)
        {
            login();
        }
        else
        {
            isAuthenticated = false;
            updateNoConnectionButton();
            InitScript.Instance.SetUIGameSparksUnavailable();
        }
    }

    private void showLoginFailedView(LoginFailedReason reason)
    {
        LoginFailedView.SetFailedInformation(reason);
        LoginFailedView.gameObject.SetActive(true);
    }

    /// <summary>
    /// "Try again" in the login-failed dialog: the player enters the account data anew.
    /// </summary>
    private void onTryLoginWithNewData()
    {
        LoginView.SetActive(true);
    }

    /// <summary>
    /// "Skip" in the login-failed dialog: play signed in with the device ID instead.
    /// </summary>
    private void onSkipAccountLogin()
    {
        loginWithDeviceId();
    }

    private void updateNoConnectionButton()
    {
        NoConnectionButton.SetActive(!isAuthenticated);
    }

    #endregion
}

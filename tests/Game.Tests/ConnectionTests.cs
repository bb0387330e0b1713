/*
 * Connection tests that build the example scene and advance it frame by frame with Step and
 * RunSeconds, at a fixed 1/30 s per frame. A fake server is installed by setting GS.ServerHandler
 * to a function that maps a request kind and its data to an answer; a null answer leaves the
 * request unanswered. Each test then drives the views the way a player would and checks three
 * things: GS.SentRequests, the visible views, and the PlayerPrefs of the scene's data folder. The
 * helpers at the end supply the shared server, a scene started with it, a data folder holding an
 * encrypted stored account, and the list of avatars on the map.
 */
using System;
using System.Collections.Generic;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Sign-in, account view, login view, password recovery, Facebook, offline.</summary>
public class ConnectionTests
{
    [Fact]
    public void DeviceLoginAuthenticatesAndReloadsThePlayersData()
    {
        Scene scene = TestScene.Build();
        // The handler is set before any frame runs, so the start-up device login already finds the
        // server.
        GS.ServerHandler = server();
        bool started = false;
        ConnectionManager.OnLoginStartedEvent += () => started = true;

        // Two seconds is 60 frames, enough for the login and the follow-up requests asserted
        // below.
        scene.RunSeconds(2f);

        Assert.True(started);
        Assert.True(scene.ConnectionManager.IsAuthenticated);
        Assert.Equal("user-1", scene.NetworkManager.UserID);
        // The server sent "Clementine-Sophie", but the stored name is expected to be "Clementine".
        Assert.Equal("Clementine", PlayerPrefs.GetString("UserName", null));
        Assert.False(scene.InitScript.NoConnectionButton.activeSelf);
        Assert.False(scene.LoadingView.activeSelf);
        Assert.Contains(GS.SentRequests, r => r.Kind == "DeviceAuthenticationRequest");
        Assert.Contains(GS.SentRequests, r => r.Kind == "LogEventRequest" && r.Data.GetString("eventKey") == "BoosterGet");
        Assert.Contains(GS.SentRequests, r => r.Kind == "LeaderboardsEntriesRequest");

        // The server goes away: the next request finds none, and the game turns offline.
        GS.ServerHandler = null;
        // This request now finds no handler; a single frame is enough for the game to drop its
        // authentication and show the offline state.
        scene.InitScript.AddGems(1);
        scene.Step();

        Assert.False(scene.ConnectionManager.IsAuthenticated);
        Assert.True(scene.InitScript.NoConnectionButton.activeSelf);
        Assert.Equal(FortuneWheelState.NoConnection, scene.FortuneWheelController.WheelState);
    }

    [Fact]
    public void FailedOrUnansweredLoginHidesTheLoadingView()
    {
        Scene scene = TestScene.Started();
        List<ConnectionType> failed = new List<ConnectionType>();
        List<bool> timedOut = new List<bool>();
        ConnectionManager.OnLoginFailedEvent += (type) => failed.Add(type);
        ConnectionManager.OnGameSparksTimeOut += (useFacebook) => timedOut.Add(useFacebook);

        // Every request gets an error answer, so the device login fails instead of timing out.
        GS.ServerHandler = (kind, data) => new GSRequestData().Add("error", "unknown device");
        GS.Reconnect();
        scene.Step(2);
        // Two frames in, the failed answer has not yet hidden the loading view; it goes within the
        // next 1.5 s.
        Assert.True(scene.LoadingView.activeSelf);
        scene.RunSeconds(1.5f);

        Assert.Equal(new[] { ConnectionType.DeviceId }, failed);
        Assert.False(scene.ConnectionManager.IsAuthenticated);
        Assert.False(scene.LoadingView.activeSelf);

        // A null answer means no reply at all, which exercises the timeout path rather than the
        // failure path.
        GS.ServerHandler = (kind, data) => null;
        GS.Reconnect();
        // The loading view is still up after 9 s, and the timeout has fired by 11.5 s.
        scene.RunSeconds(9f);
        Assert.True(scene.LoadingView.activeSelf);
        scene.RunSeconds(2.5f);

        // The reported flag is false because this was a device login, not a Facebook one.
        Assert.Equal(new[] { false }, timedOut);
        Assert.False(scene.LoadingView.activeSelf);
    }

    [Fact]
    public void AccountViewCreatesAnAccountAndStoresItEncrypted()
    {
        Scene scene = startedWithServer();
        AnimationManagerAccountCreateLoginView view = scene.Get<AnimationManagerAccountCreateLoginView>();

        scene.Get<GUIEventsMenuCircle>().AccountTouched();
        Assert.True(view.gameObject.activeSelf);
        // The first input is the e-mail; the server answers its EmailGet event with empty data,
        // and server() treats every e-mail as new.
        type(view, "mia@example.com");
        Assert.True(view.ActionButton.interactable);
        view.ActionButtonTouched();
        scene.Step();

        type(view, "abc");
        // A three-character password leaves the action button off, while "secret1" turns it on.
        Assert.False(view.ActionButton.interactable);
        type(view, "secret1");
        Assert.True(view.ActionButton.interactable);
        view.ActionButtonTouched();
        // Three frames cover the registration and the login that follows it.
        scene.Step(3);

        Assert.Equal("mia@example.com", GS.SentRequests.Find(r => r.Data.GetString("eventKey") == "EmailGet").Data.GetString("email"));
        GSSentRequest registration = GS.SentRequests.Find(r => r.Kind == "RegistrationRequest");
        Assert.Equal("mia@example.com", registration.Data.GetString("userName"));
        Assert.Equal("secret1", registration.Data.GetString("password"));
        Assert.False(view.gameObject.activeSelf);
        Assert.True(scene.NetworkManager.LoginManger.IsMCAccount);
        // "user-2" is returned only by a plain AuthenticationRequest in server(), so the game must
        // also have logged in after registering.
        Assert.Equal("user-2", scene.NetworkManager.UserID);
        string storedEmail = PlayerPrefs.GetString("AccountEmail", null);
        // The stored value must differ from the plain text yet decrypt back to it.
        Assert.NotEqual("mia@example.com", storedEmail);
        Assert.Equal("mia@example.com", KawaiiEncryption.Instance.Decrypt(storedEmail));
        Assert.Equal("secret1", KawaiiEncryption.Instance.Decrypt(PlayerPrefs.GetString("AccountPassword", null)));
    }

    [Fact]
    public void LoginViewFromTheFailedDialogStoresTheAccountForTheNextStart()
    {
        // "wrong12" is the one password server() rejects with DETAILS_INCORRECT, so the start-up
        // login fails and opens the failed dialog.
        string folder = storedAccount("old@example.com", "wrong12");
        Scene scene = startedWithServer(folder);
        LoginFailedViewScript failed = scene.Get<LoginFailedViewScript>();

        Assert.True(failed.gameObject.activeSelf);
        Assert.Equal("Account login failed", failed.Header.text);
        failed.CloseMenu();
        AnimationManagerMainSceneLoginView login = scene.Get<AnimationManagerMainSceneLoginView>();
        Assert.True(login.gameObject.activeSelf);
        // A retry that fails again brings the dialog back.
        login.InputFieldEmail.text = "old@example.com";
        login.InputFieldPassword.text = "wrong12";
        login.LoginButtonTouched();
        scene.Step(2);
        Assert.False(login.gameObject.activeSelf);
        Assert.True(failed.gameObject.activeSelf);
        Assert.Equal("Account login failed", failed.Header.text);
        failed.CloseMenu();
        login.InputFieldEmail.text = "mia@example.com";
        login.InputFieldPassword.text = "secret1";
        // The stub InputField only keeps its text, so the change handler is called by hand.
        login.OnValueChanged("secret1");
        Assert.True(login.LoginButton.interactable);
        login.LoginButtonTouched();
        scene.Step(2);

        Assert.False(login.gameObject.activeSelf);
        Assert.True(scene.ConnectionManager.IsAuthenticated);
        Assert.Equal("mia@example.com", KawaiiEncryption.Instance.Decrypt(PlayerPrefs.GetString("AccountEmail", null)));
        // The app quits before the next scene is built on the same folder; that scene's first
        // request must be the account login with the new credentials.
        Engine.SendApplicationQuit();

        Scene next = SceneBuilder.Build(folder);
        // The handler is set again for the new scene.
        GS.ServerHandler = server();
        next.Step(2);
        GSSentRequest first = GS.SentRequests[0];
        Assert.Equal("AuthenticationRequest", first.Kind);
        Assert.Equal("mia@example.com", first.Data.GetString("userName"));
        Assert.Equal("secret1", first.Data.GetString("password"));
    }

    [Fact]
    public void SkipInTheFailedDialogLogsInByDevice()
    {
        Scene scene = startedWithServer(storedAccount("old@example.com", "wrong12"));
        LoginFailedViewScript failed = scene.Get<LoginFailedViewScript>();
        Assert.True(failed.SkipButton.activeSelf);

        failed.SkipAccountLogin();
        scene.Step(2);

        Assert.False(failed.gameObject.activeSelf);
        // FindLast over kinds ending in "AuthenticationRequest" returns the latest login of either
        // kind, and it must be the device one.
        Assert.Equal("DeviceAuthenticationRequest", GS.SentRequests.FindLast(r => r.Kind.EndsWith("AuthenticationRequest")).Kind);
        Assert.True(scene.ConnectionManager.IsAuthenticated);
        Assert.False(scene.NetworkManager.LoginManger.IsMCAccount);
    }

    [Fact]
    public void PasswordRecoveryAnsweredWithActionCompleteCountsAsSuccess()
    {
        // The stored password is accepted, so the start-up login succeeds and the account view
        // opens as a summary.
        Scene scene = startedWithServer(storedAccount("mia@example.com", "secret1"));
        AnimationManagerAccountSummaryView view = scene.Get<AnimationManagerAccountSummaryView>();

        scene.Get<GUIEventsMenuCircle>().AccountTouched();
        Assert.True(view.gameObject.activeSelf);
        Assert.Equal("mia@example.com", view.EmailText.text);
        // The recovery is sent as an AuthenticationRequest carrying scriptData. server() answers
        // it with an error object whose action is "complete", and the view shows the success text.
        view.OnResetPassword();
        scene.Step();

        GSSentRequest recovery = GS.SentRequests.FindLast(r => r.Kind == "AuthenticationRequest");
        Assert.Equal("passwordRecoveryRequest", recovery.Data.GetGSData("scriptData").GetString("action"));
        Assert.Equal("Please check your above email account for the reset instructions!", view.ResetInstructionsText.text);
        Assert.False(view.LoadingPanel.activeSelf);
    }

    [Fact]
    public void FacebookButtonStartsTheFacebookLoginWhichComesBackNotLoggedIn()
    {
        // No Facebook test user is set here, and the test expects the login to come back logged
        // out without any FacebookConnectRequest.
        Scene scene = startedWithServer();
        bool fbFailed = false;
        ConnectionManager.OnLoginFbFailedEvent += () => fbFailed = true;

        scene.Get<GUIEventsFacebook>().FacebookLogin();
        Assert.True(scene.LoadingView.activeSelf);
        scene.RunSeconds(1.5f);

        Assert.True(fbFailed);
        Assert.False(Facebook.Unity.FB.IsLoggedIn);
        Assert.False(scene.LoadingView.activeSelf);
        Assert.DoesNotContain(GS.SentRequests, r => r.Kind == "FacebookConnectRequest");
        LoginFailedViewScript failed = scene.Get<LoginFailedViewScript>();
        Assert.True(failed.gameObject.activeSelf);
        Assert.Equal("Facebook login failed", failed.Header.text);
        Assert.False(failed.SkipButton.activeSelf);

        failed.CloseMenu();
        Assert.False(failed.gameObject.activeSelf);
        Assert.False(scene.View("MainSceneLoginView").activeSelf);
    }

    [Fact]
    public void FacebookLoginConnectsTheServerAndLogoutGoesBackToTheDevice()
    {
        Scene scene = startedWithServer();
        // After the device login, the map shows the two random players from RandomPlayersGet.
        Assert.Equal(new[] { "p1", "p2" }, avatarUsers(scene));
        Facebook.Unity.FB.SetTestUser("fb-1", "fb-token");
        GUIEventsFacebook button = scene.Get<GUIEventsFacebook>();

        // With a test user set, the login sends that user's token in a FacebookConnectRequest.
        button.FacebookLogin();
        scene.RunSeconds(1.5f);

        Assert.Equal("fb-token", GS.SentRequests.Find(r => r.Kind == "FacebookConnectRequest").Data.GetString("accessToken"));
        Assert.Equal("user-fb", scene.NetworkManager.UserID);
        Assert.NotNull(InitScript.ProfilePic);
        Image picture = scene.Get<PlayerAvatar>().image;
        Assert.Same(InitScript.ProfilePic, picture.sprite);
        Assert.True(picture.enabled);
        Assert.False(scene.FacebookManager.FacebookButton.activeSelf);
        Assert.False(scene.LoadingView.activeSelf);
        // The random players of the device login left the map: the player and her friend stand there.
        Assert.Empty(scene.NetworkManager.FriendsManager.RandomFriends);
        // The social board returns the friend first and the player second, and the avatars follow
        // that order.
        Assert.Equal(new[] { "user-fb", "user-f2" }, avatarUsers(scene));

        // A second touch while logged in logs out, and the game falls back to a device login.
        button.FacebookLogin();
        scene.Step(2);

        Assert.False(Facebook.Unity.FB.IsLoggedIn);
        Assert.Null(InitScript.ProfilePic);
        Assert.False(picture.enabled);
        // The latest request among logins and Facebook connects must be the device login.
        Assert.Equal("DeviceAuthenticationRequest", GS.SentRequests.FindLast(r => r.Kind.EndsWith("AuthenticationRequest") || r.Kind == "FacebookConnectRequest").Kind);
        Assert.Equal("user-1", scene.NetworkManager.UserID);
    }

    [Fact]
    public void FacebookLoginKeptFromBeforeSignsInAtStartAndAtReconnect()
    {
        Scene scene = TestScene.Build();
        GS.ServerHandler = server();
        Facebook.Unity.FB.SetTestUser("fb-1", "fb-token");
        PlayerPrefs.SetInt("DialogRead_FirstStart", 1);
        scene.RunSeconds(2f);

        Assert.Equal("fb-token", GS.SentRequests.Find(r => r.Kind == "FacebookConnectRequest").Data.GetString("accessToken"));
        Assert.Equal("user-fb", scene.NetworkManager.UserID);
        Assert.True(scene.Get<PlayerAvatar>().image.enabled);
        Assert.False(scene.FacebookManager.FacebookButton.activeSelf);
        Assert.Equal(new[] { "user-fb", "user-f2" }, avatarUsers(scene));

        // Back on the map after a won level, her avatar stands at the level she reached.
        TestScene.Play(scene, 1);
        TestScene.Win(scene.LevelManager);
        scene.Get<AnimationManagerMenuComplete>().Next();
        scene.Step(2);
        // After level 1 is won, the player's avatar must stand at the world position of Level2,
        // even though the server gave her Level 1.
        Assert.Equal(scene.LevelsMap.transform.Find("Level2").position, FacebookManager.Friends.Find(f => f.UserID == "user-fb").Avatar.transform.position);

        GS.Reconnect();
        scene.RunSeconds(2f);

        // There are two connects, one at start and one at the reconnect, and no device login at
        // all.
        Assert.Equal(2, GS.SentRequests.FindAll(r => r.Kind == "FacebookConnectRequest").Count);
        Assert.DoesNotContain(GS.SentRequests, r => r.Kind == "DeviceAuthenticationRequest");
        Assert.Equal("user-fb", scene.NetworkManager.UserID);
    }

    [Fact]
    public void OfflineFeatureShowsNoConnectionInfoAndReconnectShowsItAgain()
    {
        // No server handler is set, so the start-up login gets no answer and the game stays
        // offline.
        Scene scene = TestScene.Started();
        GUIEventsNoConnection noConnection = scene.Get<GUIEventsNoConnection>();
        GameObject info = scene.View("InfoView");
        Assert.False(scene.ConnectionManager.IsAuthenticated);
        Assert.True(noConnection.gameObject.activeSelf);

        // While offline, the Facebook button shows the no-connection info instead of logging in.
        scene.Get<GUIEventsFacebook>().FacebookLogin();
        Assert.True(info.activeSelf);
        Assert.Equal("There is no connection to the server. Please try again later.", info.GetComponent<AnimationManagerInfoView>().MessageText.text);
        info.SetActive(false);

        noConnection.TryToReconnect();
        Assert.True(noConnection.Particles.gameObject.activeSelf);
        scene.RunSeconds(9f);
        // At 9 s the reconnect is still waiting; by 10.5 s it has timed out, shown the info and
        // stopped the particles.
        Assert.False(info.activeSelf);
        scene.RunSeconds(1.5f);

        Assert.True(info.activeSelf);
        Assert.False(noConnection.Particles.gameObject.activeSelf);
        Assert.Equal(FortuneWheelState.NoConnection, scene.FortuneWheelController.WheelState);

        // With the server back, a reconnect logs in again and the button goes away.
        info.SetActive(false);
        GS.ServerHandler = server();
        noConnection.TryToReconnect();
        // Eleven seconds covers the login against the restored server.
        scene.RunSeconds(11f);

        Assert.True(scene.ConnectionManager.IsAuthenticated);
        Assert.False(noConnection.gameObject.activeSelf);
        Assert.False(info.activeSelf);
    }

    // ---- helpers ----

    /// <summary>
    /// The server: devices and accounts log in, every e-mail is new, two random players and one
    /// Facebook friend play, other requests stay unanswered.
    /// </summary>
    private static Func<string, GSData, GSData> server()
    {
        // The server() answer rules are checked in order, so the first matching kind wins.
        return (kind, data) =>
        {
            // This is null for requests without scriptData. It is what tells the password recovery
            // apart from a plain account login.
            GSData script = data.GetGSData("scriptData");
            if (kind == "DeviceAuthenticationRequest")
            {
                return new GSRequestData().Add("userId", "user-1").Add("displayName", "Clementine-Sophie");
            }
            if (kind == "FacebookConnectRequest")
            {
                return new GSRequestData().Add("userId", "user-fb").Add("displayName", "Fay");
            }
            if (kind == "AuthenticationRequest" && script != null)
            {
                return new GSRequestData().Add("error", new GSRequestData().Add("action", "complete"));
            }
            if (kind == "AuthenticationRequest")
            {
                // "wrong12" is the only rejected password; any other password logs in as "user-2".
                return data.GetString("password") == "wrong12"
                    ? new GSRequestData().Add("error", "DETAILS_INCORRECT")
                    : new GSRequestData().Add("userId", "user-2").Add("displayName", "Mia");
            }
            if (data.GetString("eventKey") == "RandomPlayersGet")
            {
                // The two random players are at levels 2 and 3.
                return new GSRequestData().Add("scriptData", new GSRequestData()
                    .Add("Friend1PlayerId", "p1").Add("Friend1LevelData", new List<object> { new GSRequestData().Add("Level", 2) })
                    .Add("Friend2PlayerId", "p2").Add("Friend2LevelData", new List<object> { new GSRequestData().Add("Level", 3) }));
            }
            if (kind == "SocialLeaderboardDataRequest")
            {
                // The social board holds the player's own row too.
                GSRequestData friend = new GSRequestData().Add("userId", "user-f2").Add("rank", 1).Add("Level", 4)
                    .Add("externalIds", new GSRequestData().Add("FB", "fb-2"));
                GSRequestData own = new GSRequestData().Add("userId", "user-fb").Add("rank", 2).Add("Level", 1)
                    .Add("externalIds", new GSRequestData().Add("FB", "fb-1"));
                // The friend's row comes before the player's own row.
                return new GSRequestData().Add("data", new List<object> { friend, own });
            }
            if (kind == "RegistrationRequest" || (kind == "LogEventRequest" && data.GetString("eventKey") == "EmailGet"))
            {
                // An empty answer counts as a reply, so registration and the e-mail check go
                // ahead.
                return new GSRequestData();
            }
            // Any other kind gets no reply.
            return null;
        };
    }

    /// <summary>The example's scene (on the given data folder, else a fresh one) started with the server.</summary>
    private static Scene startedWithServer(string folder = null)
    {
        // With no folder a fresh scene is built; with a folder, its stored prefs are used.
        Scene scene = folder == null ? TestScene.Build() : SceneBuilder.Build(folder);
        GS.ServerHandler = server();
        // Sixty frames let the start-up login finish before the test acts.
        scene.RunSeconds(2f);
        return scene;
    }

    private static string storedAccount(string email, string password)
    {
        string folder = TestScene.NewDataFolder();
        // A scene is built on the folder first, then the prefs are written and saved, so a later
        // SceneBuilder.Build(folder) starts with this account, as the tests expect.
        SceneBuilder.Build(folder);
        PlayerPrefs.SetString("UserName", "Mia");
        PlayerPrefs.SetString("AccountEmail", KawaiiEncryption.Instance.Encrypt(email));
        PlayerPrefs.SetString("AccountPassword", KawaiiEncryption.Instance.Encrypt(password));
        PlayerPrefs.Save();
        return folder;
    }

    /// <summary>The players of the avatars standing on the map.</summary>
    private static List<string> avatarUsers(Scene scene)
    {
        List<string> users = new List<string>();
        // The map must have an "Avatars" child, because Find returns null otherwise and the loop
        // throws. The loop walks a copy of the children.
        foreach (Transform avatar in scene.LevelsMap.transform.Find("Avatars"))
        {
            users.Add(avatar.GetComponent<FriendAvatar>().FriendData.UserID);
        }
        return users;
    }

    private static void type(AnimationManagerAccountCreateLoginView view, string text)
    {
        // The text is set and the change handler called by hand, since the stub field raises no
        // event.
        view.InputField.text = text;
        view.OnValueChanged(text);
    }
}

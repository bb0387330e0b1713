/*
 * Drives the started scene through the menu circle and the views reached from it, checking both
 * what is shown and what is stored in player preferences. The helpers chain: openCircle presses
 * the settings button and waits half a second, openSettings reopens the circle and touches its
 * settings entry, and loggedIn answers the device login with a given user id. Persistence is
 * checked by building a second scene on the same data folder and running it for two seconds, so
 * values written by the first scene are read back at that start. Support and store actions are
 * checked through the support SDK's recorded call list and the engine's list of opened URLs.
 */
using Assets.SimpleAndroidNotifications;
using GameSparks.Core;
using Helpshift;
using UnityEngine;
using Xunit;

/// <summary>Menu circle, settings, language, feedback, support, tutorial and quit.</summary>
public class MenuTests
{
    [Fact]
    public void MenuCircleTogglesSoundAndMusicAndTheNextStartKeepsThem()
    {
        Scene scene = TestScene.Started();
        GUIEventsSettings settingsButton = scene.Get<GUIEventsSettings>();
        GUIEventsMenuCircle circle = openCircle(scene);

        Assert.True(circle.ExitAnimation.gameObject.activeSelf);
        Assert.False(circle.SoundOffObject.activeSelf);
        Assert.False(circle.MusicOffObject.activeSelf);
        // The full volume at the start is the baseline that makes the zeros after the two toggles
        // meaningful.
        Assert.Equal(1f, scene.SoundBase.AudioSource.volume);

        circle.SoundOff();
        circle.MusicOff();

        Assert.Equal(0f, scene.SoundBase.AudioSource.volume);
        Assert.Equal(0f, scene.MusicBase.AudioSource.volume);
        // The default of -1 tells a key that was never written apart from one written as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Sound", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("Music", -1));
        Assert.True(circle.SoundOffObject.activeSelf);
        Assert.True(circle.MusicOffObject.activeSelf);

        // Pressing the settings button while the circle is open closes the circle; the half second
        // lets its closing finish before the check.
        settingsButton.OpenSettings();
        scene.RunSeconds(0.5f);
        Assert.False(circle.gameObject.activeSelf);

        // The next start plays muted and the circle's icons still read off.
        Scene next = SceneBuilder.Build(scene.DataFolder);
        // Two seconds give the new scene time to start and apply the stored Sound and Music
        // values.
        next.RunSeconds(2f);
        Assert.Equal(0f, next.SoundBase.AudioSource.volume);
        Assert.Equal(0f, next.MusicBase.AudioSource.volume);
        circle = openCircle(next);
        Assert.True(circle.SoundOffObject.activeSelf);
        Assert.True(circle.MusicOffObject.activeSelf);

        // SoundOff is a toggle: on a muted start it turns sound back on and stores 1.
        circle.SoundOff();
        Assert.Equal(1f, next.SoundBase.AudioSource.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound", -1));
        Assert.False(circle.SoundOffObject.activeSelf);
    }

    [Fact]
    public void SettingsStoreHintsAndPushAndPushOffCancelsTheLifeNotification()
    {
        Scene scene = TestScene.Started();
        AnimationManagerSettings settings = openSettings(scene);

        Assert.Equal("Settings", settings.Header.text);
        // No login happens here, so the account text shows the not-connected message; after a
        // login it shows the user id instead.
        Assert.Equal("Not connected", settings.AccountIdText.text);
        Assert.Equal(1f, settings.HintsSlider.value);
        Assert.Equal(1f, settings.PushSlider.value);

        settings.ToggleHints();
        Assert.Equal(0f, settings.HintsSlider.value);
        Assert.Equal(0, PlayerPrefs.GetInt("ShouldShowHints", -1));

        // With push on, spending a life schedules exactly one notification.
        scene.InitScript.SpendLife(1);
        Assert.Single(NotificationManager.Scheduled);

        settings.TogglePushNotifications();
        Assert.Equal(0f, settings.PushSlider.value);
        Assert.Equal(0, PlayerPrefs.GetInt("ShouldShowPushNotifications", -1));

        // The next reschedule of the life countdown cancels instead.
        scene.InitScript.SpendLife(1);
        // An empty list shows the earlier notification was cancelled, not merely that no new one
        // was added.
        Assert.Empty(NotificationManager.Scheduled);

        // Escape closes the settings view after one step.
        Engine.PressKey(KeyCode.Escape);
        scene.Step();
        Assert.False(settings.gameObject.activeSelf);
    }

    [Fact]
    public void GermanChangesTheTextsOnceAndIsAppliedAtTheNextStart()
    {
        Scene scene = TestScene.Started();
        AnimationManagerSettings settings = openSettings(scene);
        LanguagePickerScript picker = scene.Get<LanguagePickerScript>();
        int raised = 0;
        // OnLanguageChanged is static, so this handler stays subscribed after the test ends.
        LanguagePickerScript.OnLanguageChanged += () => raised++;

        picker.OnLanguageChangedToLanguage("de");

        Assert.Equal(1, raised);
        Assert.Equal("Einstellungen", settings.Header.text);
        Assert.Equal("Nicht verbunden", settings.AccountIdText.text);
        Assert.Equal("de", PlayerPrefs.GetString("ChoosenLanguage", null));
        Assert.True(picker.GermanPaw.activeSelf);
        Assert.False(picker.EnglishPaw.activeSelf);

        // Choosing the language that is already set raises no second event.
        picker.OnLanguageChangedToLanguage("de");
        Assert.Equal(1, raised);

        // The quit comes before the next scene is built on the same folder, which then starts in
        // German.
        Engine.SendApplicationQuit();
        Scene next = SceneBuilder.Build(scene.DataFolder);
        next.RunSeconds(2f);
        Assert.Equal("Einstellungen", openSettings(next).Header.text);
        Assert.True(next.Get<LanguagePickerScript>().GermanPaw.activeSelf);
    }

    [Fact]
    public void RateOpensTheStoreAndTheFeedbackDialogTakesBothBranches()
    {
        Scene scene = loggedIn("u1");
        // RateUs records the store page as the first opened URL.
        openSettings(scene).RateUs();
        Assert.Equal("market://details?id=com.example.puzzlegame", Engine.OpenedUrls[0]);

        GameObject view = scene.View("FeedbackRequestView");
        AnimationManagerFeedbackRequestView feedback = view.GetComponent<AnimationManagerFeedbackRequestView>();

        // No, then no again: asked less often.
        view.SetActive(true);
        Assert.Equal("Do you like the game?", feedback.Header.text);
        // Two negative answers close the view and store FeedbackChoice 2.
        feedback.NegativeTouched();
        feedback.NegativeTouched();
        Assert.False(view.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("FeedbackChoice", 0));

        // No, then yes: a support conversation with the account id.
        view.SetActive(true);
        // The second answer picks the branch: a positive one after a negative opens a support
        // conversation with the account id as metadata.
        feedback.NegativeTouched();
        feedback.PositiveTouched();
        Assert.False(view.activeSelf);
        Assert.Contains("showConversationWithMeta(AccountID=u1)", HelpshiftSdk.Calls);

        // Yes, then yes: rated, never asked again, the store opens.
        view.SetActive(true);
        // One positive answer keeps the view open for a second question; a second positive closes
        // it.
        feedback.PositiveTouched();
        Assert.True(view.activeSelf);
        feedback.PositiveTouched();
        Assert.False(view.activeSelf);
        Assert.Equal(-1, PlayerPrefs.GetInt("FeedbackChoice", 0));
        // A count of 2 means this branch opened exactly one URL after the one from RateUs.
        Assert.Equal(2, Engine.OpenedUrls.Count);
        Assert.StartsWith("market://details?id=", Engine.OpenedUrls[1]);
    }

    [Fact]
    public void ContactAndFaqReachSupportWithTheShownAccountId()
    {
        Scene scene = loggedIn("u1");
        AnimationManagerSettings settings = openSettings(scene);
        Assert.Equal("u1", settings.AccountIdText.text);

        settings.OnContactUsTouched();
        settings.OnFAQTouched();

        // Install and push registration come first, so the two touches add only the conversation
        // and FAQ entries, in touch order.
        Assert.Equal(new[] { "install()", "registerForPush(YOUR_FIREBASE_SENDER_ID)", "showConversationWithMeta(AccountID=u1)", "showFAQs()" }, HelpshiftSdk.Calls);
    }

    [Fact]
    public void TutorialPagesStopAtBothEnds()
    {
        Scene scene = TestScene.Started();
        AnimationManagerSettings settings = openSettings(scene);
        // Info closes settings and opens the tutorial on its first page.
        settings.Info();
        Tutorial tutorial = scene.View("Tutorial").GetComponent<Tutorial>();
        Assert.False(settings.gameObject.activeSelf);
        Assert.True(tutorial.gameObject.activeSelf);
        Assert.StartsWith("Swap two", tutorial.InfoText.text);

        tutorial.Next();
        Assert.Same(tutorial.sprites[1], tutorial.image.sprite);
        // There are nine pages (sprites 0 to 8): eight Nexts reach the last page, so ten in total
        // overshoot it by two and the page stays put.
        for (int i = 0; i < 9; i++)
        {
            tutorial.Next();
        }
        Assert.Equal("Collect stars to unlock rewards. Have fun!", tutorial.InfoText.text);
        Assert.Same(tutorial.sprites[8], tutorial.image.sprite);
        Assert.False(tutorial.NextButton.interactable);

        // Ten Backs from page 8 overshoot page 0 by two; Back is then disabled and Next enabled.
        for (int i = 0; i < 10; i++)
        {
            tutorial.Back();
        }
        Assert.StartsWith("Swap two", tutorial.InfoText.text);
        Assert.Same(tutorial.sprites[0], tutorial.image.sprite);
        Assert.False(tutorial.BackButton.interactable);
        Assert.True(tutorial.NextButton.interactable);

        // Left on the last page and reopened: page 0 with its image, Next on, Back off.
        for (int i = 0; i < 8; i++)
        {
            // Eight Nexts from page 0 land on the last page before the tutorial is closed.
            tutorial.Next();
        }
        tutorial.GetComponent<AnimationManagerTutorial>().CloseMenu();
        Assert.False(tutorial.gameObject.activeSelf);
        openSettings(scene).Info();
        Assert.StartsWith("Swap two", tutorial.InfoText.text);
        Assert.Same(tutorial.sprites[0], tutorial.image.sprite);
        Assert.True(tutorial.NextButton.interactable);
        Assert.False(tutorial.BackButton.interactable);
    }

    [Fact]
    public void ExitDialogQuitsOrCloses()
    {
        Scene scene = TestScene.Started();
        GUIEventsMenuCircle circle = openCircle(scene);
        circle.ExitTouched();
        GameObject view = scene.View("CloseGame");
        Assert.True(view.activeSelf);
        Assert.Equal("Leave the game?", view.GetComponent<AnimationManagerCloseGame>().Header.text);

        // Escape closes the exit dialog without requesting a quit.
        Engine.PressKey(KeyCode.Escape);
        scene.Step();
        Assert.False(view.activeSelf);
        Assert.False(Engine.QuitRequested);

        circle.ExitTouched();
        // Only OnGameExit asks the engine to quit.
        view.GetComponent<AnimationManagerCloseGame>().OnGameExit();
        Assert.True(Engine.QuitRequested);
    }

    private static GUIEventsMenuCircle openCircle(Scene scene)
    {
        scene.Get<GUIEventsSettings>().OpenSettings();
        // The half second lets the circle's opening finish before its component is read.
        scene.RunSeconds(0.5f);
        return scene.Get<GUIEventsMenuCircle>();
    }

    private static AnimationManagerSettings openSettings(Scene scene)
    {
        openCircle(scene).SettingsTouched();
        return scene.Get<AnimationManagerSettings>();
    }

    private static Scene loggedIn(string userId)
    {
        // The handler is set before the scene runs, so the login request made during the two
        // seconds gets the given user id.
        Scene scene = TestScene.Build();
        GS.ServerHandler = (kind, data) => kind == "DeviceAuthenticationRequest"
            ? new GSRequestData().Add("userId", userId).Add("displayName", "Mia")
            : new GSRequestData();
        scene.RunSeconds(2f);
        Assert.True(scene.ConnectionManager.IsAuthenticated);
        return scene;
    }
}

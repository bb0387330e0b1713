/*
 * Tests the game's start in a built scene: for a new player the loading view gives way to the name
 * entry; loading still ends when the Facebook or connection manager is removed; a stored name
 * leads to the first-start dialog instead; the Continue button waits for a typed name; and player
 * data is read back by the next start. Each test builds a scene on a data folder, then moves time
 * forward with Step or RunSeconds before checking views and data.
 */
using GameSparks.Core;
using UnityEngine;
using Xunit;

/// <summary>Start, player name, and the player's data kept between starts.</summary>
public class StartTests
{
    [Fact]
    public void NewPlayerSeesLoadingThenEnterName()
    {
        Scene scene = TestScene.Build();
        // After a single step the data is already loaded while the loading view still shows.
        scene.Step();

        Assert.True(scene.LoadingView.activeSelf);
        Assert.True(scene.KawaiiDataManager.IsLoaded);
        Assert.True(scene.FacebookManager.FacebookButton.activeSelf);

        // 1.5 seconds of play time are enough to end a new player's loading.
        scene.RunSeconds(1.5f);

        Assert.False(scene.LoadingView.activeSelf);
        Assert.True(scene.EnterNameView.activeSelf);
        Assert.Equal(5, scene.KawaiiDataManager.Lifes);
        Assert.Equal(1, scene.KawaiiDataManager.LatestReachedLevel);
        Assert.Equal(FortuneWheelState.NoConnection, scene.FortuneWheelController.WheelState);
    }

    [Fact]
    public void LoadingEndsInASceneWithoutTheFacebookOrConnectionManager()
    {
        // No Facebook manager: the device login's reload shows the scene's Facebook button.
        Scene scene = TestScene.Build();
        Object.Destroy(scene.FacebookManager.gameObject);
        // The static Instance is cleared as well, so nothing reaches the destroyed manager through
        // it.
        FacebookManager.Instance = null;
        // The handler answers only a DeviceAuthenticationRequest, with a userId of "me"; every
        // other request gets null.
        GS.ServerHandler = (kind, data) => kind == "DeviceAuthenticationRequest" ? new GSRequestData().Add("userId", "me") : null;
        scene.RunSeconds(2f);
        Assert.False(scene.LoadingView.activeSelf);
        Assert.True(scene.InitScript.FacebookButton.activeSelf);

        // No connection manager: the local data alone ends the loading.
        scene = TestScene.Build();
        Object.Destroy(scene.ConnectionManager.gameObject);
        ConnectionManager.Instance = null;
        scene.RunSeconds(2f);
        Assert.False(scene.LoadingView.activeSelf);
        Assert.True(scene.EnterNameView.activeSelf);
    }

    [Fact]
    public void StoredNameOpensFirstStartDialog()
    {
        string folder = TestScene.NewDataFolder();
        // This first build on the folder comes before the name is stored; the second build, on the
        // same folder, then starts with that name.
        SceneBuilder.Build(folder);
        PlayerPrefs.SetString("UserName", "Mia");
        PlayerPrefs.Save();

        Scene scene = SceneBuilder.Build(folder);
        scene.RunSeconds(1.5f);

        Assert.False(scene.EnterNameView.activeSelf);
        Assert.NotNull(scene.LevelManager.Textbox);
        Assert.True(scene.Textbox.activeSelf);
    }

    [Fact]
    public void EnterNameKeepsContinueShutUntilANameIsTyped()
    {
        Scene scene = TestScene.Started();
        AnimationManagerEnterNameView view = scene.Get<AnimationManagerEnterNameView>();

        view.InputField.text = string.Empty;
        // The test sets the text and calls the change handler itself, as typing would.
        view.OnValueChanged(string.Empty);
        Assert.False(view.ContinueButton.interactable);

        view.InputField.text = "Mia";
        view.OnValueChanged("Mia");
        Assert.True(view.ContinueButton.interactable);
        view.ContinueTouched();
        // One step after Continue lets the name view close.
        scene.Step();

        Assert.Equal("Mia", PlayerPrefs.GetString("UserName", null));
        Assert.False(scene.EnterNameView.activeSelf);
    }

    [Fact]
    public void PlayerDataIsReadBackByTheNextStart()
    {
        string folder = TestScene.NewDataFolder();
        Scene first = SceneBuilder.Build(folder);
        first.RunSeconds(1.5f);
        first.KawaiiDataManager.Gems = 42;
        first.KawaiiDataManager.AddLevelScore(1, 1234);
        first.KawaiiDataManager.AddLevelStars(1, 2);
        // The quit event comes before the second build on the same folder, which must then read
        // back the gems, score and stars set here.
        Engine.SendApplicationQuit();

        Scene second = SceneBuilder.Build(folder);
        second.RunSeconds(1.5f);

        Assert.Equal(42, second.KawaiiDataManager.Gems);
        Assert.Equal(1234, second.KawaiiDataManager.GetLevelScore(1));
        Assert.Equal(2, second.KawaiiDataManager.GetLevelStars(1));
    }
}

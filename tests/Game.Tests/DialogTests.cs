/*
 * Drives a built game scene through each kind of character dialog and checks what it shows, locks
 * and records. A dialog is open while LevelManager.Textbox is non-null, and taps go to that
 * TextboxScript. The first tap on a page that is still typing completes the page, and the next tap
 * turns it. Finishing a dialog stores 1 under its "DialogRead_" key in PlayerPrefs. namedPlayer
 * presets that key for the first-start dialog, so its tests open only level dialogs. The helpers
 * play, tap and tapThrough run the tap sequences each test needs, stepping the scene where a
 * change takes a frame.
 */
using GameSparks.Core;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

/// <summary>Character dialogs: first start, before and after levels.</summary>
public class DialogTests
{
    [Fact]
    public void FirstStartDialogOpensAfterTheNameAndIsTappedThrough()
    {
        // Confirming the typed name is what opens the first-start dialog; the Step gives the scene
        // the frame in which it appears.
        Scene scene = TestScene.Started();
        AnimationManagerEnterNameView view = scene.Get<AnimationManagerEnterNameView>();
        view.InputField.text = "Mia";
        view.ContinueTouched();
        scene.Step();

        TextboxScript box = scene.LevelManager.Textbox;
        TMP_Text text = box.Typewriter.TextObject;
        Assert.True(scene.Textbox.activeSelf);
        Assert.True(scene.LevelManager.BlockSwitching);
        Assert.True(scene.LevelManager.TopPanelGradient.activeSelf);
        Assert.NotNull(GameObject.Find("Riko(Clone)"));
        Assert.Equal("Hello and welcome! I am Riko, and I will be your guide.", text.text);
        // Right after opening, the typewriter has shown only a few characters of the first page.
        Assert.True(text.maxVisibleCharacters < 5);

        // The first tap while typing reveals the whole page at once, so maxVisibleCharacters
        // equals the character count; only the second tap moves on to the next page.
        box.TouchRecieved();
        Assert.Equal(text.textInfo.characterCount, text.maxVisibleCharacters);
        box.TouchRecieved();
        Assert.Equal("Swap two neighbouring items to line up three of one colour.\nEvery match brings you points.", text.text);
        // Fifteen seconds let typing end and the character finish fading in, but time alone turns
        // no page and ends no dialog, so the read flag is still 0.
        scene.RunSeconds(15f);
        Assert.False(box.Typewriter.Running);
        Assert.Equal(0, PlayerPrefs.GetInt("DialogRead_FirstStart", 0));
        // Riko has faded in fully.
        Assert.Equal(1f, GameObject.Find("Riko(Clone)").GetComponent<KawaiiLive2DCharacter>().RenderController.Opacity);

        // This page's tap brings up the tutorial view while the dialog stays open.
        box.TouchRecieved();
        Assert.True(scene.LevelManager.TutorialView.activeSelf);
        box.TouchRecieved();
        Assert.Equal("That's all you need for now.", text.text);
        // Each tap(box, 2) is one tap to finish typing and one to turn the page.
        tap(box, 2);
        Assert.Equal("Let's play the first level together!", text.text);
        tap(box, 2);
        // The last page has already prepared level 1, while the same textbox stays open over it.
        Assert.Equal(GameState.PrepareGame, scene.LevelManager.gameStatus);
        Assert.Equal(1, scene.LevelManager.currentLevel);
        Assert.Same(box, scene.LevelManager.Textbox);

        // Only this closing tap, plus a frame, ends the dialog: the read flag is written and the
        // textbox, switch lock, gradient and character are all removed.
        box.TouchRecieved();
        scene.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("DialogRead_FirstStart", 0));
        Assert.Null(scene.LevelManager.Textbox);
        Assert.False(scene.Textbox.activeSelf);
        Assert.False(scene.LevelManager.BlockSwitching);
        Assert.False(scene.LevelManager.TopPanelGradient.activeSelf);
        Assert.Null(GameObject.Find("Riko(Clone)"));
    }

    [Fact]
    public void FirstStartDialogOpensOnceWhenTheLoginEndsDuringLoading()
    {
        // The scene is built but not started, and the name is stored before it runs. The handler
        // answers device authentication with a user id and every other request with empty data, so
        // login finishes inside the two seconds of loading.
        Scene scene = TestScene.Build();
        PlayerPrefs.SetString("UserName", "Mia");
        GS.ServerHandler = (kind, data) => kind == "DeviceAuthenticationRequest" ? new GSRequestData().Add("userId", "me") : new GSRequestData();
        scene.RunSeconds(2f);
        Assert.True(scene.ConnectionManager.IsAuthenticated);

        // The first page is typed once: the tap after it shows the second.
        TextboxScript box = scene.LevelManager.Textbox;
        tap(box, 2);
        Assert.StartsWith("Swap two neighbouring items", box.Typewriter.TextObject.text);
    }

    [Fact]
    public void BeforeLevelDialogHoldsTheFieldAndShowBoostLocksTaps()
    {
        Scene scene = namedPlayer();
        scene.KawaiiDataManager.LatestReachedLevel = 3;
        // With level 3 reached, play opens its before-level dialog, which keeps the game field
        // hidden.
        play(scene, 3);

        TextboxScript box = scene.LevelManager.Textbox;
        TMP_Text text = box.Typewriter.TextObject;
        Assert.False(scene.LevelManager.GameField.activeSelf);
        // Two taps complete and turn the first page; the next page shows the reward icon and
        // grants one Stripes booster at once.
        tap(box, 2);
        RewardIcon reward = scene.Get<RewardIcon>();
        Assert.True(reward.gameObject.activeSelf);
        Assert.Equal("You receive 1 Stripes as a level reward!", reward.Header.text);
        Assert.Equal(1, scene.KawaiiDataManager.BoostStripes);
        Assert.Same(reward.sprites[11], reward.icon.sprite);

        // Three taps while the reward is up leave the text on the page behind it: the reward view
        // holds the dialog until its CloseMenu advances it to the next page.
        tap(box, 3);
        Assert.Equal("This level is a little harder, so I brought you something.", text.text);
        scene.Get<AnimationManagerReward>().CloseMenu();
        Assert.False(reward.gameObject.activeSelf);
        Assert.Equal("A striped item clears a whole row or column.", text.text);
        Assert.False(scene.LevelManager.GameField.activeSelf);

        // Only the end of the dialog stores its read flag, shows the field and lifts the switch
        // lock.
        tapThrough(scene);
        Assert.Equal(1, PlayerPrefs.GetInt("DialogRead_IntroductionBoostStripes", 0));
        Assert.True(scene.LevelManager.GameField.activeSelf);
        Assert.False(scene.LevelManager.BlockSwitching);
    }

    [Fact]
    public void AfterLevelDialogOpensOverTheCompleteMenuOfAWin()
    {
        Scene scene = namedPlayer();
        scene.KawaiiDataManager.LatestReachedLevel = 5;
        play(scene, 5);
        tapThrough(scene);
        Assert.Equal(1, PlayerPrefs.GetInt("DialogRead_IntroductionBarriers", 0));
        // Calls the field animation's end handler by name, as the animation's end would.
        TestScene.Call(scene.Get<GameFieldAnim>(), "EndAnimGamField");

        // Level 5 won by clearing its blocks; it has no dialog after, and its complete menu leads on
        // to level 6.
        LevelManager levels = scene.LevelManager;
        // Plays the best swap until the level is no longer in play or its limit is used up; the
        // complete menu must then be open with no dialog.
        while (levels.gameStatus == GameState.Playing && levels.Limit > 0)
        {
            TestScene.PlayBestSwap(levels);
        }
        Assert.True(levels.MenuComplete.activeSelf);
        Assert.Null(levels.Textbox);
        scene.Get<AnimationManagerMenuComplete>().Next();
        // Next on the complete menu, PlayLevel and the pre-play banner's end take the player into
        // level 6.
        levels.PlayLevel();
        scene.Get<AnimationManagerPrePlay>().OnFinished();
        TestScene.Call(scene.Get<GameFieldAnim>(), "EndAnimGamField");
        Assert.Equal(6, levels.currentLevel);

        // Level 6 (time) won when its time runs out.
        levels.Score = levels.star1;
        levels.Limit = 1;
        scene.RunSeconds(1.1f);
        Assert.True(levels.MenuComplete.activeSelf);
        Assert.Equal("You made it through the first chapter!", levels.TextboxView.Typewriter.TextObject.text);
        Assert.True(levels.TopPanelGradient.activeSelf);
        Assert.NotNull(levels.Textbox.Gradient);

        // When the dialog ends the textbox closes, but the complete menu stays.
        tapThrough(scene);
        Assert.Equal(1, PlayerPrefs.GetInt("DialogRead_EndChapter1", 0));
        Assert.False(scene.Textbox.activeSelf);
        Assert.True(levels.MenuComplete.activeSelf);
    }

    [Fact]
    public void LevelWhoseConversationIsMissingStartsWithoutIt()
    {
        // Five rows of five identical cells, matching SIZE 5/5 in the header, joined with the same
        // separator as the header's fields.
        string row = "1:0:0 1:0:0 1:0:0 1:0:0 1:0:0";
        Scene scene = namedPlayer("MODE 0§SIZE 5/5§LIMIT 0/10§COLOR LIMIT 3§STARS 10/20/30§REWARDS 8/0§DIALOG 11/0§"
            + row + "§" + row + "§" + row + "§" + row + "§" + row);
        // The remote string replaces level 4's data, and its dialog cannot be read: the level must
        // start without a dialog, log the exception event and leave the read flag unset.
        scene.KawaiiDataManager.LatestReachedLevel = 4;
        play(scene, 4);

        Assert.Contains(Analytics.Events, e => e.Key == "ReadConversationException" && e.Value["ConType"].Equals(ConversationType.IntroductionCages));
        Assert.Null(scene.LevelManager.Textbox);
        Assert.False(scene.Textbox.activeSelf);
        Assert.True(scene.LevelManager.GameField.activeSelf);
        Assert.False(PlayerPrefs.HasKey("DialogRead_IntroductionCages"));
    }

    private static Scene namedPlayer(string remoteLevel4 = null)
    {
        // The scene is built once on the fresh folder before the name and first-start flag are
        // saved, then built again on the same folder so that run starts with them; the remote
        // level is set before the two seconds of running.
        string folder = TestScene.NewDataFolder();
        SceneBuilder.Build(folder);
        PlayerPrefs.SetString("UserName", "Mia");
        PlayerPrefs.SetInt("DialogRead_FirstStart", 1);
        PlayerPrefs.Save();
        Scene scene = SceneBuilder.Build(folder);
        if (remoteLevel4 != null)
        {
            RemoteSettings.SetString("LevelData4", remoteLevel4);
        }
        scene.RunSeconds(2f);
        return scene;
    }

    // Tap on the level's marker, play, and the pre-play banner's end.
    private static void play(Scene scene, int level)
    {
        // Each step gets its own frame, so the map's tap, the level start and the banner's end
        // land in separate updates.
        scene.LevelsMap.OnLevelTapped(level);
        scene.Step();
        scene.LevelManager.PlayLevel();
        scene.Step();
        scene.Get<AnimationManagerPrePlay>().OnFinished();
        scene.Step();
    }

    private static void tap(TextboxScript box, int times)
    {
        for (int i = 0; i < times; i++)
        {
            box.TouchRecieved();
        }
    }

    private static void tapThrough(Scene scene)
    {
        // Taps with a frame after each until the dialog closes, at most 20 times; the assert then
        // fails if the dialog is still open.
        for (int i = 0; i < 20 && scene.LevelManager.Textbox != null; i++)
        {
            scene.LevelManager.Textbox.TouchRecieved();
            scene.Step();
        }
        Assert.Null(scene.LevelManager.Textbox);
    }
}

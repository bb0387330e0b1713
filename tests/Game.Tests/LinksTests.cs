/*
 * Tests asking friends for lives, the message inbox, referral credits, and partner promo codes
 * against two fakes. The Branch fake records the identity, shared links, credits and registered
 * views, and holds the link a start opens with. The GS fake answers through ServerHandler and logs
 * every request in SentRequests. Started builds a scene over a data folder, so a test can quit and
 * start again on the same folder to check what persists. Events picks the logged requests by
 * eventKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

/// <summary>Ask friends for a life, inbox, referral credits, partner promo codes.</summary>
public class LinksTests
{
    [Fact]
    public void LiveShopAskFriendsSharesAskForLifeLink()
    {
        // Opening the life shop and asking friends sets the player's id as the Branch identity and
        // shares one AskForLife link carrying the referrer's id and name, a fresh GUID request id,
        // the invite feature, stage "2", and a store page as the desktop address.
        Scene scene = Started("me", null);
        scene.Get<AnimationManagerLifes>().BuyLifes();
        scene.Step();

        scene.Get<AnimationManagerLiveShop>().AskFriends();
        scene.Step();

        Assert.Equal("me", Branch.Identity);
        Dictionary<string, string> link = Assert.Single(Branch.SharedLinks);
        Assert.Equal("AskForLife", link["LinkType"]);
        Assert.Equal("me", link["ReferrerId"]);
        Assert.Equal("Mia", link["ReferrerName"]);
        Assert.True(Guid.TryParse(link["RequestId"], out _));
        Assert.Equal("invite", link["~feature"]);
        Assert.Equal("2", link["~stage"]);
        Assert.StartsWith("http://play.google.com/store/apps/", link["$desktop_url"]);
    }

    [Fact]
    public void AskForLifeLinkIsStoredOnceByAFriendAndIgnoredByTheAsker()
    {
        // The asker's folder is kept so the asker can start again later on the same data.
        string askerFolder = TestScene.NewDataFolder();
        Scene scene = Started("me", null, null, askerFolder);
        scene.Get<AnimationManagerLiveShop>().AskFriends();
        scene.Step();
        // A copy of the shared link is kept for the later starts to open with.
        Dictionary<string, string> link = new Dictionary<string, string>(Branch.SharedLinks[0]);
        Engine.SendApplicationQuit();

        // Opened at start, the login answering a moment later: sent once signed in, as Ann's.
        string friendFolder = TestScene.NewDataFolder();
        // A friend opens the link before login completes. Once signed in, one referred message is
        // stored under the friend's id, and one AskForLifeMessagesSet event sends both names and
        // the request id.
        scene = Started("ann", link, null, friendFolder, true);
        AskForLifeMessages message = Assert.Single(scene.KawaiiDataManager.GetAskForLifeMessages());
        Assert.Equal(KawaiiMessageType.MessageAskForLifeReferred, message.Type);
        Assert.Equal("ann", message.ReferredID);
        GSData set = Assert.Single(Events("AskForLifeMessagesSet"));
        Assert.Equal("me", set.GetString("referrerid"));
        Assert.Equal("Mia", set.GetString("referrername"));
        Assert.Equal("Ann", set.GetString("referredname"));
        Assert.Equal(link["RequestId"], set.GetString("requestid"));
        Engine.SendApplicationQuit();

        // The same link opens the friend's game again: nothing new is stored or sent.
        scene = Started("ann", link, null, friendFolder);
        Assert.Single(scene.KawaiiDataManager.GetAskForLifeMessages());
        Assert.Empty(Events("AskForLifeMessagesSet"));

        // The asker opens their own link, before the login too.
        scene = Started("me", link, null, askerFolder, true);
        Assert.Empty(scene.KawaiiDataManager.GetAskForLifeMessages());
        Assert.Empty(Events("AskForLifeMessagesSet"));
    }

    [Fact]
    public void InboxCountsMessagesAndUpdateAndTappingGrantsALife()
    {
        // The server returns one referrer message and one referred message. The badge shows 3:
        // these two plus the notice that the server's app version 1.1.0 is newer than the build.
        Scene scene = Started("me", null, data => data.GetString("eventKey") != "AskForLifeMessagesGet" ? null : new GSRequestData()
            .Add("pendingReferrerMessages", new List<GSData> { Message("me", "Mia", "bob", "Bob", "r2", "1") })
            .Add("pendingReferredMessages", new List<GSData> { Message("ann", "Ann", "me", "Mia", "r1", "0") }));
        GUIEventsNotifications badge = scene.Get<GUIEventsNotifications>();
        Assert.Equal("3", badge.AmountText.text);
        Assert.True(badge.BubbleIcon.activeSelf);

        badge.OpenNotification();
        scene.Step();
        AnimationManagerNotifications inbox = scene.Get<AnimationManagerNotifications>();
        // Tab 1 lists the two messages, and the referred one is second.
        inbox.ChangeTab(1);
        Assert.Equal(2, inbox.MessagesContainer.transform.childCount);
        NotificationContentScript referred = inbox.MessagesContainer.transform.GetChild(1).GetComponent<NotificationContentScript>();
        Assert.StartsWith("Ann", referred.Message.text);

        int lifes = scene.KawaiiDataManager.Lifes;
        // Tapping the referred message grants a life and sends a progress event for r1. It also
        // leaves only r2 stored, removes its row, shows the reward view, and drops the badge from
        // 3 to 2.
        referred.OnTouched();
        scene.Step();
        Assert.Equal(lifes + 1, scene.KawaiiDataManager.Lifes);
        Assert.Equal("r1", Assert.Single(Events("AskForLifeMessagesProgress")).GetString("requestid"));
        Assert.Equal("r2", Assert.Single(scene.KawaiiDataManager.GetAskForLifeMessages()).RequestID);
        Assert.Equal(1, inbox.MessagesContainer.transform.childCount);
        Assert.True(inbox.RewardView.gameObject.activeSelf);
        Assert.Equal("2", badge.AmountText.text);

        // The app-update row opens the store and grants nothing.
        inbox.ChangeTab(0);
        // The update row's header ends with the server version. Touching it opens one store
        // address but grants no life and sends no completion event.
        NotificationContentScript update = inbox.NotificationContainer.transform.GetChild(0).GetComponent<NotificationContentScript>();
        Assert.EndsWith("1.1.0", update.Header.text);
        update.OnTouched();
        scene.Step();
        Assert.Equal("market://details?id=com.example.puzzlegame", Assert.Single(Engine.OpenedUrls));
        Assert.Equal(lifes + 1, scene.KawaiiDataManager.Lifes);
        Assert.Empty(Events("AskForLifeMessagesComplete"));

        // Destroyed (as with its scene), the badge is counted for no more.
        UnityEngine.Object.Destroy(badge.gameObject);
        scene.Step();
        badge.AmountText.text = "gone";
        inbox.gameObject.SetActive(false);
        inbox.gameObject.SetActive(true);
        Assert.Equal("gone", badge.AmountText.text);
    }

    [Fact]
    public void ReferralCreditsAreCollectedAsGemsAndInviteLinkIsShared()
    {
        Scene scene = Started("me", null);
        // 3 referral credits show as 3 gems to collect. Collecting adds 3 gems, sets the credits
        // to 0, and hides the button.
        Branch.SetCredits("Coins", 3);
        scene.Get<GUIEventsBranchIO>().OpenBranchIOView();
        scene.Step(2);
        KawaiiBranchIOLogic referral = scene.Get<KawaiiBranchIOLogic>();
        Assert.Equal("3", referral.RefRewardCount.text);
        Assert.True(referral.CollectButton.activeSelf);
        Assert.Equal("Collect 3 gems", referral.CollectButtonText.text);

        int gems = scene.KawaiiDataManager.Gems;
        referral.CollectTouched();
        Assert.Equal(gems + 3, scene.KawaiiDataManager.Gems);
        Assert.Equal(0, Branch.getCredits("Coins"));
        Assert.Equal("0", referral.RefRewardCount.text);
        Assert.False(referral.CollectButton.activeSelf);

        // The invite link has no LinkType. It uses the player's id as its canonical identifier,
        // and sharing it registers one view.
        referral.InviteTouched();
        scene.Step();
        Assert.Equal("me", Branch.Identity);
        Dictionary<string, string> link = Assert.Single(Branch.SharedLinks);
        Assert.Equal("me", link["$canonical_identifier"]);
        Assert.Equal("Play with me!", link["$og_title"]);
        Assert.Equal("invite", link["~feature"]);
        Assert.False(link.ContainsKey("LinkType"));
        Assert.Single(Branch.RegisteredViews);
    }

    [Fact]
    public void PromoLinkUnlocksTheCodesListAndDismissMarksOneSeen()
    {
        string folder = TestScene.NewDataFolder();
        Dictionary<string, string> promoLink = new Dictionary<string, string>()
        {
            { "LinkType", "velroZaPromo" }, { "$desktop_url", "https://promo-link.example" },
        };
        // The server lists code AAA for level 25 and code BBB for level 50. Opening with the promo
        // link stores the active flag and shows the promo button.
        Scene scene = Started("me", promoLink, data => data.GetString("eventKey") != "PromoCodeGet" ? null : new GSRequestData()
            .Add("promoCodes", new List<GSData> { Code("AAA", 25), Code("BBB", 50) }), folder);
        Assert.Equal(1, PlayerPrefs.GetInt("IsVelroZaPromoActive", 0));
        Assert.True(scene.InitScript.VelroZaPromoButton.activeSelf);

        // At reached level 57 the progress is 57 - 50 = 7 into the 25-level step, which leaves 25
        // - 7 = 18 levels until the next code.
        scene.KawaiiDataManager.LatestReachedLevel = 57;
        scene.Get<GUIEventsVelroZaPromo>().OpenPromoView();
        VelroZaPromoScript promo = scene.Get<VelroZaPromoScript>();
        Assert.Equal(new[] { "AAA", "BBB" }, Rows(promo).Select(r => r.Message.text));
        Assert.Equal("Levels left until next code: 18", promo.CodeProgressTitle.text);
        Assert.Equal(7f, promo.ProgressSlider.value);

        NotificationContentScript first = Rows(promo)[0];
        // Confirming a row opens the link's desktop address with /promo?promocode= and the row's
        // code appended.
        first.OnTouched();
        promo.DialogView.YesTouched();
        Assert.Equal("https://promo-link.example/promo?promocode=AAA", Assert.Single(Engine.OpenedUrls));

        // Closing a row sends PromoCodeMarkSeen for AAA. GetPromoCodes(true) is then left with
        // only BBB, and only one row remains.
        first.OnCloseTouched();
        scene.Step();
        Assert.Equal("AAA", Assert.Single(Events("PromoCodeMarkSeen")).GetString("promocode"));
        Assert.Equal("BBB", Assert.Single(scene.KawaiiDataManager.GetPromoCodes(true)).Code);
        Assert.Single(Rows(promo));
        Engine.SendApplicationQuit();

        // The next start, opened without a link, keeps the promo button.
        scene = Started("me", null, null, folder);
        Assert.True(scene.InitScript.VelroZaPromoButton.activeSelf);
    }

    [Fact]
    public void PromoCodeSetStoresOnlyARealCode()
    {
        // The server answers "InvalidLevel" for level 25, and that answer is not stored. For level
        // 50 it answers CCC, which is stored with level 50.
        Scene scene = Started("me", null, data => data.GetString("eventKey") != "PromoCodeSet" ? null : new GSRequestData()
            .Add("promoCode", data.GetInt("level") == 25 ? "InvalidLevel" : "CCC"));

        scene.NetworkManager.DataManager.SetPromoCode(25);
        scene.Step(2);
        Assert.Empty(scene.KawaiiDataManager.GetPromoCodes(false));

        scene.NetworkManager.DataManager.SetPromoCode(50);
        scene.Step(2);
        PromoCode code = Assert.Single(scene.KawaiiDataManager.GetPromoCodes(false));
        Assert.Equal("CCC", code.Code);
        Assert.Equal(50, code.Level);
    }

    [Fact]
    public void PromoUploadRetriesOnNetworkErrorsUpToFiveTimes()
    {
        // The server returns "CODE" plus the level. The web handler returns null to fail a post
        // and "OK" only on the third post of CODE25.
        Scene scene = Started("me", null, data => data.GetString("eventKey") != "PromoCodeSet" ? null : new GSRequestData()
            .Add("promoCode", "CODE" + data.GetInt("level")));
        List<string> posted = new List<string>();
        UnityWebRequest.Handler = request =>
        {
            posted.Add(request.Form["unknown27"]);
            // The first code gets through on its third try; the second never does.
            return posted.Count == 3 && request.Form["unknown27"] == "CODE25" ? "OK" : null;
        };

        scene.NetworkManager.DataManager.SetPromoCode(25);
        scene.RunSeconds(5f);
        // CODE25 is posted three times in 5 seconds and then stops. CODE50 never succeeds and is
        // posted five times in 10 seconds.
        Assert.Equal(new[] { "CODE25", "CODE25", "CODE25" }, posted);

        posted.Clear();
        scene.NetworkManager.DataManager.SetPromoCode(50);
        scene.RunSeconds(10f);
        Assert.Equal(Enumerable.Repeat("CODE50", 5), posted);
    }

    /// <summary>
    /// The scene on the folder, opened with the link, online (after a second with lateLogin): the server logs the device in as
    /// userId ("me" is Mia, anyone else Ann) with app version 1.1.0 on the server (this build is
    /// 1.0.0); events answers an event's scriptData (null: an empty answer).
    /// </summary>
    private static Scene Started(string userId, Dictionary<string, string> link, Func<GSData, GSData> events = null, string folder = null, bool lateLogin = false)
    {
        Scene scene = SceneBuilder.Build(folder ?? TestScene.NewDataFolder());
        // The opening link is set before any frame runs, so the start sees it.
        Branch.OpeningLinkParams = link;
        // A late login: the first finds no server, a reconnect logs in a second later.
        scene.RunSeconds(lateLogin ? 1f : 0f);
        // The handler is set only after the optional first second, so a late login's first attempt
        // finds no server.
        GS.ServerHandler = (kind, data) =>
        {
            if (kind == "DeviceAuthenticationRequest")
            {
                return new GSRequestData().Add("userId", userId).Add("displayName", userId == "me" ? "Mia" : "Ann")
                    .Add("scriptData", new GSRequestData().Add("AppVersion", "1.1.0"));
            }
            // events maps the request's data to the scriptData of the answer. A null mapping gives
            // an empty answer.
            GSData scriptData = events == null ? null : events(data);
            return scriptData == null ? new GSRequestData() : new GSRequestData().Add("scriptData", scriptData);
        };
        if (lateLogin)
            GS.Reconnect();
        scene.RunSeconds(2f);
        return scene;
    }

    private static List<GSData> Events(string eventKey)
    {
        // Returns the data of every logged request with the given eventKey, in the order they were
        // sent.
        return GS.SentRequests.Where(r => r.Data.GetString("eventKey") == eventKey).Select(r => r.Data).ToList();
    }

    private static GSData Message(string referrerId, string referrerName, string referredId, string referredName, string requestId, string status)
    {
        return new GSRequestData().Add("referrerId", referrerId).Add("referrerName", referrerName).Add("referredId", referredId)
            .Add("referredName", referredName).Add("requestId", requestId).Add("status", status);
    }

    private static GSData Code(string code, int level)
    {
        return new GSRequestData().Add("promoCode", code).Add("level", level);
    }

    /// <summary>The promo view's code rows still in place.</summary>
    private static List<NotificationContentScript> Rows(VelroZaPromoScript promo)
    {
        // Destroyed rows compare equal to null and are skipped, so only the rows still shown are
        // returned.
        List<NotificationContentScript> rows = new List<NotificationContentScript>();
        foreach (Transform row in promo.CodeContainer.transform)
        {
            if (row != null)
            {
                rows.Add(row.GetComponent<NotificationContentScript>());
            }
        }
        return rows;
    }
}

/*
 * Acts as the scene's central controller for player state and menus, reached by other scripts
 * through the static Instance. Awake sets first-launch preferences and hides the global canvas,
 * then Start runs LoadPlayerData, which waits for LevelManager and local data, requests server
 * data when authenticated, and finishes in onLoadingPlayerDataComplete, which slides the loading
 * view away. Login events from ConnectionManager drive the same path: a started login shows the
 * loading view and a successful one reloads the data without local loading. Gems, lives and boosts
 * are changed on KawaiiDataManager, with gem totals mirrored to the currency manager and listeners
 * told through OnUpdateGemsAmount. Rewarded ads store a pending AdsRewardType that
 * CheckRewardedAds pays out and clears when Tapjoy reports a finished video.
 */
using DG.Tweening;
using GameSparks.Core;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class InitScript : MonoBehaviour
{
	private int lastLevelTouchedForUnlock;
	private int counterForLevelUnlock;
	/// <summary>
	/// Assigned in Awake, so every other script must wait until this object has woken; if several
	/// instances wake, the last one wins.
	/// </summary>
	public static InitScript Instance;
	public static Sprite ProfilePic;
	/// <summary>
	/// Gems of the in-app purchase now in progress, paid out by GemPurchaseSuccessful and cleared
	/// by both purchase outcomes.
	/// </summary>
	public int WaitedPurchaseGems;
	public MCBuyGemsSource WaitedBuySource;
	public Sprite[] RandomFriendsSprites;
	public RewardedAdsType AdsRewardType;
	public MCTapjoyLogicScript TapjoyLogic;
	public GameObject CanvasGlobal;
	public GameObject LoadingView;
	public GameObject EnterNameView;
	public AnimationManagerLiveShop LiveShop;
	public GameObject MenuPlay;
	public GameObject GemsShop;
	public GameObject FacebookButton;
	public GUIEventsDailyReward DailyRewards;
	public GameObject NoConnectionButton;
	public RewardIcon Reward;
	public TextMeshProUGUI LifesText;
	public TextMeshProUGUI LifesPauseMenuText;
	public LIFESAddCounter LifesLogic;
	public GUIEventsNotifications NotificationsView;
	public GameObject VelroZaPromoButton;

    public AnimationManagerPreFailed PreFailed;

	/// <summary>
	/// Life limit for AddLife and RestoreAllLifes unless a caller passes canExceedLimit.
	/// </summary>
	public int CapOfLife = 5;
	public int LevelRewardCoins = 15;
	/// <summary>
	/// Each entry counts its own calls in CheckAdsEvents, so the counters live as long as this
	/// object.
	/// </summary>
	public System.Collections.Generic.List<AdEvents> AdsEvents = new System.Collections.Generic.List<AdEvents>();

	public delegate void BuyGemsEvents(int quantity, MCBuyGemsSource buySource);
	public static event BuyGemsEvents OnBuyGems;
	public static event System.EventHandler OnUpdateGemsAmount;

	#region MonoBehaviour Functions

	public void Awake()
	{
		Instance = this;

		// A stored value of 0, including a key that was never set, marks a first launch, so music
		// and sound default to on exactly once.
		if (PlayerPrefs.GetInt("Lauched") == 0)
		{
			PlayerPrefs.SetInt("Music", 1);
			PlayerPrefs.SetInt("Sound", 1);
			PlayerPrefs.SetInt("Lauched", 1);
			PlayerPrefs.Save();
		}
		SmartLocalization.LanguageManager.Instance.ChangeLanguage(PlayerPrefs.GetString("ChoosenLanguage", "en"));
		
		// Hides every canvas child at start, so each menu is shown only when code turns it on.
		foreach (Transform child in CanvasGlobal.transform)
		{
			child.gameObject.SetActive(false);
		}

		if (FacebookManager.Instance != null)
		{
			FacebookManager.Instance.FacebookButton = FacebookButton;
		}
		if (ConnectionManager.Instance != null)
		{
			ConnectionManager.Instance.NoConnectionButton = NoConnectionButton;
			if (ConnectionManager.Instance.IsAuthenticated)
			{
				NoConnectionButton.SetActive(false);
			}
		}
	}

	public void Start()
	{
		StartCoroutine(LoadPlayerData(true, true));
	}

	public void OnEnable()
	{
        // Runs in OnEnable, after Awake has set Instance, so Instance is already this object here.
        Application.targetFrameRate = 30;

		// Each subscription here is paired with a removal in OnDisable, so a disabled or destroyed
		// controller receives no more events.
		ConnectionManager.OnLoginStartedEvent += onLoginStartedEvent;
		ConnectionManager.OnLoginSuccessfulEvent += onLoginEvent;
		ConnectionManager.OnLoginFailedEvent += onLoginFailedEvent;
		ConnectionManager.OnLoginFbFailedEvent += onLoginFbFailedEvent;
		ConnectionManager.OnGameSparksTimeOut += onGameSparksTimeOut;

		LevelsMap.LevelSelected += OnLevelClicked;
		TapjoyLogic.OnVideoFinished += CheckRewardedAds;

		Instance.VelroZaPromoButton.SetActive(PlayerPrefs.GetInt("IsVelroZaPromoActive", 0) == 1);
	}

	public void OnDisable()
	{
		ConnectionManager.OnLoginStartedEvent -= onLoginStartedEvent;
		ConnectionManager.OnLoginSuccessfulEvent -= onLoginEvent;
		ConnectionManager.OnLoginFailedEvent -= onLoginFailedEvent;
		ConnectionManager.OnLoginFbFailedEvent -= onLoginFbFailedEvent;
		ConnectionManager.OnGameSparksTimeOut -= onGameSparksTimeOut;

		LevelsMap.LevelSelected -= OnLevelClicked;
		TapjoyLogic.OnVideoFinished -= CheckRewardedAds;
	}

	#endregion


	#region Public Methods

	/// <summary>
	/// Server requests below are only started, not awaited, so their results may arrive after
	/// onLoadingPlayerDataComplete runs.
	/// </summary>
	public System.Collections.IEnumerator LoadPlayerData(bool withLoadingView, bool loadLocalData)
	{
		// Reloading mid-level would reset the map under a running game, so the load only goes
		// ahead while the state is CreateMap.
		if (LevelManager.Instance != null && LevelManager.Instance.gameStatus != GameState.CreateMap)
		{
			Debug.LogError("Canceled LoadPlayerData while playing!");
			yield break;
		}

		if (withLoadingView)
		{
			// Moves the view back to x = 0 because hideLoadingScreen leaves it at x = -1024.
			LoadingView.transform.localPosition = new Vector3(0, LoadingView.transform.localPosition.y, LoadingView.transform.localPosition.z);
			LoadingView.SetActive(true);
		}

		// Wait for LevelManager.Start function to start
		while (LevelManager.Instance == null || LevelManager.Instance.LevelDataLogic == null)
		{
			yield return new WaitForEndOfFrame();
		}

		// Load local data
		if (loadLocalData)
		{
			// Skipped for login reloads (loadLocalData false), since local data is already in
			// memory by then.
			KawaiiDataManager.Instance.LoadData();

			while (!KawaiiDataManager.Instance.IsLoaded)
			{
				yield return new WaitForEndOfFrame();
			}
		}

		// Load GameSparks data
		if (ConnectionManager.Instance != null && ConnectionManager.Instance.IsAuthenticated)
		{
			RemoteSettings.CallOnUpdate();
			NetworkManager.Instance.CurrencyManager.GetBalance();
			NetworkManager.Instance.DataManager.GetPlayerLevel();
			NetworkManager.Instance.DataManager.GetBoosterData();
			NetworkManager.Instance.DataManager.GetLastFreeSpinTime();
			NetworkManager.Instance.DataManager.GetLevelRewardData();
			NetworkManager.Instance.DataManager.GetAskForLifeMessages();
            NetworkManager.Instance.DataManager.GetPromoCodes();
		}

		// Init fortune wheel with GameSparks data
		FortuneWheelController.Instance.FortuneWheelManager.Init();

		// Facebook button
		if (FacebookManager.Instance != null && Facebook.Unity.FB.IsLoggedIn)
		{
			FacebookManager.Instance.FacebookButton.SetActive(false);
		}
		else
		{
			FacebookButton.SetActive(true);
		}

		// Friends
		if (ConnectionManager.Instance != null && ConnectionManager.Instance.IsAuthenticated)
		{
			NetworkManager.Instance.FriendsManager.GetFriends();
		}

		onLoadingPlayerDataComplete();
	}

    public void SetUIGameSparksUnavailable()
    {
        if (FortuneWheelController.Instance != null)
        {
            FortuneWheelController.Instance.WheelState = FortuneWheelState.NoConnection;
        }
        if (DailyRewards != null)
        {
            DailyRewards.ParticleSystem.Stop();
        }
        NetworkManager.Instance.FriendsManager.RemoveFriendsFromMap();
    }

    public void ShowLoadingScreen()
	{
		LoadingView.transform.localPosition = new Vector3(0, LoadingView.transform.localPosition.y, LoadingView.transform.localPosition.z);
		LoadingView.SetActive(true);
	}

	/// <summary>
	/// Returns false both when Tapjoy is unavailable and when the ad isn't ready; only the second
	/// case asks Tapjoy to check for unavailable content.
	/// </summary>
	public bool IsAdReady(AdType adType)
	{
		if (TapjoyLogic.IsAvailable())
		{
			if (TapjoyLogic.IsAdReady(adType))
			{
				return true;
			}
			else
			{
				TapjoyLogic.CheckForUnavailableContent(adType);
			}
		}
		return false;
	}

	public void ShowRewardedAds(RewardedAdsType adType)
	{
		// The type is stored now and read when the video finishes; the video shown is always the
		// no-reward one.
		AdsRewardType = adType;

		TapjoyLogic.ShowNoRewardVideo();
	}

	/// <summary>
	/// EveryLevel must be nonzero, since a modulo by zero throws. With EveryLevel 3, the ad shows
	/// on the 3rd, 6th and 9th matching call.
	/// </summary>
	public void CheckAdsEvents(GameState state)
	{
		foreach (var adEvent in AdsEvents)
		{
			if (adEvent.GameEvent == state)
			{
				adEvent.Calls++;
				if (adEvent.Calls % adEvent.EveryLevel == 0)
				{
					ShowAdByType(adEvent.AdType);
				}
			}
		}
	}

	public void ShowAdByType(AdType adType)
	{
		if (adType == AdType.TapjoyNoReward)
		{
			TapjoyLogic.ShowNoRewardVideo();
		}
		else if (adType == AdType.TapjoyWithReward)
		{
			TapjoyLogic.ShowWithRewardVideo();
		}
		else if (adType == AdType.TapjoyOfferwall)
		{
			TapjoyLogic.ShowOfferwall();
		}
	}

	/// <summary>
	/// Pays the pending reward, then resets it to None so a later video that was not meant as a
	/// reward grants nothing.
	/// </summary>
	public void CheckRewardedAds()
	{
		if (AdsRewardType == RewardedAdsType.GetLifes)
		{
			rewardAdGetLifes();
		}
		else if (AdsRewardType == RewardedAdsType.GetGoOn)
		{
			rewardAdGetGoOn();
		}
		else if (AdsRewardType == RewardedAdsType.LevelWithFreeBoost)
		{
			StartCoroutine(rewardFreeLevelBooster());
		}
		else if (AdsRewardType == RewardedAdsType.DoubleReward)
		{
			rewardAdDoubleReward();
		}
			
		AdsRewardType = RewardedAdsType.None;
	}

	/// <summary>
	/// Sets the local total only; unlike AddGems and SpendGems, the server balance is not updated.
	/// </summary>
	public void SetGems(int count)
	{
		KawaiiDataManager.Instance.Gems = count;
		if (OnUpdateGemsAmount != null)
		{
			OnUpdateGemsAmount(this, new System.EventArgs());
		}
	}

	public void AddGems(int count)
	{
		KawaiiDataManager.Instance.Gems += count;
		NetworkManager.Instance.CurrencyManager.IncBalance(count);
		
		if (OnUpdateGemsAmount != null)
		{
			OnUpdateGemsAmount(this, new System.EventArgs());
		}
	}

	/// <summary>
	/// The balance is not checked, so callers must confirm the player can afford count.
	/// </summary>
	public void SpendGems(int count)
	{
		SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.cash);
		KawaiiDataManager.Instance.Gems -= count;
		NetworkManager.Instance.CurrencyManager.DecBalance(count);
		
		if (OnUpdateGemsAmount != null)
		{
			OnUpdateGemsAmount(this, new System.EventArgs());
		}
	}

	public void GemPurchaseSuccessful()
	{
		AddGems(WaitedPurchaseGems);
		// The event fires only when the shop recorded a source; the pending state is cleared in
		// all cases.
		if (AnimationManagerGemsShop.BuySource != MCBuyGemsSource.None)
		{
			OnBuyGems(WaitedPurchaseGems, WaitedBuySource);
		}

		AnimationManagerGemsShop.BuySource = MCBuyGemsSource.None;
		WaitedPurchaseGems = 0;
		WaitedBuySource = MCBuyGemsSource.None;
	}

	public void GemPurchaseFailed()
	{
		AnimationManagerGemsShop.BuySource = MCBuyGemsSource.None;
		WaitedPurchaseGems = 0;
		WaitedBuySource = MCBuyGemsSource.None;
	}

	/// <summary>
	/// A total already above CapOfLife is kept, but the refill timer stops in every case.
	/// </summary>
	public void RestoreAllLifes()
	{
		// restore all lifes
		if (KawaiiDataManager.Instance.Lifes < CapOfLife)
		{
			KawaiiDataManager.Instance.Lifes = CapOfLife;
		}
		LifeTimeManagerScript.Instance.StopTimer();
	}

	/// <summary>
	/// With CapOfLife 5, Lifes 4 and count 3, 7 exceeds 5, so lives become 5 and the timer stops;
	/// with Lifes 3 and count 2 the sum is exactly 5 and is added without stopping the timer. At or
	/// above the cap without canExceedLimit, nothing changes.
	/// </summary>
	public void AddLife(int count, bool canExceedLimit = false)
	{
		if (canExceedLimit)
		{
			KawaiiDataManager.Instance.Lifes += count;
			LifeTimeManagerScript.Instance.StopTimer();
		} 
		else if (KawaiiDataManager.Instance.Lifes < CapOfLife)
		{
			// limit the lifes at CapOfLife
			if (KawaiiDataManager.Instance.Lifes + count > CapOfLife)
			{
				KawaiiDataManager.Instance.Lifes = CapOfLife;
				LifeTimeManagerScript.Instance.StopTimer();
			}
			else
			{
				KawaiiDataManager.Instance.Lifes += count;
			}
		}
	}

	/// <summary>
	/// Nothing happens at zero lives; otherwise count is subtracted and the refill timer starts.
	/// </summary>
	public void SpendLife(int count)
	{
		if (KawaiiDataManager.Instance.Lifes > 0)
		{
			KawaiiDataManager.Instance.Lifes -= count;
			LifeTimeManagerScript.Instance.StartTimer();
		}
	}

	/// <summary>
	/// Gems are spent only for a positive price; updateToServer false lets a caller batch several
	/// changes before one SetBoosterData.
	/// </summary>
	public void BuyBoost(BoostType boostType, int price, int count, bool updateToServer = true)
	{
		if (price > 0)
		{
			Instance.SpendGems(price);
		}
		updateBoostAmount(boostType, count);
		if (updateToServer)
		{
			NetworkManager.Instance.DataManager.SetBoosterData();
		}
	}

	public void SpendBoost(BoostType boostType)
	{
		updateBoostAmount(boostType, -1);
		NetworkManager.Instance.DataManager.SetBoosterData();
	}

	public void OnLevelClicked(object sender, LevelReachedEventArgs args)
	{
		if (MCInputHandler.OpenViewCounter > 0)
		{
			Debug.LogWarning(MCInputHandler.OpenViewCounter + " menus open, ignore level touch!");
			return;
		}

		// IsPointerOverGameObject(-1) is true when the mouse is over a UI element, so taps through
		// UI are ignored.
		if (EventSystem.current.IsPointerOverGameObject(-1))
		{
			Debug.LogWarning("Pointer not over GameObject!");
			return;
		}

		if (args.IsLocked)
		{
			return;
		}

		// Saves the level number to the "OpenLevel" preference for LevelManager, then opens the
		// play menu, but only when no play menu, gem shop or life shop is already showing.
		if (!MenuPlay.activeSelf && !GemsShop.activeSelf && !LiveShop.gameObject.activeSelf)
		{
			PlayerPrefs.SetInt("OpenLevel", args.Number);
			PlayerPrefs.Save();

			LevelManager.Instance.MenuPlayEvent();
			LevelManager.Instance.LoadLevel();
			MenuPlay.SetActive(true);
		}
	}

	#endregion


	#region Private Methods

	private void onLoginStartedEvent()
	{
		ShowLoadingScreen();
	}

	private void onLoginEvent()
	{
		// A login reload keeps the loading view that onLoginStartedEvent already showed, so
		// onLoadingPlayerDataComplete still finds it active.
		StartCoroutine(LoadPlayerData(false, false));
	}

	private void onLoginFailedEvent(ConnectionType connectionType)
	{
		hideLoadingScreen();
	}

	private void onLoginFbFailedEvent()
	{
		hideLoadingScreen();
	}

	/// <summary>
	/// Both branches end in hideLoadingScreen, with the failure handler matching the login path
	/// that timed out.
	/// </summary>
	private void onGameSparksTimeOut(bool useFacebook)
	{
		Debug.LogWarning("GameSparks waiting timed out (InitScript)");

		if (useFacebook)
		{
			onLoginFbFailedEvent();
		}
		else
		{
			onLoginFailedEvent(ConnectionType.None);
		}
	}

	private void onLoadingPlayerDataComplete()
	{
		NotificationsView.CheckCount();

		// Setup runs only while the loading view is up, so a reload without a visible loading view
		// only refreshes the notification count.
		if (LoadingView.activeSelf)
		{
			LifeTimeManagerScript.Instance.StartTimer();
			updateGemsAmount();
			setupNetworkManagerContent();
			LevelsMap.Instance.Reset();
			hideLoadingScreen();
		}
	}

	private void updateGemsAmount()
	{
		if (OnUpdateGemsAmount != null)
		{
			OnUpdateGemsAmount(this, new System.EventArgs());
		}
		else
		{
			// Logged when nothing is listening, since the gem display would then not update.
			Debug.LogError("OnUpdateGemsAmount null!");
		}
	}

	private void setupNetworkManagerContent()
	{
		if (NetworkManager.Instance != null)
		{
			NetworkManager.Instance.PlayerPictureLoaded();

			// Special levels are marked only for an authenticated player, whose server data was
			// requested.
			if (ConnectionManager.Instance != null && ConnectionManager.Instance.IsAuthenticated)
			{
				LevelManager.Instance.MarkSpecialLevelsOnMap();
			}
		}
	}

	/// <summary>
	/// Slides the loading view 1024 units left over one second. Only after the slide does it check
	/// for a stored user name first, and only once a name exists does it show the first-start
	/// dialog, until its "DialogRead_" flag is set, unless it is open already (a login during loading
	/// hides the view a second time).
	/// </summary>
	private void hideLoadingScreen()
	{
		LoadingView.transform.DOLocalMoveX(-1024f, 1f).OnComplete(() =>
		{
			LoadingView.SetActive(false);
			if (string.IsNullOrEmpty(PlayerPrefs.GetString("UserName", string.Empty)))
			{
				EnterNameView.SetActive(true);
			}
			else if (PlayerPrefs.GetInt("DialogRead_" + ConversationType.FirstStart, 0) == 0 && LevelManager.Instance.Textbox == null)
			{
				LevelManager.Instance.ShowLevelDialog(ConversationType.FirstStart);
			}
		});
	}

	// Reward functions

	private void rewardAdGetLifes()
	{
        // Grants one life through AddLife, so it is capped at CapOfLife.
        Reward.SetIconSprite(1);
        Reward.SetHeaderTextRestoreLife();
        Reward.gameObject.SetActive(true);

        AddLife(1);
        LiveShop.CloseMenu();
    }

    private void rewardAdGetGoOn()
    {
        LevelManager.Instance.UsedExtraMovesFromAd = true;
        PreFailed.GoOnFailed();
	}

	private System.Collections.IEnumerator rewardFreeLevelBooster()
	{
		// A roll above 0.5 gives the package booster, otherwise the striped one, so each gets
		// about half the rolls.
		if (Random.Range(0.0f, 1.0f) > 0.5f)
		{
			LevelManager.Instance.BoostPackage = 1;
		}
		else
		{
			LevelManager.Instance.BoostStriped = 1;
		}
		
		LevelManager.Instance.PendingStartLevelWithBoost = true;
		// The one-second wait comes before switching the game state to PrepareGame.
		yield return new WaitForSeconds(1f);
		LevelManager.Instance.gameStatus = GameState.PrepareGame;
	}

	private void rewardAdDoubleReward()
	{
		// The extra reward equals LevelRewardCoins gems, the coin reward of the level just won.
		Instance.AddGems(LevelRewardCoins);
	}

	// Pay boost

	private void updateBoostAmount(BoostType boostType, int count)
	{
		// A negative count lowers the stock, as SpendBoost does with -1; boost types not listed
		// are ignored.
		switch (boostType)
		{
			case BoostType.Stripes: KawaiiDataManager.Instance.BoostStripes += count; break;
			case BoostType.Packages: KawaiiDataManager.Instance.BoostPackages += count; break;
			case BoostType.Colorful_bomb: KawaiiDataManager.Instance.BoostColorful_bomb += count;break;
			case BoostType.ExtraMoves: KawaiiDataManager.Instance.BoostExtraMoves += count; break;
			case BoostType.ExtraTime: KawaiiDataManager.Instance.BoostExtraTime += count; break;
			case BoostType.Hand: KawaiiDataManager.Instance.BoostHand += count; break;
			case BoostType.Random_color: KawaiiDataManager.Instance.BoostRandom_color += count; break;
			case BoostType.Bomb: KawaiiDataManager.Instance.BoostBomb += count; break;
		}
	}

	#endregion
}

/*
 * Wraps the Tapjoy SDK for a Unity scene: it connects, keeps five named placements (three
 * no-reward video tiers, one rewarded video and one offer wall) loading content, shows them on
 * demand and turns SDK callbacks into its own C# events. Show requests go through showPlacement,
 * which either plays ready content at once or requests it and raises a waiting flag;
 * onTapjoyPlacementOnContentReady later clears that flag and plays the content, so each request
 * shows an ad once. Game audio is muted before videos and restored on completion or dismissal.
 * Currency calls pass straight to Tapjoy, earned or awarded currency triggers a balance refresh
 * two seconds later, and video, balance or spend failures rerun setupTapjoy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TapjoyUnity;

public class MCTapjoyLogicScript : MonoBehaviour {

	/// <summary>
	/// Each public event below is raised from its matching Tapjoy callback only when it has
	/// subscribers; the int passed on is the amount or balance that Tapjoy reports.
	/// </summary>
	public delegate void OnVideoFinishedEvent();
	public event OnVideoFinishedEvent OnVideoFinished;

	public delegate void OnEarnedCurrencyEvent(int amount);
	public event OnEarnedCurrencyEvent OnEarnedCurrency;

	public delegate void OnGetBalanceEvent(int balance);
	public event OnGetBalanceEvent OnGetBalance;

	public delegate void OnGetBalanceFailedEvent(string error);
	public event OnGetBalanceFailedEvent OnGetBalanceFailed;

	public delegate void OnSpendCurrencyEvent(int balance);
	public event OnSpendCurrencyEvent OnSpendCurrency;

	public delegate void OnSpendCurrencyFailedEvent(string error);
	public event OnSpendCurrencyFailedEvent OnSpendCurrencyFailed;

	/// <summary>
	/// Each field stays null until createPlacement succeeds for its name; IsAdReady calls these
	/// without a null check, so it must only run after onTapjoyConnectSuccess has created them.
	/// </summary>
	private TJPlacement placementVideoNoRewardHigh;
	private TJPlacement placementVideoNoRewardMid;
	private TJPlacement placementVideoNoRewardLow;
	private TJPlacement placementVideoWithReward;
	private TJPlacement placementOfferwall;

	/// <summary>
	/// Set only by onTapjoyConnectSuccess; Reconnect reads it to decide whether to connect again.
	/// </summary>
	private bool isAvailable;

	/// <summary>
	/// Each flag marks a show request made while its placement was still loading; the ready
	/// callback shows a placement only while its flag is set, then clears it, so background loads
	/// never pop up an ad.
	/// </summary>
	private bool waitingForNoRewardHighContentReady;
	private bool waitingForNoRewardMidContentReady;
	private bool waitingForNoRewardLowContentReady;
	private bool waitingForWithRewardContentReady;
	private bool waitingForOfferwallContentReady;

	// Use this for initialization
	public void Start () {
		// Unity runs OnEnable before Start, so the connect handler is already subscribed when
		// Connect is called here.
		this.setupTapjoy();
	}

	public void OnEnable()
	{
		// These are static SDK events reached through the type, so every handler added here is
		// removed one for one in OnDisable; otherwise they would keep firing on a disabled or
		// destroyed object.
		Tapjoy.OnConnectSuccess += this.onTapjoyConnectSuccess;
		Tapjoy.OnVideoComplete += this.onTapjoyVideoCompleted;
		Tapjoy.OnEarnedCurrency += this.onTapjoyEarnedCurrency;
		Tapjoy.OnGetCurrencyBalanceResponse += this.onTapjoyGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure += this.onTapjoyGetCurrencyBalanceResponseFailure;
		Tapjoy.OnSpendCurrencyResponse += this.onTapjoySpendCurrencyResponse;
		Tapjoy.OnSpendCurrencyResponseFailure += this.onTapjoySpendCurrencyResponseFailure;
		Tapjoy.OnAwardCurrencyResponse += this.onTapjoyAwardCurrencyResponse;

		TJPlacement.OnContentReady += this.onTapjoyPlacementOnContentReady;
		TJPlacement.OnContentDismiss += this.onTapjoyPlacementContentDismiss;
		TJPlacement.OnVideoError += this.onTapjoyVideoError;
	}

	public void OnDisable()
	{
		Tapjoy.OnConnectSuccess -= this.onTapjoyConnectSuccess;
		Tapjoy.OnVideoComplete -= this.onTapjoyVideoCompleted;
		Tapjoy.OnEarnedCurrency -= this.onTapjoyEarnedCurrency;
		Tapjoy.OnGetCurrencyBalanceResponse -= this.onTapjoyGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure -= this.onTapjoyGetCurrencyBalanceResponseFailure;
		Tapjoy.OnSpendCurrencyResponse -= this.onTapjoySpendCurrencyResponse;
		Tapjoy.OnSpendCurrencyResponseFailure -= this.onTapjoySpendCurrencyResponseFailure;
		Tapjoy.OnAwardCurrencyResponse -= this.onTapjoyAwardCurrencyResponse;

		TJPlacement.OnContentReady -= this.onTapjoyPlacementOnContentReady;
		TJPlacement.OnContentDismiss -= this.onTapjoyPlacementContentDismiss;
		TJPlacement.OnVideoError -= this.onTapjoyVideoError;
	}

	public bool IsAvailable()
	{
		return this.isAvailable;
	}

	public bool IsAdReady(AdType adType)
	{
		// For the no-reward type this is true if any of the three tiers is ready, checked high to
		// low; any type other than the two video types falls to the offer-wall placement.
		switch (adType)
		{
			case AdType.TapjoyNoReward:
			if (this.placementVideoNoRewardHigh.IsContentReady())
			{
				return true;
			}
			else if (this.placementVideoNoRewardMid.IsContentReady())
			{
				return true;
			}
			else if (this.placementVideoNoRewardLow.IsContentReady())
			{
				return true;
			}
			return false;
			case AdType.TapjoyWithReward:
			return this.placementVideoWithReward.IsContentReady();
			default:
			return this.placementOfferwall.IsContentReady();
		}
	}

	public void ShowNoRewardVideo()
	{
		// A lower tier is tried only when showPlacement returns false, that is, when the placement
		// exists but has no content available; a tier that is loading or newly created counts as
		// handled and stops the cascade there.
		if (!this.showPlacement(this.placementVideoNoRewardHigh, "VideoNoReward-high"))
		{
			if (!this.showPlacement(this.placementVideoNoRewardMid, "VideoNoReward-mid"))
			{
				this.showPlacement(this.placementVideoNoRewardLow, "VideoNoReward-low");
			}
		}
	}

	public void ShowWithRewardVideo()
	{
		this.showPlacement(this.placementVideoWithReward, "VideoWithReward");
	}

	public void ShowOfferwall()
	{
		this.showPlacement(this.placementOfferwall, "OfferWall");
	}

	public void CheckForUnavailableContent(AdType adType)
	{
		// Refills one ad type: an existing placement that is not ready is asked for content again
		// and a missing one is created, which also requests content. No waiting flag is set, so
		// nothing is shown when this content arrives.
		switch (adType)
		{
			case AdType.TapjoyNoReward:
			if (this.placementVideoNoRewardHigh != null)
			{
				if (!this.placementVideoNoRewardHigh.IsContentReady())
				{
					this.placementVideoNoRewardHigh.RequestContent();
				}
			}
			else
			{
				this.createPlacement("VideoNoReward-high", false);
			}

			if (this.placementVideoNoRewardMid != null)
			{
				if (!this.placementVideoNoRewardMid.IsContentReady())
				{
					this.placementVideoNoRewardMid.RequestContent();
				}
			}
			else
			{
				this.createPlacement("VideoNoReward-mid", false);
			}

			if (this.placementVideoNoRewardLow != null)
			{
				if (!this.placementVideoNoRewardLow.IsContentReady())
				{
					this.placementVideoNoRewardLow.RequestContent();
				}
			}
			else
			{
				this.createPlacement("VideoNoReward-low", false);
			}
			break;
			case AdType.TapjoyWithReward:
			if (this.placementVideoWithReward != null)
			{
				if (!this.placementVideoWithReward.IsContentReady())
				{
					this.placementVideoWithReward.RequestContent();
				}
			}
			else
			{
				this.createPlacement("VideoWithReward", false);
			}
			break;
			case AdType.TapjoyOfferwall:
			if (this.placementOfferwall != null)
			{
				if (!this.placementOfferwall.IsContentReady())
				{
					this.placementOfferwall.RequestContent();
				}
			}
			else
			{
				this.createPlacement("OfferWall", false);
			}
			break;
		}
	}

	public void GetCurrencyBalance()
	{
		// The result arrives later through onTapjoyGetCurrencyBalanceResponse or its failure
		// handler, which raise OnGetBalance or OnGetBalanceFailed.
		Tapjoy.GetCurrencyBalance();
	}

	public void SpendCurrency(int amountToExchange)
	{
		// The outcome arrives later through onTapjoySpendCurrencyResponse or its failure handler,
		// raising OnSpendCurrency or OnSpendCurrencyFailed.
		Tapjoy.SpendCurrency(amountToExchange);
	}

	public void AwardCurrency(int amount)
	{
		// No event is raised for the award itself; onTapjoyAwardCurrencyResponse schedules a
		// balance refresh, whose result comes through OnGetBalance.
		Tapjoy.AwardCurrency(amount);
	}

	public void Reconnect()
	{
		// Does nothing once a connection has succeeded; otherwise runs the same connect path as
		// Start.
		if (!this.isAvailable)
		{
			this.setupTapjoy();
		}
	}

	private void setupTapjoy()
	{
		// When the SDK is already connected, Connect is skipped and the success handler is called
		// directly, so placements are still created; otherwise that handler runs later from the
		// OnConnectSuccess event.
		if (!Tapjoy.IsConnected)
		{
			Tapjoy.Connect();
		}
		else
		{
			this.onTapjoyConnectSuccess();
		}
	}

	private void onTapjoyConnectSuccess()
	{
		// Rechecks the SDK state because setupTapjoy also calls this directly, and sets
		// isAvailable to match either way.
		if (Tapjoy.IsConnected)
		{
			this.isAvailable = true;

			// cache placements
			this.createPlacement("VideoNoReward-high", false);
			this.createPlacement("VideoNoReward-mid", false);
			this.createPlacement("VideoNoReward-low", false);
			this.createPlacement("VideoWithReward", false);
			this.createPlacement("OfferWall", false);

			Debug.LogError("Tapjoy: Available!");
		}
		else
		{
			this.isAvailable = false;

			Debug.LogError("Tapjoy: Unavailable!");
		}
	}

	/// <summary>
	/// Placement names must match the five literals exactly; any other name creates nothing and
	/// returns false. The waiting flag is set only when createdFromAdRequest is true, as for a
	/// placement made to be shown.
	/// </summary>
	private bool createPlacement(string placementName, bool createdFromAdRequest = false)
	{
		// Each branch overwrites the stored field with a new placement and requests its content at
		// once, so calling this for a name that already has a placement replaces it.
		if (placementName == "VideoNoReward-high")
		{
			// new placement created
			this.placementVideoNoRewardHigh = TJPlacement.CreatePlacement(placementName);

			if (this.placementVideoNoRewardHigh != null)
			{
				this.placementVideoNoRewardHigh.RequestContent ();

				if (createdFromAdRequest)
				{
					this.waitingForNoRewardHighContentReady = true;
				}

				return true;
			}
			else
			{
				return false;
			}
		}
		else if (placementName == "VideoNoReward-mid")
		{
			// new placement created
			this.placementVideoNoRewardMid = TJPlacement.CreatePlacement(placementName);

			if (this.placementVideoNoRewardMid != null)
			{
				this.placementVideoNoRewardMid.RequestContent ();

				if (createdFromAdRequest)
				{
					this.waitingForNoRewardMidContentReady = true;
				}

				return true;
			}
			else
			{
				return false;
			}
		}
		else if (placementName == "VideoNoReward-low")
		{
			// new placement created
			this.placementVideoNoRewardLow = TJPlacement.CreatePlacement(placementName);

			if (this.placementVideoNoRewardLow != null)
			{
				this.placementVideoNoRewardLow.RequestContent ();

				if (createdFromAdRequest)
				{
					this.waitingForNoRewardLowContentReady = true;
				}

				return true;
			}
			else
			{
				return false;
			}
		}
		else if (placementName == "VideoWithReward")
		{
			// new placement created
			this.placementVideoWithReward = TJPlacement.CreatePlacement(placementName);

			if (this.placementVideoWithReward != null)
			{
				this.placementVideoWithReward.RequestContent ();

				if (createdFromAdRequest)
				{
					this.waitingForWithRewardContentReady = true;
				}

				return true;
			}
			else
			{
				return false;
			}
		}
		else if (placementName == "OfferWall")
		{
			// new placement created
			this.placementOfferwall = TJPlacement.CreatePlacement(placementName);

			if (this.placementOfferwall != null)
			{
				this.placementOfferwall.RequestContent ();

				if (createdFromAdRequest)
				{
					this.waitingForOfferwallContentReady = true;
				}

				return true;
			}
			else
			{
				return false;
			}
		}

		return false;
	}

	private void onTapjoyPlacementOnContentReady(TJPlacement placement)
	{
		// Runs for every placement that finishes loading, background requests included; only a
		// placement whose waiting flag is set is shown. The offer wall is shown directly, without
		// the muting that showVideoContent applies.
		Debug.LogWarning("Placement ready: " + placement.GetName());

		if (placement.GetName() == "VideoNoReward-high" && this.waitingForNoRewardHighContentReady)
		{
			this.waitingForNoRewardHighContentReady = false;
			this.showVideoContent(placement);
		}
		else if (placement.GetName() == "VideoNoReward-mid" && this.waitingForNoRewardMidContentReady)
		{
			this.waitingForNoRewardMidContentReady = false;
			this.showVideoContent(placement);
		}
		else if (placement.GetName() == "VideoNoReward-low" && this.waitingForNoRewardLowContentReady)
		{
			this.waitingForNoRewardLowContentReady = false;
			this.showVideoContent(placement);
		}
		else if (placement.GetName() == "VideoWithReward" && this.waitingForWithRewardContentReady)
		{
			this.waitingForWithRewardContentReady = false;
			this.showVideoContent(placement);
		}
		else if (placement.GetName() == "OfferWall" && this.waitingForOfferwallContentReady)
		{
			this.waitingForOfferwallContentReady = false;
			placement.ShowContent();
		}
	}

	private void onTapjoyPlacementContentDismiss(TJPlacement placement)
	{
		// Volumes are restored on every dismissal, then at most one placement, the first not ready
		// in the order high, mid, low, rewarded, offer wall, is asked for more content; the rest
		// wait for a later dismissal or CheckForUnavailableContent.
		Debug.LogError("Dismissed: " + placement.GetName());
		this.restoreVolumes();

		if (this.placementVideoNoRewardHigh != null && !this.placementVideoNoRewardHigh.IsContentReady())
		{
			this.placementVideoNoRewardHigh.RequestContent();

			return;
		}
		else if (this.placementVideoNoRewardMid != null && !this.placementVideoNoRewardMid.IsContentReady())
		{
			this.placementVideoNoRewardMid.RequestContent();

			return;
		}
		else if (this.placementVideoNoRewardLow != null && !this.placementVideoNoRewardLow.IsContentReady())
		{
			this.placementVideoNoRewardLow.RequestContent();

			return;
		}
		else if (this.placementVideoWithReward != null && !this.placementVideoWithReward.IsContentReady())
		{
			this.placementVideoWithReward.RequestContent();

			return;
		}
		else if (this.placementOfferwall != null && !this.placementOfferwall.IsContentReady())
		{
			this.placementOfferwall.RequestContent();

			return;
		}
	}

	private bool showPlacement(TJPlacement placement, string placementName)
	{
		// Three outcomes: ready content plays now; content that is available but not loaded is
		// requested and its waiting flag set so the ready callback plays it; a null placement is
		// created with its flag set.
		if (placement != null)
		{
			if (placement.IsContentReady())
			{
				this.showVideoContent(placement);

				return true;
			}
			else if (placement.IsContentAvailable())
			{
				placement.RequestContent ();

				// Placement names are distinct, so at most one of these independent checks sets a
				// flag.
				if (placement.GetName() == "VideoNoReward-high")
				{
					this.waitingForNoRewardHighContentReady = true;
				}

				if (placement.GetName() == "VideoNoReward-mid")
				{
					this.waitingForNoRewardMidContentReady = true;
				}

				if (placement.GetName() == "VideoNoReward-low")
				{
					this.waitingForNoRewardLowContentReady = true;
				}

				if (placement.GetName() == "VideoWithReward")
				{
					this.waitingForWithRewardContentReady = true;
				}

				if (placement.GetName() == "OfferWall")
				{
					this.waitingForOfferwallContentReady = true;
				}

				return true;
			}
		}
		else
		{
			return this.createPlacement(placementName, true);
		}

		// False when the placement has no content at all or cannot be made, which lets
		// ShowNoRewardVideo try the next tier.
		return false;
	}

	private void showVideoContent(TJPlacement placement)
	{
		Debug.LogError("SHOW VIDEO CONTENT: " + placement.GetName());

		// Game audio is muted before the ad plays and restored by onTapjoyVideoCompleted or, for
		// the offer wall or an ad closed before its end, by onTapjoyPlacementContentDismiss.
		MusicBase.Instance.AudioSource.volume = 0.0f;
		SoundBase.Instance.AudioSource.volume = 0.0f;

		placement.ShowContent();
	}

	private void onTapjoyVideoCompleted()
	{
		this.restoreVolumes();

		if (this.OnVideoFinished != null)
		{
			this.OnVideoFinished();
		}
	}

	private void restoreVolumes()
	{
		// The stored ints become the volumes directly and a missing key gives 1; for example a
		// stored Music value of 0 leaves music silent, while 1 plays it at full volume.
		MusicBase.Instance.AudioSource.volume = PlayerPrefs.GetInt("Music", 1);
		SoundBase.Instance.AudioSource.volume = PlayerPrefs.GetInt("Sound", 1);
	}

	private void onTapjoyVideoError(TJPlacement placement, string errorMessage)
	{
		// With the SDK still connected, this reruns onTapjoyConnectSuccess and so recreates all
		// five placements; otherwise it starts a new connect.
		this.setupTapjoy();
	}

	private void onTapjoyEarnedCurrency(string currencyName, int amount)
	{
		if (this.OnEarnedCurrency != null)
		{
			this.OnEarnedCurrency(amount);
		}

		// The balance is fetched two seconds later through updateLocalAmountWithDelay, so
		// OnGetBalance follows OnEarnedCurrency.
		this.StartCoroutine(this.updateLocalAmountWithDelay(2.0f));
	}

	private void onTapjoyGetCurrencyBalanceResponse(string currencyName, int balance)
	{
		if (this.OnGetBalance != null)
		{
			this.OnGetBalance(balance);
		}
	}

	private void onTapjoyGetCurrencyBalanceResponseFailure(string error)
	{
		if (this.OnGetBalanceFailed != null)
		{
			this.OnGetBalanceFailed(error);
		}

		// setupTapjoy reconnects a disconnected SDK, or recreates the placements when it is still
		// connected.
		this.setupTapjoy();
	}

	private void onTapjoySpendCurrencyResponse(string currencyName, int balance)
	{
		if (this.OnSpendCurrency != null)
		{
			this.OnSpendCurrency(balance);
		}
	}

	private void onTapjoySpendCurrencyResponseFailure(string error)
	{
		if (this.OnSpendCurrencyFailed != null)
		{
			this.OnSpendCurrencyFailed(error);
		}

		this.setupTapjoy();
	}

	private void onTapjoyAwardCurrencyResponse(string currencyName, int balance)
	{
		// Schedules the same delayed balance fetch as earned currency, so the new total reaches
		// subscribers through OnGetBalance.
		this.StartCoroutine(this.updateLocalAmountWithDelay(2.0f));
	}

	private IEnumerator updateLocalAmountWithDelay(float delay)
	{
		// Unity stops this coroutine if the GameObject is deactivated or destroyed during the
		// wait, and then no balance request is sent.
		yield return new WaitForSeconds(delay);

		Tapjoy.GetCurrencyBalance();
	}

}

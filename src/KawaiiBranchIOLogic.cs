/*
 * Drives a referral panel. Start fills the localized labels, shows a loading text and hides the
 * collect button, then asks Branch to load rewards and shows the "Coins" credit count when the
 * callback runs. Tapping the info area slides an info image between two Y positions, tracked by
 * infoShown, and hiding the panel snaps it back. Inviting shares a link built from a universal
 * object and link properties, and collecting turns the credits into gems.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using SmartLocalization;


public class KawaiiBranchIOLogic : MonoBehaviour {

	/// <summary>
	/// True while the info image sits at its open position of -196. InfoTouched flips it and
	/// OnDisable clears it.
	/// </summary>
	bool infoShown = false;

	public GameObject InfoImage;
	public GameObject CollectButton;

	public TextMeshProUGUI CollectButtonText;
	public TextMeshProUGUI RefRewardCount;
	public TextMeshProUGUI Title;
	public TextMeshProUGUI CountText;
	public TextMeshProUGUI InviteButton;
	public TextMeshProUGUI InfoText;
	public TextMeshProUGUI InfoYouText;
	public TextMeshProUGUI InfoYouDetailText;
	public TextMeshProUGUI FriendText;
	public TextMeshProUGUI FriendDetailText;

	public void Start(){

		RefRewardCount.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericLoadingWithDots);
		// Stays hidden until a loaded count is known, when updateRewardAmount decides whether it
		// reappears.
		CollectButton.SetActive (false);

		Title.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.ReferralOverviewTitle);
		CountText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.ReferralOverviewCountText);
		InviteButton.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.ReferralOverviewInviteButton);
		InfoText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.ReferralOverviewInfoText);
		InfoYouText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.ReferralOverviewInfoYouText);
		InfoYouDetailText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.ReferralOverviewInfoYouDetailText);
		FriendText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.ReferralOverviewInfoFriendText);
		FriendDetailText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.ReferralOverviewInfoFriendDetailText);


		// The callback ignores both changed and error and always reads the credits, so the loading
		// text is replaced even after a failed load.
		Branch.loadRewards((bool changed, string error) => {
			updateRewardAmount (Branch.getCredits("Coins"));
		});

	}

	public void OnEnable(){

		InfoImage.SetActive (false);
		// A zero duration moves the image straight to the closed position of 45 with no visible
		// animation.
		InfoImage.transform.DOLocalMoveY(45f, 0);

	}

	public void OnDisable(){
		// Reset on hide too, so after reopening the first tap opens the panel.
		infoShown = false;
		InfoImage.SetActive (false);
		InfoImage.transform.DOLocalMoveY(45f, 0);
	}

	public void InfoTouched(){
		InfoImage.SetActive (true);

		// infoShown is read before it is toggled, so the first tap slides the image to -196 over
		// half a second, the next slides it back to 45, and so on.
		if (infoShown) {
			InfoImage.transform.DOLocalMoveY(45f, 0.5f);
		} else {
			InfoImage.transform.DOLocalMoveY(-196f, 0.5f);
		}

		infoShown = !infoShown;

	}

	public void InviteTouched (){
		createBranchReferralLink ();
	}

	public void CollectTouched(){
		int amount = Branch.getCredits("Coins");
		// Gems are granted before the credits are redeemed and only when the count is positive;
		// the count and the button then show the credits left.
		if (amount > 0) {
			InitScript.Instance.AddGems(amount);
			Branch.redeemRewards (amount, "Coins");
			updateRewardAmount (Branch.getCredits("Coins"));
		}
	}

	public void CloseTouched(){

		SoundBase.Instance.AudioSource.PlayOneShot (SoundBase.Instance.swish [1]);

		this.gameObject.SetActive (false);

	}

	private void createBranchReferralLink() {
		WeldavexBranchIO.Instance.SetIdentity();

		// Both builder methods log the stack trace and return null if they throw.
		Branch.shareLink (createBranchIOObject(), createBranchLinkProperties(), "Sharing link: ",
			(Dictionary<string, object> parameters, string error) => {
				if (error != null) {
					Debug.LogError ("Branch.shareLink failed: " + error);
				} else if (parameters != null) {
					// A successful share is written to the error log with the shared link and
					// channel. Both keys are read by direct indexing.
					Debug.LogError ("Branch.shareLink: " + parameters ["sharedLink"].ToString () + " " + parameters ["sharedChannel"].ToString ());
				}
			}
		);
	}
		
	private BranchUniversalObject createBranchIOObject() {
		try {
			BranchUniversalObject branchUniversalObject = new BranchUniversalObject ();

			branchUniversalObject.contentIndexMode = BranchUniversalObject.CONTENT_INDEX_MODE.PRIVATE;
			// Uses the user ID as the canonical identifier, so the content object differs per
			// user.
			branchUniversalObject.canonicalIdentifier = NetworkManager.Instance.UserID;
			branchUniversalObject.title = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.ReferralShareHeader);
			branchUniversalObject.contentDescription = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.ReferralShareText);

			branchUniversalObject.imageUrl = "https://cdn.branch.io/branch-assets/1514378876590-og_image.png";
			// The view is registered each time the object is built, which happens once per invite
			// tap.
			Branch.registerView (branchUniversalObject);
	
			return branchUniversalObject;
		} catch(Exception e) {
			Debug.LogError(e.StackTrace);
		}

		return null;
	}

	private BranchLinkProperties createBranchLinkProperties() {
		try {
			BranchLinkProperties linkProperties = new BranchLinkProperties ();
			linkProperties.feature = "invite";
			linkProperties.stage = "2";

			// Android builds get the Android store page as the desktop URL, and every other
			// platform gets the iOS store page.
			if (Application.platform == RuntimePlatform.Android) {
				linkProperties.controlParams.Add("$desktop_url", "http://play.google.com/store/apps/details?id=de.pelbebex.foxpop");
			} else {
				linkProperties.controlParams.Add("$desktop_url", "https://itunes.apple.com/us/app/fox-pop-match-3/id1260804132");
			}

			return linkProperties;
		} catch(Exception e) {
			Debug.LogError(e.StackTrace);
		}

		return null;
	}

	/// <summary>
	/// The collect label is the first text, then the amount, then the second text, so an amount of
	/// 5 puts "5" between the two. An amount of zero or less hides the button.
	/// </summary>
	private void updateRewardAmount(int amount){
		RefRewardCount.text = amount.ToString ();

		if (amount > 0) {
			CollectButtonText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.ReferralOverviewCollectButton1) + amount.ToString () + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.ReferralOverviewCollectButton2);
			CollectButton.SetActive (true);
		} else {
			CollectButton.SetActive (false);
		}
	}
}

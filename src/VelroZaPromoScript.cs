/*
 * Fills the promo menu each time it is enabled: one notification entry per promo code from the
 * data manager, or a no-codes text, plus progress toward the next code every 25 levels. Disabling
 * hides the code canvas, destroys the entries and resets isSetup so the next enable rebuilds the
 * list. An entry's OnMessageTouched opens the dialog with its code; OnRemovePromoCode marks the
 * code seen locally and through the network manager.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VelroZaPromoScript : MonoBehaviour {
	private bool isSetup;
	public GameObject CodeCanvas;
	public GameObject CodeContainer;
	public AnimationManagerVelroZaPromoDialog DialogView;
	public Slider ProgressSlider;
	public TextMeshProUGUI PromoHeader;
	public TextMeshProUGUI NoCodesText;
	public TextMeshProUGUI CodeProgressTitle;

	public void OnEnable () {
		if (!isSetup) {
			isSetup = true;
			setupCodes ();
		}
	}

	public void OnDisable () {
		isSetup = false;
		CodeCanvas.SetActive (false);
		clearMessages ();
	}

	public void CloseMenu () {
		SoundBase.Instance.AudioSource.PlayOneShot (SoundBase.Instance.swish [1]);
		gameObject.SetActive (false);
	}

	private void setupCodes () {
		var promoCodes = KawaiiDataManager.Instance.GetPromoCodes (true);
		if (promoCodes != null && promoCodes.Count > 0) {
			foreach (var promoCode in promoCodes) {
				var headerText = "velroZa Promo Code";
				var messageText = promoCode.Code;
				var newMessage = Instantiate (Resources.Load<GameObject> ("Prefabs/NotificationContent"));
				newMessage.transform.SetParent (CodeContainer.transform, false);
				newMessage.GetComponent<NotificationContentScript> ().OnMessageTouched += onMessageTouched;
				newMessage.GetComponent<NotificationContentScript> ().OnRemovePromoCode += onRemovePromoCode;
				newMessage.GetComponent<NotificationContentScript> ().Init (KawaiiMessageType.VelroZaPromo, headerText, messageText, string.Empty);
			}
			CodeCanvas.SetActive (true);
			NoCodesText.gameObject.SetActive (false);
		} else {
			CodeCanvas.SetActive (false);
			NoCodesText.gameObject.SetActive (true);
		}

		// remainingLevels runs from 1 to 25: at reached level 30 it is 25 - 5 = 20 and the slider
		// shows 5; at level 50 it is 25 and the slider shows 0.
		var remainingLevels = 25 - LevelsMap.Instance.GetLastestReachedLevel () % 25;
		CodeProgressTitle.text = "Levels left until next code: " + remainingLevels;
		ProgressSlider.value = 25 - remainingLevels;
	}

	private void onMessageTouched (string promoCode) {
		DialogView.gameObject.SetActive (true);
		DialogView.PromoCode = promoCode;
	}

	private void onRemovePromoCode (string code) {
		KawaiiDataManager.Instance.MarkPromoCodeAsSeen (code);
		NetworkManager.Instance.DataManager.MarkPromoCodeAsSeen (code);
	}

	private void clearMessages () {
		// Destroy takes effect at the end of the frame, so childCount does not shrink while this
		// loop runs.
		for (var i = 0; i < CodeContainer.transform.childCount; i++) {
			Destroy (CodeContainer.transform.GetChild (i).gameObject);
		}
	}
}

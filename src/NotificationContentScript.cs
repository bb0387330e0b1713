/*
 * Drives one notification entry in the UI: Init fills the texts and picks a thumbnail, background
 * and close-button state by message type, and the touch handlers act on that type. Developer
 * messages open a store page, promo messages pass their text to OnMessageTouched, and ask-for-life
 * messages update both data managers, add one life, raise OnRemoveMessage and destroy the entry.
 * The close button raises OnRemovePromoCode with the message text, then destroys the entry.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NotificationContentScript : MonoBehaviour {

	public delegate void OnMessageTouchedEvent(string content);
	public event OnMessageTouchedEvent OnMessageTouched;

	public delegate void OnRemoveMessageEvent();
	public event OnRemoveMessageEvent OnRemoveMessage;

	public delegate void OnRemovePromoCodeEvent(string code);
	public event OnRemovePromoCodeEvent OnRemovePromoCode;

	private KawaiiMessageType type;

	private string requestId;

	public Sprite[] Backgrounds;

	public Sprite[] Thumbnails;

	public Image BackgroundImage;
	public Image ContentImage;

	public GameObject CloseButton;

	public TextMeshProUGUI Header;
	public TextMeshProUGUI Message;

	/// <summary>
	/// Thumbnails needs at least three sprites and Backgrounds at least two. The close button is
	/// hidden for every type except promo, which keeps the prefab's setting; requestId is only read
	/// for ask-for-life types.
	/// </summary>
	public void Init(KawaiiMessageType type, string header, string message, string requestId = "")
	{
		this.type = type;

		this.Header.text = header;
		this.Message.text = message;

		this.requestId = requestId;

		if (type == KawaiiMessageType.MessageFromDeveloper)
		{
			this.ContentImage.sprite = this.Thumbnails[0];
			this.CloseButton.SetActive(false);
		}
		else if (type == KawaiiMessageType.VelroZaPromo)
		{
			this.ContentImage.sprite = this.Thumbnails[2];
		}
		else
		{
			this.ContentImage.sprite = this.Thumbnails[1];
			this.CloseButton.SetActive(false);

			if (type == KawaiiMessageType.MessageAskForLifeReferrer)
			{
				this.BackgroundImage.sprite = this.Backgrounds[1];
			}
		}
	}

	public void OnTouched()
	{
		if (this.type == KawaiiMessageType.MessageFromDeveloper)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				Application.OpenURL("market://details?id=com.example.puzzlegame");
			}
			else
			{
				Application.OpenURL("itms-apps://itunes.apple.com/app/id0000000000");
			}
		}
		else if (this.type == KawaiiMessageType.VelroZaPromo)
		{
			if (this.OnMessageTouched != null)
			{
				this.OnMessageTouched(this.Message.text);
			}
		}
		else
		{
			// Referred messages advance to state 1, and any other type reaching here completes at
			// state 2; both grant one life before the entry is removed.
			if (this.type == KawaiiMessageType.MessageAskForLifeReferred)
			{
				NetworkManager.Instance.DataManager.ProgressAskForLifeMessage(this.requestId);

				KawaiiDataManager.Instance.ProgressAskForLifeMessage(this.requestId, 1);

				InitScript.Instance.AddLife(1, true);
			}
			else
			{
				NetworkManager.Instance.DataManager.CompleteAskForLifeMessage(this.requestId);

				KawaiiDataManager.Instance.ProgressAskForLifeMessage(this.requestId, 2);

				InitScript.Instance.AddLife(1, true);
			}

			if (this.OnRemoveMessage != null)
			{
				this.OnRemoveMessage();
			}

			Destroy(this.gameObject);
		}
	}

	public void OnCloseTouched()
	{
		if (this.OnRemovePromoCode != null)
		{
			// The message text is passed on as the promo code to remove.
			this.OnRemovePromoCode(this.Message.text);
		}

		Destroy(this.gameObject);
	}

}

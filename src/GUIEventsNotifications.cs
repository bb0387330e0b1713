using UnityEngine;
using TMPro;

/// <summary>
/// User interface events for: Notifications
/// </summary>
public class GUIEventsNotifications : MonoBehaviour {

	/// <summary>
	/// User interface object: Notification list (view).
	/// </summary>
	public GameObject NotificationView;

    //
    // BadgeIcon animator fields/ code - start
    //

    /// <summary>
    /// UI object: bubble icon image (for animation).
    /// </summary>
    public GameObject BubbleIcon;

    /// <summary>
    /// UI object: amount text container (for animation).
    /// </summary>
    public TextMeshProUGUI AmountText;

    //
    // BadgeIcon animator fields/ code - end
    //

    #region UNITY_MESSAGES

    public void Start()
    {
        // Both sources call the same recount, so either one refreshes the badge.
        NetworkManager.Instance.DataManager.OnUpdateNotificationCount += this.updateNotificationAmount;
        AnimationManagerNotifications.OnUpdateNotificationCount += this.updateNotificationAmount;
    }

    public void OnDestroy()
    {
        NetworkManager.Instance.DataManager.OnUpdateNotificationCount -= this.updateNotificationAmount;
        AnimationManagerNotifications.OnUpdateNotificationCount -= this.updateNotificationAmount;
    }

	#endregion
	#region ACTION_EVENTS

    /// <summary>
    /// Updates the notification amount.
    /// </summary>
    public void CheckCount()
    {
        this.updateNotificationAmount();
    }

	/// <summary>
	/// Opens the notification list.
	/// </summary>
	public void  OpenNotification()
	{		
		// The fetch is triggered before the view is activated.
		NetworkManager.Instance.DataManager.GetAskForLifeMessages();
		SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.click);
		this.NotificationView.SetActive(true);
	}
	
	#endregion

    //
    // Animation handling - start
    //

    /// <summary>
    /// Updates the amount of unread notifications.
    /// </summary>
    private void updateNotificationAmount()
    {
        // The count is rebuilt from scratch on each call, so repeated events never pile up.
        // Example: an app update plus 3 life requests gives "4".
        int amount = 0;

        //Check for app updates
        if (NetworkManager.Instance.LoginManger.IsAppUpdateAvailable())
        {
            amount += 1;
        }

        // Update num of ask for life messages (optimized because GS2.0 does not really support custom filters)
        amount += KawaiiDataManager.Instance.GetAskForLifeMessages().Count;

        if (amount > 0)
        {
            this.AmountText.text = amount.ToString();
            this.BubbleIcon.SetActive(true);
        }
        else
        {
            // With nothing pending the bubble is hidden and the text reset to "0".
            this.AmountText.text = "0";
            this.BubbleIcon.SetActive(false);
        }
    }
    //
    // Animation handling - end
    //
}

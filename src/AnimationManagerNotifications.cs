/*
 * Runs a two-tab popup. Tab 0 lists notifications, and the only one built is an app-update notice
 * shown when the login manager reports a newer version. Any other tab lists ask-for-life messages
 * read from KawaiiDataManager. Both lists are built by instantiating the NotificationContent
 * prefab under a container and cleared by destroying that container's children, and each list
 * switches between a content canvas and an empty-state canvas. The static
 * OnUpdateNotificationCount event fires on enable and after each message removal so listeners can
 * refresh their counts.
 */
using DG.Tweening;
using SmartLocalization;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AnimationManagerNotifications : MonoBehaviour, IAnimationManager
{
    /// <summary>
    /// Carries no value, so subscribers must read the current counts themselves.
    /// </summary>
    public delegate void OnUpdateNotificationCountEvent();
    public static event OnUpdateNotificationCountEvent OnUpdateNotificationCount;

    private const float selectedTabAlpha = 1f;
    private const float unselectedTabAlpha = 0.4f;

    /// <summary>
    /// Guards setupNotifications in OnEnable; OnDisable clears it, so the notification list is
    /// rebuilt on every enable.
    /// </summary>
    private bool isSetup = false;
    /// <summary>
    /// 0 is the notification tab; ChangeTab treats every other value as the message tab.
    /// </summary>
    private int currentTab;

    public RewardIcon RewardView;

    [Header("Tabs")]
    public Image LeftTab;
    public Image RightTab;
    public Button RightTabButton;

    [Header("Notification Content")]
    public GameObject NotificationContainer;
    public GameObject NotificationCanvas;
    public GameObject NoNotificationsCanvas;

    [Header("Message Content")]
    public GameObject MessagesContainer;
    public GameObject MessagesCanvas;
    public GameObject NoMessagesCanvas;

    [Header("Header Texts")]
    public TextMeshProUGUI LeftTabHeader;
    public TextMeshProUGUI RightTabHeader;

    public void OnFinished()
    {
    }

    public void PlaySoundButton()
    {
    }

    public void SwishSound()
    {
    }

    public void OnEnable()
    {
        if (ConnectionManager.Instance.IsAuthenticated)
        {
            // The message tab can only be reached while authenticated, and this is checked on each
            // open.
            RightTabButton.interactable = true;
        }
        else
        {
            RightTabButton.interactable = false;
        }

        if (!isSetup)
        {
            isSetup = true;
            setupNotifications();
        }

        // Raised after setup so listeners see the state the popup opened with; with no subscribers
        // nothing happens.
        OnUpdateNotificationCount?.Invoke();
    }

    public void OnDisable()
    {
        // Returns to the notification tab so the next open matches the left-tab visuals set below.
        currentTab = 0;
        isSetup = false;

        // Zero duration applies the alpha at once instead of animating it.
        LeftTab.DOFade(selectedTabAlpha, 0);
        LeftTabHeader.DOFade(selectedTabAlpha, 0);
        RightTab.DOFade(unselectedTabAlpha, 0);
        RightTabHeader.DOFade(unselectedTabAlpha, 0);

        MessagesCanvas.SetActive(false);
        NoMessagesCanvas.SetActive(false);

        clearNotifications();
        clearMessages();
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            CloseMenu();
    }

    /// <summary>
    /// Each switch rebuilds the chosen list from scratch, so data changed in the meantime shows up.
    /// The other tab's canvases are hidden, but its rows stay until they are cleared.
    /// </summary>
    public void ChangeTab(int tab)
    {
        //Don't do additional work if we're already on the selected tab
        if (currentTab == tab)
            return;

        if (tab == 0)
        {
            clearNotifications();
            setupNotifications();
            LeftTab.DOFade(selectedTabAlpha, 0);
            LeftTabHeader.DOFade(selectedTabAlpha, 0);
            RightTab.DOFade(unselectedTabAlpha, 0);
            RightTabHeader.DOFade(unselectedTabAlpha, 0);
            MessagesCanvas.SetActive(false);
            NoMessagesCanvas.SetActive(false);
        }
        else
        {
            clearMessages();
            setupMessages();
            LeftTab.DOFade(unselectedTabAlpha, 0);
            LeftTabHeader.DOFade(unselectedTabAlpha, 0);
            RightTab.DOFade(selectedTabAlpha, 0);
            RightTabHeader.DOFade(selectedTabAlpha, 0);
            NotificationCanvas.SetActive(false);
            NoNotificationsCanvas.SetActive(false);
        }

        currentTab = tab;
    }

    public void CloseMenu()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }

    private void setupNotifications()
    {
        bool hasNotification = false;

        //Check if notification for app update exists
        if (NetworkManager.Instance.LoginManger.IsAppUpdateAvailable())
        {
            GameObject obj = Instantiate(Resources.Load<GameObject>("Prefabs/NotificationContent"));
            obj.transform.SetParent(NotificationContainer.transform, false);
            obj.GetComponent<NotificationContentScript>().Init(KawaiiMessageType.MessageFromDeveloper,
                                                               LanguageManager.Instance.GetTextValue(MCLocalizeKeys.NotificationAppUpdateHeader) + NetworkManager.Instance.LoginManger.AppVersionServer,
                                                               LanguageManager.Instance.GetTextValue(MCLocalizeKeys.NotificationAppUpdateText),
                                                               string.Empty);
            hasNotification = true;
        }

        if (hasNotification)
        {
            NotificationCanvas.SetActive(true);
            NoNotificationsCanvas.SetActive(false);
        }
        else
        {
            NotificationCanvas.SetActive(false);
            NoNotificationsCanvas.SetActive(true);
        }
    }

    private void clearNotifications()
    {
        // Destroy is deferred to the end of the frame, so childCount does not change while the
        // loop runs and every child is reached.
        for (int i = 0; i < NotificationContainer.transform.childCount; i++)
        {
            Destroy(NotificationContainer.transform.GetChild(i).gameObject);
        }
    }

    private void setupMessages()
    {
        // A null or empty list leads to the empty-state canvas.
        List<AskForLifeMessages> messages = KawaiiDataManager.Instance.GetAskForLifeMessages();

        if (messages != null && messages.Count > 0)
        {
            foreach (AskForLifeMessages message in messages)
            {
                string header = string.Empty;
                string text = string.Empty;

                // Referred and referrer messages use different keys and name fields; every type
                // other than Referred is treated as a referrer message.
                if (message.Type == KawaiiMessageType.MessageAskForLifeReferred)
                {
                    header = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.MessageAskForLifeReferredHeader);
                    text = message.ReferrerName + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.MessageAskForLifeReferredText);
                }
                else
                {
                    header = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.MessageAskForLifeReferrerHeader);
                    text = message.ReferredName + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.MessageAskForLifeReferrerText);
                }

                GameObject obj = Instantiate(Resources.Load<GameObject>("Prefabs/NotificationContent"));
                obj.transform.SetParent(MessagesContainer.transform, false);
                // Each row reports its own removal here, which opens the reward view and refreshes
                // counts in onRemoveMessage.
                obj.GetComponent<NotificationContentScript>().OnRemoveMessage += onRemoveMessage;
                obj.GetComponent<NotificationContentScript>().Init(message.Type, header, text, message.RequestID);
            }

            MessagesCanvas.SetActive(true);
            NoMessagesCanvas.SetActive(false);
        }
        else
        {
            MessagesCanvas.SetActive(false);
            NoMessagesCanvas.SetActive(true);
        }
    }

    private void clearMessages()
    {
        for (int i = 0; i < MessagesContainer.transform.childCount; i++)
        {
            Destroy(MessagesContainer.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Runs once per removed row. The empty check reads KawaiiDataManager's list, so the
    /// empty-state canvas appears only once that list reports zero.
    /// </summary>
    private void onRemoveMessage()
    {
        //Setup reward view
        RewardView.SetIconSprite(1);
        RewardView.SetHeaderTextRestoreLife();

        //Show reward
        RewardView.gameObject.SetActive(true);

        if (KawaiiDataManager.Instance.GetAskForLifeMessages().Count == 0)
        {
            MessagesCanvas.SetActive(false);
            NoMessagesCanvas.SetActive(true);
        }

        OnUpdateNotificationCount?.Invoke();
    }
}

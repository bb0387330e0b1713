/*
 * Settings popup that stores the hint and push preferences in PlayerPrefs and shows localized
 * labels and the account id. It also opens the store page, the tutorial and Helpshift support.
 * Labels refresh on enable and whenever the language changes, through a subscription held only
 * while the popup is enabled. Helpshift is created lazily on Android or iOS; on other platforms it
 * stays null and the contact and FAQ buttons do nothing.
 */
using Helpshift;
using SmartLocalization;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AnimationManagerSettings : MonoBehaviour, IAnimationManager
{
    /// <summary>
    /// Null until initHelpshift runs on a mobile platform.
    /// </summary>
    private HelpshiftSdk help = null;

    public Slider HintsSlider;
    public Slider PushSlider;
    public GameObject TutorialObject;

    [Header("Headers")]
    public TextMeshProUGUI Header;
    public TextMeshProUGUI RateHeader;
    public TextMeshProUGUI HintsHeader;
    public TextMeshProUGUI PushHeader;
    public TextMeshProUGUI ContactUsHeader;
    public TextMeshProUGUI FAQHeader;
    public TextMeshProUGUI AccountIdHeader;
    public TextMeshProUGUI AccountIdText;

    public void OnEnable()
    {
        // Paired with the removal in OnDisable so repeated opens do not stack handlers.
        LanguagePickerScript.OnLanguageChanged += setUI;
        setUI();

        if (help == null)
        {
            initHelpshift();
        }

        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);
    }

    public void OnDisable()
    {
        LanguagePickerScript.OnLanguageChanged -= setUI;
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            CloseMenu();
    }

    public void OnFinished() //OnAnimation Finished
    {
    }

    public void PlaySoundButton()
    {

    }

    public void SwishSound()
    {

    }

    // RateUs Button
    public void RateUs()
    {
        // Every platform other than Android, including the editor, opens the App Store link.
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("market://details?id=com.example.puzzlegame");
        }
        else
        {
            Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_ID");
        }
    }

    public void ToggleHints()
    {
        // Slider value 1 means on; the value is stored as 1 or 0 under the same key that setUI
        // reads.
        if (HintsSlider.value == 1)
        {
            HintsSlider.value = 0;
            PlayerPrefs.SetInt("ShouldShowHints", 0);
        }
        else
        {
            HintsSlider.value = 1;
            PlayerPrefs.SetInt("ShouldShowHints", 1);
        }
    }

    public void TogglePushNotifications()
    {
        if (PushSlider.value == 1)
        {
            PushSlider.value = 0;
            PlayerPrefs.SetInt("ShouldShowPushNotifications", 0);
        }
        else
        {
            PushSlider.value = 1;
            PlayerPrefs.SetInt("ShouldShowPushNotifications", 1);
        }
    }

    // Ingame Tutorial Button
    public void Info()
    {
        TutorialObject.SetActive(true);
        CloseMenu();
    }

    public void OnContactUsTouched()
    {
        if (help == null)
        {
            return;
        }

        var userId = NetworkManager.Instance.UserID;

        // A missing or empty id is sent as NotSet so the metadata always has a value.
        if (string.IsNullOrEmpty(userId))
        {
            userId = "NotSet";
        }

        Dictionary<string, object> metaData = new Dictionary<string, object>();
        metaData.Add("AccountID", userId);

        help.showConversationWithMeta(metaData);
    }

    public void OnFAQTouched()
    {
        if (help == null)
            return;

        help.showFAQs();
    }

    public void CloseMenu()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }

    private void setUI()
    {
        // Missing keys default to 1, so hints and push start enabled.
        HintsSlider.value = PlayerPrefs.GetInt("ShouldShowHints", 1);
        PushSlider.value = PlayerPrefs.GetInt("ShouldShowPushNotifications", 1);

        Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.SettingsHeader);
        RateHeader.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.SettingsRateHeader);
        HintsHeader.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.SettingsShowHintsHeader);
        PushHeader.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.SettingsShowPushHeader);

        ContactUsHeader.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericContactUs);
        FAQHeader.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericFAQ);
        AccountIdHeader.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.SettingsAccountIdHeader);

        // Without an authenticated connection, a localized not-connected text replaces the id.
        if (ConnectionManager.Instance != null && ConnectionManager.Instance.IsAuthenticated)
        {
            AccountIdText.text = NetworkManager.Instance.UserID;
        }
        else
        {
            AccountIdText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.SettingsAccountIdNotConnected);
        }
    }

    private void initHelpshift()
    {
        // Only Android and iOS install the SDK and register for push.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            help = HelpshiftSdk.getInstance();
            help.install();
            help.registerForPush("YOUR_FIREBASE_SENDER_ID");
        }
    }
}

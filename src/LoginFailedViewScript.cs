/*
 * Shows a login-failure popup whose text and buttons depend on the reason passed to
 * SetFailedInformation. That call stores the reason, fills the header and message through
 * LanguageManager, and lays out one centred button or two side by side. CloseMenu reads the stored
 * reason. On an account-login failure it raises OnTryLoginWithNewData; otherwise it plays click
 * and swish sounds. In both cases it hides the view and raises OnClose. SkipAccountLogin raises
 * only OnSkipAccountLogin and hides the view.
 */
using TMPro;
using UnityEngine;
using SmartLocalization;

public class LoginFailedViewScript : MonoBehaviour, IAnimationManager
{
    public delegate void OnCloseEvent();
    public delegate void OnTryLoginWithNewDataEvent();
    public delegate void OnSkipAccountLoginEvent();

    /// <summary>
    /// Stored so that CloseMenu can choose its branch; call SetFailedInformation before the view
    /// can be closed.
    /// </summary>
    private LoginFailedReason failedReason;
    public TextMeshProUGUI MainHeader;
    public TextMeshProUGUI Header;
    public TextMeshProUGUI Message;
    public GameObject ContinueButton;
    public GameObject SkipButton;
    public TextMeshProUGUI ContinueButtonText;
    public TextMeshProUGUI SkipButtonText;

    public event OnCloseEvent OnClose;
    public event OnTryLoginWithNewDataEvent OnTryLoginWithNewData;
    public event OnSkipAccountLoginEvent OnSkipAccountLogin;

    public void Start()
    {
        // Only the main header is fixed; the other texts are set per reason in
        // SetFailedInformation.
        MainHeader.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.LoginFailedMainHeader);
    }

    public void OnEnable()
    {
        // swish[0] plays when the view opens, and swish[1] is the closing sound used by SwishSound
        // and CloseMenu.
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);
    }

    public void SetFailedInformation(LoginFailedReason failedReason)
    {
        this.failedReason = failedReason;

        switch (failedReason)
        {
            case LoginFailedReason.FacebookLoginFailed:
                Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.LoginFailedFacebookHeader);
                Message.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.LoginFailedFacebookMessage);
                setButtonPositions(false);
                break;
            case LoginFailedReason.AccountLoginFailed:
                Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.LoginFailedAccountHeader);
                Message.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.LoginFailedAccountMessage);
                // setButtonPositions(true) below replaces this text with the skip-login label.
                SkipButtonText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericContinue);
                setButtonPositions(true);
                break;
            // Every reason other than the two above gets the generic unexpected-error text and a
            // single button.
            default:
                Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.LoginFailedUnexpectedHeader);
                Message.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.LoginFailedUnexpectedMessage);
                setButtonPositions(false);
                break;

        }
    }

    /// <summary>
    /// Required by IAnimationManager; it does nothing here.
    /// </summary>
    public void OnFinished()
    {
    }

    public void PlaySoundButton()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.click);
    }

    public void SwishSound()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
    }

    public void CloseMenu()
    {
        // The account branch plays no sounds itself, unlike the other branch.
        if (failedReason == LoginFailedReason.AccountLoginFailed)
        {
            if (OnTryLoginWithNewData != null)
            {
                OnTryLoginWithNewData();
            }

            gameObject.SetActive(false);
        }
        else
        {
            SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.click);
            SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);

            gameObject.SetActive(false);
        }

        // Raised after the view is hidden in both branches, and after OnTryLoginWithNewData in the
        // account case.
        if (OnClose != null)
        {
            OnClose();
        }
    }

    /// <summary>
    /// Does not raise OnClose, so OnClose listeners are not told when the user skips.
    /// </summary>
    public void SkipAccountLogin()
    {
        if(OnSkipAccountLogin != null)
        {
            OnSkipAccountLogin();
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// With two buttons, continue moves to x = -115 and the skip button is shown. With one,
    /// continue is centred at x = 0 and skip is hidden. The y and z positions are kept in both
    /// cases.
    /// </summary>
    private void setButtonPositions(bool hasMultipleButtons)
    {
        if(hasMultipleButtons)
        {
            ContinueButton.transform.localPosition = new Vector3(-115f, ContinueButton.transform.localPosition.y, ContinueButton.transform.localPosition.z);
            SkipButton.SetActive(true);
            ContinueButtonText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.LoginFailedAccountTryLoginButton);
            SkipButtonText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.LoginFailedAccountSkipLoginButton);
        }
        else
        {
            ContinueButton.transform.localPosition = new Vector3(0, ContinueButton.transform.localPosition.y, ContinueButton.transform.localPosition.z);
            ContinueButtonText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericContinue);
            SkipButton.SetActive(false);
        }
    }
}

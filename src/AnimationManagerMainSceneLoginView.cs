/*
 * Drives a login panel: when the panel becomes active it fills in localized texts, clears both
 * input fields and dims the login button. Edits re-check both fields to enable or dim the button.
 * Pressing it sends the credentials to the network login, and the callback stores them, reports
 * the outcome to NetworkManager and hides the panel.
 */
using DG.Tweening;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AnimationManagerMainSceneLoginView : MonoBehaviour, IAnimationManager
{
    public TextMeshProUGUI Header;
    public TextMeshProUGUI MessageText;
    public Button LoginButton;
    public Image LoginButtonImage;
    public TextMeshProUGUI LoginButtonText;
    public InputField InputFieldEmail;
    public InputField InputFieldPassword;
    public Text PlaceholderEmailText;
    public Text PlaceholderEmailPassword;

    public void OnEnable()
    {
        // The form is reset every time the panel is enabled, so a reopened panel starts empty with
        // the button disabled.
        setUI();
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);
    }

    public void OnFinished()
    {
    }

    public void PlaySoundButton()
    {
    }

    public void SwishSound()
    {
    }

    public void OnValueChanged(string value)
    {
        // Both fields are checked whatever value was passed in, and each needs at least two
        // characters: "a" with "pw" keeps the button disabled, while "ab" with "pw" enables it.
        if (InputFieldEmail.text.Length > 1 && InputFieldPassword.text.Length > 1)
        {
            LoginButton.interactable = true;
            // A zero-duration DOFade sets the alpha at once, so full opacity marks the enabled
            // state and 0.5 the disabled one.
            LoginButtonImage.DOFade(1, 0);
            LoginButtonText.DOFade(1, 0);
        }
        else
        {
            LoginButton.interactable = false;
            LoginButtonImage.DOFade(0.5f, 0);
            LoginButtonText.DOFade(0.5f, 0);
        }
    }

    public void LoginButtonTouched()
    {
        // The outcome arrives later through the callback, so the swish below plays as soon as the
        // request is sent.
        NetworkManager.Instance.LoginManger.LoginWithEmail(InputFieldEmail.text, InputFieldPassword.text, delegate (bool result)
        {
            onAccountLoggedIn(result);
        });

        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void setUI()
    {
        Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.AccountViewHeader);
        MessageText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.AccountViewMessage);
        LoginButtonText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericContinue);
        PlaceholderEmailText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.AccountViewMailPlaceholder);
        PlaceholderEmailPassword.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.AccountViewPasswordPlaceholder);
        InputFieldEmail.text = string.Empty;
        InputFieldEmail.contentType = InputField.ContentType.EmailAddress;
        InputFieldPassword.text = string.Empty;
        InputFieldPassword.contentType = InputField.ContentType.Password;
        LoginButton.interactable = false;
        LoginButtonImage.DOFade(0.5f, 0);
        LoginButtonText.DOFade(0.5f, 0);
    }

    private void onAccountLoggedIn(bool result)
    {
        if (result)
        {
            // The field texts are read when the callback runs, then encrypted and stored before
            // NetworkManager hears of the success.
            PlayerPrefs.SetString("AccountEmail", KawaiiEncryption.Instance.Encrypt(InputFieldEmail.text));
            PlayerPrefs.SetString("AccountPassword", KawaiiEncryption.Instance.Encrypt(InputFieldPassword.text));
            NetworkManager.Instance.LoginSuccessful();
            gameObject.SetActive(false);
        }
        else
        {
            // A failed login also hides the panel, after NetworkManager is told of the failure.
            NetworkManager.Instance.LoginFailed();
            gameObject.SetActive(false);
        }
    }
}

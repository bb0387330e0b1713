/*
 * Drives a three-step email account dialog: entering an email, then either creating an account or
 * logging in with a password, depending on a server check. The state is kept in pageStatus.
 * OnValueChanged gates the action button, and ActionButtonTouched sends the request for the
 * current step. The network callbacks then pick the next step and call setUI to relabel the reused
 * input field. A successful login stores the encrypted email and password in PlayerPrefs and hides
 * the view.
 */
using DG.Tweening;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class AnimationManagerAccountCreateLoginView : MonoBehaviour, IAnimationManager
{
    /// <summary>
    /// Current step: 0 is email entry, 1 is new-account password and 2 is login password. Only the
    /// email-check callback and onAccountCreated move it forward.
    /// </summary>
    private int pageStatus;

    /// <summary>
    /// Holds the accepted address from step 0, because the same InputField is cleared and reused
    /// for the password in steps 1 and 2.
    /// </summary>
    private string validEmail;

    public TMPro.TextMeshProUGUI Header;
    public TMPro.TextMeshProUGUI MessageHeaderText;
    public TMPro.TextMeshProUGUI MessageText;

    public Button ActionButton;
    public Image ActionButtonImage;
    public TMPro.TextMeshProUGUI ActionButtonText;

    public InputField InputField;
    public Text PlaceholderText;

    public GameObject LoadingPanel;

    /// <summary>
    /// Every time the view is shown it restarts at the email step, so a reopened dialog never
    /// resumes at a password prompt.
    /// </summary>
    public void OnEnable () {

        this.pageStatus = 0;

        this.validEmail = string.Empty;

        this.setUI();

        SoundBase.Instance.AudioSource.PlayOneShot (SoundBase.Instance.swish[0]);

    }

    public void OnFinished () { }

    public void PlaySoundButton () { }

    public void SwishSound () { }

    public void OnValueChanged (string value) {

        if (this.pageStatus == 0 && value.Contains ("@") && value.Contains (".") || (this.pageStatus == 1 || this.pageStatus == 2) && this.InputField.text.Length >= 6) {

            this.ActionButton.interactable = true;
            this.ActionButtonImage.DOFade (1.0f, 0.0f);
            this.ActionButtonText.DOFade (1.0f, 0.0f);

        } else {

            this.ActionButton.interactable = false;
            this.ActionButtonImage.DOFade (0.5f, 0.0f);
            this.ActionButtonText.DOFade (0.5f, 0.0f);

        }

    }

    /// <summary>
    /// The LoadingPanel shown here stays up until the matching callback hides it.
    /// </summary>
    public void ActionButtonTouched () {

        if (this.pageStatus == 0) {

            this.LoadingPanel.SetActive (true);
            NetworkManager.Instance.DataManager.AccountCheckForRegisteredMail (this.InputField.text, (int result) => { this.onCheckForRegisteredEmail (result); });

        } else if (this.pageStatus == 1) {

            this.LoadingPanel.SetActive (true);
            NetworkManager.Instance.LoginManger.RegisterWithEmail (this.validEmail, this.InputField.text, (bool result) => { this.onAccountCreated (result); });

        } else if (this.pageStatus == 2) {

            this.LoadingPanel.SetActive (true);
            NetworkManager.Instance.LoginManger.LoginWithEmail (this.validEmail, this.InputField.text, (bool result) => { this.onAccountLoggedIn (result); });

        }

        SoundBase.Instance.AudioSource.PlayOneShot (SoundBase.Instance.swish[1]);

    }

    public void Close () {

        this.gameObject.SetActive (false);

    }

    /// <summary>
    /// Each step empties the input and switches its content type. Only step 0 rewrites the header
    /// and message texts and hides the loading panel; steps 1 and 2 rely on the callback having
    /// done that. The button always ends disabled at half alpha until OnValueChanged accepts new
    /// input.
    /// </summary>
    private void setUI () {

        if (this.pageStatus == 0) {

            this.Header.text = LanguageManager.Instance.GetTextValue (MCLocalizeKeys.AccountViewHeader);
            this.MessageHeaderText.text = LanguageManager.Instance.GetTextValue (MCLocalizeKeys.AccountViewMessageHeader);
            this.MessageText.text = LanguageManager.Instance.GetTextValue (MCLocalizeKeys.AccountViewMessage);

            this.ActionButtonText.text = LanguageManager.Instance.GetTextValue (MCLocalizeKeys.GenericContinue);

            this.PlaceholderText.text = LanguageManager.Instance.GetTextValue (MCLocalizeKeys.AccountViewMailPlaceholder);
            this.InputField.text = string.Empty;
            this.InputField.contentType = InputField.ContentType.EmailAddress;
            this.LoadingPanel.SetActive (false);

        } else if (this.pageStatus == 1) {

            this.ActionButtonText.text = LanguageManager.Instance.GetTextValue (MCLocalizeKeys.AccountViewCreateButton);

            this.PlaceholderText.text = LanguageManager.Instance.GetTextValue (MCLocalizeKeys.AccountViewPasswordPlaceholder);
            this.InputField.text = string.Empty;
            this.InputField.contentType = InputField.ContentType.Password;

        } else if (this.pageStatus == 2) {

            this.ActionButtonText.text = LanguageManager.Instance.GetTextValue (MCLocalizeKeys.AccountViewLoginButton);

            this.PlaceholderText.text = LanguageManager.Instance.GetTextValue (MCLocalizeKeys.AccountViewPasswordPlaceholder);
            this.InputField.text = string.Empty;
            this.InputField.contentType = InputField.ContentType.Password;

        }

        this.ActionButton.interactable = false;
        this.ActionButtonImage.DOFade (0.5f, 0.0f);
        this.ActionButtonText.DOFade (0.5f, 0.0f);

    }

    /// <summary>
    /// A result of 1 goes to login (step 2), 0 goes to account creation (step 1), and any other
    /// value shows a popup and returns to email entry. In every case the field is then cleared by
    /// setUI.
    /// </summary>
    private void onCheckForRegisteredEmail (int result) {

        Debug.LogError ("Check result: " + result);
        if (result == 1) {

            this.validEmail = this.InputField.text;
            this.pageStatus = 2;

        } else if (result == 0) {

            this.validEmail = this.InputField.text;
            this.pageStatus = 1;

        } else {

            GameObject popup = Instantiate (Resources.Load<GameObject> ("Prefabs/KawaiiPopupCanvas"));
            popup.GetComponent<KawaiiPopupScript> ().Show (LanguageManager.Instance.GetTextValue (MCLocalizeKeys.AccountViewCheckMailFailed), 3.0f, KawaiiPopupPosition.Bottom);

            this.pageStatus = 0;

        }

        this.LoadingPanel.SetActive (false);
        this.setUI ();

    }

    /// <summary>
    /// setUI is not called on success, so the password typed at step 1 is still in InputField.
    /// Switching to step 2 and calling ActionButtonTouched therefore logs in at once with the same
    /// email and password. On failure the step stays at 1 and the field keeps its text.
    /// </summary>
    private void onAccountCreated (bool result) {

        this.LoadingPanel.SetActive (false);
        if (result) {

            this.pageStatus = 2;
            this.ActionButtonTouched ();

        } else {

            GameObject popup = Instantiate (Resources.Load<GameObject> ("Prefabs/KawaiiPopupCanvas"));
            popup.GetComponent<KawaiiPopupScript> ().Show (LanguageManager.Instance.GetTextValue (MCLocalizeKeys.AccountViewCreateFailed), 3.0f, KawaiiPopupPosition.Bottom);

        }

    }

    /// <summary>
    /// The password is read from InputField, which still holds what was sent. The stored keys are
    /// the ones AnimationManagerAccountSummaryView reads and decrypts.
    /// </summary>
    private void onAccountLoggedIn (bool result) {

        this.LoadingPanel.SetActive (false);
        if (result) {

            PlayerPrefs.SetString ("AccountEmail", KawaiiEncryption.Instance.Encrypt (this.validEmail));
            PlayerPrefs.SetString ("AccountPassword", KawaiiEncryption.Instance.Encrypt (this.InputField.text));

            NetworkManager.Instance.LoginSuccessful ();

            this.gameObject.SetActive (false);

        } else {

            GameObject popup = Instantiate (Resources.Load<GameObject> ("Prefabs/KawaiiPopupCanvas"));
            popup.GetComponent<KawaiiPopupScript> ().Show (LanguageManager.Instance.GetTextValue (MCLocalizeKeys.AccountViewLoginFailed), 3.0f, KawaiiPopupPosition.Bottom);

        }

    }

}

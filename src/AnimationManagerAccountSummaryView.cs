/*
 * Shows the stored account email and runs password recovery and reset against the LoginManger
 * network calls. setUI loads and decrypts the email and password from PlayerPrefs on each enable
 * and resets every control. A reset is a two-press sequence through OnContinue, tracked by
 * resetStatus: first the token, then the new password. Each network callback writes its outcome
 * into ResetInstructionsText and hides the loading panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AnimationManagerAccountSummaryView : MonoBehaviour, IAnimationManager
{

    /// <summary>
    /// Decrypted stored password, or a fixed literal when none is stored. It is sent with both the
    /// recovery and the reset requests.
    /// </summary>
    private string password;
    /// <summary>
    /// 0 means the next Continue press takes the reset token; 1 means it takes the new password and
    /// sends the request.
    /// </summary>
    private int resetStatus;
    private string resetToken;

    public TMPro.TextMeshProUGUI EmailText;

    public Button ResetPasswordButton;
    public Button EnterResetTokenButton;
    public Button ContinueButton;
    public Image ResetPasswordImage;
    public Image EnterResetTokenImage;
    public Image ContinueImage;
    public TMPro.TextMeshProUGUI ResetPasswordText;
    public TMPro.TextMeshProUGUI EnterResetTokenText;
    public TMPro.TextMeshProUGUI ContinueText;

    public InputField InputField;
    public Text PlaceholderText;
    public TMPro.TextMeshProUGUI ResetInstructionsText;

    public GameObject LoadingPanel;

    public void OnEnable () {

        this.setUI ();

        SoundBase.Instance.AudioSource.PlayOneShot (SoundBase.Instance.swish[0]);

    }

    public void OnFinished () { }

    public void PlaySoundButton () { }

    public void SwishSound () { }

    /// <summary>
    /// Sends the displayed email text, which is "Not set!" when no email is stored, together with
    /// the stored password.
    /// </summary>
    public void OnResetPassword () {

        this.LoadingPanel.SetActive (true);
        NetworkManager.Instance.LoginManger.RequestPasswordRecovery (this.EmailText.text, this.password, (bool result) => { this.onRequestPasswordRecovery (result); });

    }

    /// <summary>
    /// Both top buttons are disabled so the reset runs only through Continue. Continue is shown but
    /// stays dimmed until OnValueChanged sees text.
    /// </summary>
    public void OnEnterResetToken () {

        this.ResetInstructionsText.gameObject.SetActive (false);

        this.InputField.text = string.Empty;
        this.InputField.gameObject.SetActive (true);
        this.PlaceholderText.text = "Enter reset token";

        this.ContinueButton.gameObject.SetActive (true);

        this.ResetPasswordButton.interactable = false;
        this.ResetPasswordImage.DOFade (0.5f, 0.0f);
        this.ResetPasswordText.DOFade (0.5f, 0.0f);

        this.EnterResetTokenButton.interactable = false;
        this.EnterResetTokenImage.DOFade (0.5f, 0.0f);
        this.EnterResetTokenText.DOFade (0.5f, 0.0f);

        this.ContinueButton.interactable = false;
        this.ContinueImage.DOFade (0.5f, 0.0f);
        this.ContinueText.DOFade (0.5f, 0.0f);

        this.resetStatus = 0;

    }

    /// <summary>
    /// The first press keeps the typed token and reuses the field for the new password. The second
    /// press sends the request and sets the status back to 0 immediately, before the callback
    /// arrives.
    /// </summary>
    public void OnContinue () {

        if (this.resetStatus == 0) {

            this.resetToken = this.InputField.text;

            this.InputField.text = string.Empty;
            this.PlaceholderText.text = "Enter new password";

            this.resetStatus = 1;

        } else if (this.resetStatus == 1) {

            this.LoadingPanel.SetActive (true);
            NetworkManager.Instance.LoginManger.RequestPasswordReset (this.EmailText.text, this.password, this.resetToken, this.InputField.text, (bool result) => { this.onRequestPasswordReset (result); });

            this.resetStatus = 0;

        }

    }

    /// <summary>
    /// Any non-empty text, even a single character, enables Continue.
    /// </summary>
    public void OnValueChanged (string value) {

        if (value.Length == 0) {

            this.ContinueButton.interactable = false;
            this.ContinueImage.DOFade (0.5f, 0.0f);
            this.ContinueText.DOFade (0.5f, 0.0f);

        } else {

            this.ContinueButton.interactable = true;
            this.ContinueImage.DOFade (1.0f, 0.0f);
            this.ContinueText.DOFade (1.0f, 0.0f);

        }

    }

    public void Close () {

        this.gameObject.SetActive (false);

    }

    private void onRequestPasswordRecovery (bool result) {

        if (result) {

            this.ResetInstructionsText.text = "Please check your above email account for the reset instructions!";

        } else {

            this.ResetInstructionsText.text = "Something went wrong! Please try again or message us via the contact form in the settings!";

        }

        this.ResetInstructionsText.gameObject.SetActive (true);
        this.LoadingPanel.SetActive (false);

    }

    /// <summary>
    /// Both outcomes hide the input and Continue, so another reset has to start again from
    /// OnEnterResetToken.
    /// </summary>
    private void onRequestPasswordReset (bool result) {

        if (result) {

            this.ResetInstructionsText.text = "Password was successfully changed!";

        } else {

            this.ResetInstructionsText.text = "Something went wrong! Please try again or message us via the contact form in the settings!";

        }

        this.ContinueButton.gameObject.SetActive (false);
        this.ContinueButton.interactable = false;
        this.ContinueImage.DOFade (0.5f, 0.0f);
        this.ContinueText.DOFade (0.5f, 0.0f);

        this.InputField.gameObject.SetActive (false);

        this.ResetInstructionsText.gameObject.SetActive (true);
        this.LoadingPanel.SetActive (false);

    }

    /// <summary>
    /// GetString returns the null default when a key is absent, which selects the "Not set!" text
    /// and the literal password. This then restores the initial layout: both top buttons enabled,
    /// input, instructions and Continue hidden.
    /// </summary>
    private void setUI () {

        string email = PlayerPrefs.GetString ("AccountEmail", null);
        this.password = PlayerPrefs.GetString ("AccountPassword", null);

        if (email != null) {

            this.EmailText.text = KawaiiEncryption.Instance.Decrypt (email);

        } else {

            this.EmailText.text = "Not set!";

        }

        if (this.password != null) {

            this.password = KawaiiEncryption.Instance.Decrypt (this.password);

        } else {

            this.password = "1";

        }

        this.resetStatus = 0;

        this.InputField.gameObject.SetActive (false);
        this.ResetInstructionsText.gameObject.SetActive (false);

        this.LoadingPanel.SetActive (false);

        this.ResetPasswordButton.interactable = true;
        this.ResetPasswordImage.DOFade (1.0f, 0.0f);
        this.ResetPasswordText.DOFade (1.0f, 0.0f);

        this.EnterResetTokenButton.interactable = true;
        this.EnterResetTokenImage.DOFade (1.0f, 0.0f);
        this.EnterResetTokenText.DOFade (1.0f, 0.0f);

        this.ContinueButton.gameObject.SetActive (false);
        this.ContinueButton.interactable = false;
        this.ContinueImage.DOFade (0.5f, 0.0f);
        this.ContinueText.DOFade (0.5f, 0.0f);

    }

}

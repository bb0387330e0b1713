/*
 * Yes/no dialog for a promo code: on enable it writes the localized header, message and button
 * texts, Yes opens a promo web page and No just hides the dialog.
 */
using SmartLocalization;
using UnityEngine;

public class AnimationManagerVelroZaPromoDialog : MonoBehaviour, IAnimationManager
{
    /// <summary>
    /// Set by callers before Yes is tapped; it is appended as the promocode query value as written,
    /// and a null adds nothing.
    /// </summary>
    public string PromoCode { get; set; }
    public TMPro.TextMeshProUGUI Header;
    public TMPro.TextMeshProUGUI MessageText;
    public TMPro.TextMeshProUGUI YesText;
    public TMPro.TextMeshProUGUI NoeText;

    public void OnEnable()
    {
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

    public void YesTouched()
    {
        Application.OpenURL("https://promo-link.example/promo?promocode=" + PromoCode);
        // Unlike the other pop-ups, neither button here plays a closing swish.
        gameObject.SetActive(false);
    }

    public void NoTouched()
    {
        gameObject.SetActive(false);
    }

    private void setUI()
    {
        Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.VelroZaPromoCodeDialogHeader);
        MessageText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.VelroZaPromoCodeDialogText);
        YesText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericYes);
        NoeText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericNo);
    }
}

/*
 * Fills a booster help panel with a localized header and three description texts each time it is
 * enabled, and plays an opening swish. It hides itself again on the Escape key or through
 * CloseMenu, which plays the closing swish first.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class AnimationManagerBoostInfo : MonoBehaviour, IAnimationManager
{
    //**********************
    //public variables

    public TextMeshProUGUI Header, DescStripes, DescPackage, DescRainbow;

   
    //**********************
    //functions

    public void OnEnable()
    {
        Header.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.BoosterInfoHeader);
        DescStripes.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.BoosterDescStripes);
        DescPackage.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.BoosterDescPackage);
        DescRainbow.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.BoosterDescRainbow);
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);
    }

    /// <summary>
    /// Escape is polled every frame while the panel is active, so the key closes whichever of these
    /// panels are currently enabled.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            CloseMenu();
    }

    public void OnFinished() { }

    public void PlaySoundButton() { }

    public void SwishSound() { }

    public void CloseMenu()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }
}

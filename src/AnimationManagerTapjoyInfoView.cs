/*
 * Info popup that fills its header and three text lines from localization each time it is enabled,
 * then plays the open sound. Escape or CloseMenu plays the close sound and deactivates it.
 */
using SmartLocalization;
using TMPro;
using UnityEngine;

public class AnimationManagerTapjoyInfoView : MonoBehaviour, IAnimationManager
{
    [Header("Headers")]
    public TextMeshProUGUI Header;
    public TextMeshProUGUI InfoText1;
    public TextMeshProUGUI InfoText2;
    public TextMeshProUGUI InfoText3;

    public void OnEnable()
    {
        setUI();
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            CloseMenu();
    }

    public void OnFinished()
    { //OnAnimation Finished
    }

    public void PlaySoundButton()
    {
    }

    public void SwishSound()
    {
    }

    public void CloseMenu()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }

    private void setUI()
    {
        // The header reuses the no-connection header key.
        Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.NoConnectionHeader);
        InfoText1.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.TapjoyInfoText1);
        InfoText2.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.TapjoyInfoText2);
        InfoText3.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.TapjoyInfoText3);
    }
}

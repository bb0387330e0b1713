/*
 * Pop-up that shows a localized message beside one of three character sprites. Callers set the
 * message with SetInfoText before activating the object; OnEnable then only writes the header, so
 * it does not overwrite that message. Escape or CloseMenu hides it with the closing swish.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class AnimationManagerInfoView : MonoBehaviour, IAnimationManager
{
    public Sprite[] RikoSprites;
    public Image RikoImage;
    public TMPro.TextMeshProUGUI Header;
    public TMPro.TextMeshProUGUI MessageText;
    public TMPro.TextMeshProUGUI WorkInProgressText;

    public void OnEnable()
    {
        setUI();
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) CloseMenu();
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

    public void SetInfoText(string infoKey, InfoSpriteType sprite = InfoSpriteType.Confused)
    {
        MessageText.text = LanguageManager.Instance.GetTextValue(infoKey);

        // AyeSir uses sprite 1, WorkInProgress uses sprite 2 and also shows the work-in-progress
        // label, and every other value, including the default Confused, uses sprite 0, so
        // RikoSprites needs at least three entries.
        switch (sprite)
        {
            case InfoSpriteType.AyeSir:
                RikoImage.sprite = RikoSprites[1];
                WorkInProgressText.gameObject.SetActive(false);
                break;

            case InfoSpriteType.WorkInProgress:
                RikoImage.sprite = RikoSprites[2];
                WorkInProgressText.gameObject.SetActive(true);
                break;

            default:
                RikoImage.sprite = RikoSprites[0];
                WorkInProgressText.gameObject.SetActive(false);
                break;
        }
    }

    public void CloseMenu()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }

    private void setUI()
    {
        Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.NoConnectionHeader);
    }
}

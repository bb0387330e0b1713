/*
 * Exit confirmation panel: enabling it localizes the header and both button labels and plays the
 * opening swish. OnGameExit quits the application, while CloseMenu, also reached with Escape, just
 * hides the panel so play continues.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class AnimationManagerCloseGame : MonoBehaviour, IAnimationManager
{
    //**********************
    //public variables

    public TextMeshProUGUI Header, ExitButtonText, StayButtonText;
 
    //**********************
    //functions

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

    public void OnFinished() { }

    public void PlaySoundButton() { }
    
    public void SwishSound() { }

    public void OnGameExit()
    {
        // Application.Quit has no effect in the editor and on some platforms, so the panel can
        // stay on screen after exit is chosen.
        Application.Quit();
    }

    public void CloseMenu()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }

    //HELPER FUNCITONS

    private void setUI()
    {
        Header.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.ExitHeader);
        ExitButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.ExitButtonText);
        StayButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.ExitStayText);
    }
}

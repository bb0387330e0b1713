/*
 * Content panel that plays the opening swish when enabled and closes on Escape or CloseMenu with
 * the closing swish. It can also open a separate info view through OpenInfo.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class AnimationManagerBranchIOContent : MonoBehaviour, IAnimationManager
{
    //**********************
    //public variables

    public GameObject BranchInfoView;
 
    //**********************
    //functions

    public void OnEnable()
    {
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

    public void OpenInfo()
    {
        // This only activates the info view; this panel itself is left active.
        BranchInfoView.SetActive(true);
    }

    public void CloseMenu()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }
}

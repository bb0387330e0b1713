/*
 * Simple popup that plays swish sounds on open and close, and Escape closes it. OpenInfo opens a
 * separate info view on top without closing this one.
 */
using UnityEngine;

public class AnimationManagerTapjoyContent : MonoBehaviour, IAnimationManager
{
    public GameObject TapjoyInfoView;

    public void OnEnable()
    {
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

    public void OpenInfo()
    {
        TapjoyInfoView.SetActive(true);
    }

    public void CloseMenu()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }
}

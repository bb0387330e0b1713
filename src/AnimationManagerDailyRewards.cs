/*
 * Shell for the daily rewards panel that only plays the opening swish when enabled and closes with
 * the closing swish on Escape or CloseMenu; it sets no content itself.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class AnimationManagerDailyRewards : MonoBehaviour, IAnimationManager
{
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

    public void CloseMenu()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }
}

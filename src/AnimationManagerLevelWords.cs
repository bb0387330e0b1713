/*
 * Plays the opening swish when shown and hides itself as soon as OnFinished is called.
 */
using UnityEngine;

public class AnimationManagerLevelWords : MonoBehaviour, IAnimationManager
{
    public void OnEnable()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);
    }

    public void OnFinished()
    {
        gameObject.SetActive(false);
    }

    public void PlaySoundButton()
    {
    }

    public void SwishSound()
    {
    }
}

/*
 * Tutorial popup with no logic of its own: it plays a swish on open and close, and Escape closes
 * it.
 */
using UnityEngine;

public class AnimationManagerTutorial : MonoBehaviour, IAnimationManager
{
    public void OnEnable()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            CloseMenu();
    }

    public void OnFinished() //OnAnimation Finished
    {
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
}

/*
 * Plain promo pop-up: shown with the opening swish, closed by Escape or CloseMenu with the closing
 * swish and deactivation. Its other interface methods are empty.
 */
using UnityEngine;

public class AnimationManagerVelroZaPromo : MonoBehaviour, IAnimationManager
{
    public void OnEnable()
    {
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

    public void CloseMenu()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }
}

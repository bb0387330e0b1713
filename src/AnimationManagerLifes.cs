/*
 * Panel whose buy button plays the click sound and activates the linked LiveShop object; its
 * interface methods do nothing.
 */
using UnityEngine;

public class AnimationManagerLifes : MonoBehaviour, IAnimationManager
{
    public GameObject LiveShop;

    public void OnFinished()
    {
    }

    public void PlaySoundButton()
    {
    }

    public void SwishSound()
    {
    }

    public void BuyLifes()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.click);
        LiveShop.SetActive(true);
    }
}

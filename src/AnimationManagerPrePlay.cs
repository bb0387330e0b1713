/*
 * Shows the pre-level banner with a swish sound. When its animation ends, it closes the banner and
 * sets the game state to WaitForPopup. Sounds are skipped when SoundBase has no instance.
 */
using UnityEngine;

public class AnimationManagerPrePlay : MonoBehaviour, IAnimationManager
{
    public void OnEnable()
    {
        if (SoundBase.Instance != null)
        {
            SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);
        }
    }

    public void OnFinished() //OnAnimation Finished
    {
        CloseMenu();
        LevelManager.Instance.gameStatus = GameState.WaitForPopup;
    }

    public void PlaySoundButton()
    {

    }

    public void SwishSound()
    {

    }

    public void CloseMenu()
    {
        if (SoundBase.Instance != null)
        {
            SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        }

        gameObject.SetActive(false);
    }
}

/*
 * Shows a reward popup whose close action depends on context. After a completed level it replays
 * or advances; otherwise it advances an open textbox or continues a waiting fortune-wheel
 * animation. A double-reward ad button is offered only for coin rewards when an ad is ready.
 */
using UnityEngine;

public class AnimationManagerReward : MonoBehaviour, IAnimationManager
{

    public GameObject OkButton;
    public GameObject DoubleRewardButton;

    public void OnEnable()
    {
        if (LevelManager.Instance.RewardType == BoostType.Coins &&
            InitScript.Instance.IsAdReady(AdType.TapjoyNoReward))                
        {
            DoubleRewardButton.SetActive(true);
            // Moves OK to the left to make room beside the double-reward button; otherwise OK is
            // centred at x 0.
            OkButton.transform.localPosition = new Vector3(-152, OkButton.transform.localPosition.y, OkButton.transform.localPosition.z);
        }
        else
        {
            DoubleRewardButton.SetActive(false);
            OkButton.transform.localPosition = new Vector3(0, OkButton.transform.localPosition.y, OkButton.transform.localPosition.z);
        }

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

    public void DoubleReward()
    {
        InitScript.Instance.ShowRewardedAds(RewardedAdsType.DoubleReward);

        CloseMenu();
    }

    public void CloseMenu()
    {
        // Only the first matching case runs, checked in this order.
        if (AnimationManagerMenuComplete.IsAfterLevelReward)
        {
            handleAfterRewardClose();
        }
        else if (LevelManager.Instance.Textbox != null)
        {
            LevelManager.Instance.Textbox.ForceNextText();
        }
        else if (FortuneWheelController.Instance.FortuneWheelManager.WaitingForChainAnimation)
        {
            FortuneWheelController.Instance.FortuneWheelManager.AnimateChainProgression();
        }

        // Cleared on every close so the next OnEnable sees the type set for that reward.
        LevelManager.Instance.RewardType = BoostType.None;

        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }

    private void handleAfterRewardClose()
    {
        // Cleared before acting so the after-level path runs only once.
        AnimationManagerMenuComplete.IsAfterLevelReward = false;

        if (AnimationManagerMenuComplete.IsAgain)
        {
            LevelManager.Instance.ReplayLevel();
        }
        else
        {
            LevelManager.Instance.AdvanceLevel();
        }
    }
}

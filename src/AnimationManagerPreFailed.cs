/*
 * Drives the out-of-limit banner. Enabling it sets the texts, plays sounds and starts the
 * bannerFailed animation, and WaitForGiveUp pauses that animation by setting its speed to 0.
 * Buying with gems adds moves or seconds to LevelManager.Limit through GoOnFailed and resumes the
 * animation, while GiveUp resumes it without adding anything. When the animation ends, OnFinished
 * picks GameOver or Playing from the remaining limit and closes the banner.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AnimationManagerPreFailed : MonoBehaviour, IAnimationManager
{
    public Button BuyButton;
    public AnimationManagerInfoView InfoView;
    public TextMeshProUGUI Price;
    public GameObject GemsShop;
    public Animation Animation;

    [Header("Headers")]
    public TextMeshProUGUI LevelFailedHeader;
    public TextMeshProUGUI GetMovesHeader;
    public TextMeshProUGUI ForFreeHeader;
    public TextMeshProUGUI GiveUpButtonText;

    public void OnEnable()
    {
        setUI();

        // Re-enabled on each open because a successful purchase disables it.
        BuyButton.interactable = true;
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.gameOver);
        Animation.Play();
    }

    public void Update()
    {
        // Escape ends the banner: with the limit still spent the level is over.
        if (Input.GetKeyDown(KeyCode.Escape))
            OnFinished();
    }

    public void OnFinished() //OnAnimation Finished
    {
        // Decides from the limit alone. After GoOnFailed the limit is raised and play resumes;
        // after GiveUp or Escape it is unchanged, for example 0, so the game ends.
        if (LevelManager.Instance.Limit <= 0)
        {
            LevelManager.Instance.gameStatus = GameState.GameOver;
        }
        else
        {
            LevelManager.Instance.gameStatus = GameState.Playing;
        }

        CloseMenu();
    }

    public void PlaySoundButton()
    {

    }

    public void SwishSound()
    {

    }

    public void WaitForGiveUp()
    {
        // Speed 0 freezes the clip in place. BuyFailed only acts while it is frozen, and
        // GoOnFailed or GiveUp set the speed back to 1.
        Animation["bannerFailed"].speed = 0;
    }

    //BuyButton
    public void BuyFailed()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.click);

        // Taps before the banner has paused do nothing beyond the click sound.
        if (Animation["bannerFailed"].speed == 0)
        {
            //If player doesnt have enough gems, open GemShop
            if (KawaiiDataManager.Instance.Gems >= int.Parse(Price.text))
            {
                InitScript.Instance.SpendGems(int.Parse(Price.text));
                // Disabled so further taps cannot spend gems again before the banner closes.
                BuyButton.interactable = false;
                GoOnFailed();
            }
            else
            {
                // Without enough gems, a purchase needs an authenticated connection and an
                // initialized store; otherwise an info or no-connection popup opens instead.
                if (NetworkManager.Instance != null && ConnectionManager.Instance.IsAuthenticated)
                {
                    if (UnityInAppsIntegration.Instance != null && UnityInAppsIntegration.Instance.IsInitialized())
                    {
                        // Records where the purchase came from before the gems shop opens.
                        AnimationManagerGemsShop.BuySource = MCBuyGemsSource.PreFailed;
                        GemsShop.SetActive(true);
                    }
                    else
                    {
                        InfoView.SetInfoText(MCLocalizeKeys.InAppStoreNotInitializedText, InfoSpriteType.Confused);
                        InfoView.gameObject.SetActive(true);

                        if (UnityInAppsIntegration.Instance != null)
                        {
                            // Starts store initialization so a later tap may reach the shop.
                            UnityInAppsIntegration.Instance.InitializePurchasing();
                        }
                    }
                }
                else
                {
                    GUIEventsNoConnection.Instance.OpenConnectionInfo();
                }
            }
        }
    }

    public void GoOnFailed()
    {
        // Every limit type other than MOVES is treated as time.
        if (LevelManager.Instance.limitType == LIMIT.MOVES)
        {
            LevelManager.Instance.Limit += LevelManager.Instance.ExtraFailedMoves;
        }
        else
        {
            LevelManager.Instance.Limit += LevelManager.Instance.ExtraFailedSecs;
        }

        // Counts how many continues were used in this level.
        LevelManager.Instance.ExtraMovesBoostUsed++;
        Animation["bannerFailed"].speed = 1f;
    }

    public void GiveUp()
    {
        Animation["bannerFailed"].speed = 1f;
    }

    public void ShowAds()
    {
        InitScript.Instance.ShowRewardedAds(RewardedAdsType.GetGoOn);
    }

    public void CloseMenu()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }

    private void setUI()
    {
        // The numbers in these texts are literals and are not read from ExtraFailedMoves or
        // ExtraFailedSecs.
        if (LevelManager.Instance.limitType == LIMIT.MOVES)
        {
            LevelFailedHeader.text = "Out Of Moves!";
            GetMovesHeader.text = "Get 5 extra moves!";
            ForFreeHeader.text = "to get 5 moves for FREE!";
        }
        else
        {
            LevelFailedHeader.text = "Out Of Time!";
            GetMovesHeader.text = "Get 30 extra seconds!";
            ForFreeHeader.text = "to get 30 seconds for FREE!";
        }
    }
}

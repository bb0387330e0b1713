using UnityEngine;
using TMPro;

/// <summary>
/// Pre-play menu: choose a booster (Stripes, Packages or the rainbow item) to start the level with,
/// buy one in the booster shop when none is owned, or watch an ad for a free one.
/// </summary>
public class AnimationManagerMenuPlay : MonoBehaviour, IAnimationManager
{
    //**********************
    //public variables

    public AnimationManagerBoostShop BoostShop;
    public GameObject AdButton;
    public TextMeshProUGUI ChooseBoosterText, PlayWithBoostText, NotAvailableText;
    // What the booster shop asks for the chosen booster, in gems, and how many it gives.
    public int BoostPrice = 10;
    public int BoostCount = 3;

    private BoostType chosenBoost = BoostType.None;

    //**********************
    //functions

    public void OnEnable()
    {
        ChooseBoosterText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.PlayMenuChooseBoosterText);
        PlayWithBoostText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.PlayMenuPlayWithBoostButton);
        NotAvailableText.gameObject.SetActive(false);
        AdButton.SetActive(InitScript.Instance.IsAdReady(AdType.TapjoyNoReward));
        chosenBoost = BoostType.None;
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

    public void ChooseStripes()
    {
        chooseBoost(BoostType.Stripes);
    }

    public void ChoosePackages()
    {
        chooseBoost(BoostType.Packages);
    }

    public void ChooseRainbow()
    {
        chooseBoost(BoostType.Colorful_bomb);
    }

    /// <summary>
    /// The booster shop's buy button: buys the chosen booster for gems (too few gems opens the gem
    /// shop instead).
    /// </summary>
    public void BuyBoost()
    {
        BoostShop.BuyBoost(chosenBoost, BoostPrice, BoostCount);
    }

    /// <summary>
    /// Starts the level; an owned chosen booster is spent and placed on the field at level start.
    /// </summary>
    public void PlayWithBoost()
    {
        if (chosenBoost != BoostType.None && boostAmount(chosenBoost) > 0 && KawaiiDataManager.Instance.Lifes > 0)
        {
            InitScript.Instance.SpendBoost(chosenBoost);
            LevelManager.Instance.BoostStriped = 0;
            LevelManager.Instance.BoostPackage = 0;
            LevelManager.Instance.BoostColorfulBomb = 0;
            switch (chosenBoost)
            {
                case BoostType.Stripes: LevelManager.Instance.BoostStriped = 1; break;
                case BoostType.Packages: LevelManager.Instance.BoostPackage = 1; break;
                default: LevelManager.Instance.BoostColorfulBomb = 1; break;
            }
            LevelManager.Instance.PendingStartLevelWithBoost = true;
        }
        LevelManager.Instance.PlayLevel();
    }

    /// <summary>
    /// Watches an ad; when it has finished, the level starts with a free booster. Without lives the
    /// life shop opens instead, as from the play button.
    /// </summary>
    public void PlayWithAd()
    {
        if (KawaiiDataManager.Instance.Lifes > 0)
        {
            InitScript.Instance.ShowRewardedAds(RewardedAdsType.LevelWithFreeBoost);
        }
        else
        {
            LevelManager.Instance.PlayLevel();
        }
    }

    public void CloseMenu()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }

    //HELPER FUNCTIONS

    /// <summary>
    /// A booster locked by the level shows why; one not owned opens the booster shop for it.
    /// </summary>
    private void chooseBoost(BoostType boostType)
    {
        LevelData level = LevelManager.Instance.LevelDataLogic.GetLevelData(LevelManager.Instance.currentLevel);
        bool locked;
        switch (boostType)
        {
            case BoostType.Stripes: locked = level.LockedStripesBooster; break;
            case BoostType.Packages: locked = level.LockedPackagesBooster; break;
            default: locked = level.LockedColorfulBombBooster; break;
        }
        if (locked)
        {
            // A level that locks all three is a special level.
            string key = MCLocalizeKeys.PlayMenuBoosterNotAvailableText;
            if (level.LockedStripesBooster && level.LockedPackagesBooster && level.LockedColorfulBombBooster)
                key = MCLocalizeKeys.PlayMenuBoosterNotAvailableSpecialLevelText;
            NotAvailableText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(key);
            NotAvailableText.gameObject.SetActive(true);
            return;
        }

        NotAvailableText.gameObject.SetActive(false);
        chosenBoost = boostType;
        if (boostAmount(boostType) == 0)
        {
            BoostShop.gameObject.SetActive(true);
        }
    }

    private static int boostAmount(BoostType boostType)
    {
        switch (boostType)
        {
            case BoostType.Stripes: return KawaiiDataManager.Instance.BoostStripes;
            case BoostType.Packages: return KawaiiDataManager.Instance.BoostPackages;
            default: return KawaiiDataManager.Instance.BoostColorful_bomb;
        }
    }
}

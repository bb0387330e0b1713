/*
 * Runs the boost shop panel: it localizes its headings when enabled, keeps a static flag saying
 * whether the shop is open, and sells boosters for gems. A purchase the player cannot afford falls
 * through to BuyGems. BuyGems opens the gems shop only when the player is connected and
 * authenticated and the in-app store is ready. Otherwise it shows an info popup or a no-connection
 * prompt.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class AnimationManagerBoostShop : MonoBehaviour, IAnimationManager
{
    //**********************
    //public variables

    public GameObject GemsShop;
    public AnimationManagerInfoView InfoView;
    public TextMeshProUGUI Header, GemsHeader;
    /// <summary>
    /// True from OnEnable until OnDisable; it is static so other code can read it without a
    /// reference to the panel.
    /// </summary>
    public static bool BoostShopOpen;

    //**********************
    //functions

    public void OnEnable()
    {
        setUI();
        BoostShopOpen = true;
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);
    }

    public void OnDisable()
    {
        BoostShopOpen = false;
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            CloseMenu();
    }

    public void OnFinished() { }

    public void PlaySoundButton() { }

    public void SwishSound() { }

    public bool BuyBoost(BoostType boostType, int price, int count)
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.click);

        // Equal counts as affordable: with 10 gems a price of 10 buys, while a price of 11 goes to
        // BuyGems and returns false.
        if (KawaiiDataManager.Instance.Gems >= price)
        {
            InitScript.Instance.BuyBoost(boostType, price, count, true);
            LevelManager.Instance.onTrackBuyBooster(boostType, count);
            CloseMenu();

            return true;
        }
        else
        {
            BuyGems();
            return false;
        }
    }

    public void BuyGems()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.click);

        if (NetworkManager.Instance != null && ConnectionManager.Instance.IsAuthenticated)
        {
            if (UnityInAppsIntegration.Instance != null && UnityInAppsIntegration.Instance.IsInitialized())
            {
                AnimationManagerGemsShop.BuySource = MCBuyGemsSource.BoostMenu;
                GemsShop.SetActive(true);
            }
            else
            {
                // The store is not ready, so the info view explains this and initialization is
                // started again, so that a later attempt may find the store ready.
                InfoView.SetInfoText(MCLocalizeKeys.InAppStoreNotInitializedText, InfoSpriteType.Confused);
                InfoView.gameObject.SetActive(true);

                if (UnityInAppsIntegration.Instance != null)
                {
                    UnityInAppsIntegration.Instance.InitializePurchasing();
                }
            }
        }
        else
        {
            GUIEventsNoConnection.Instance.OpenConnectionInfo();
        }
    }

    public void CloseMenu()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }

    //HELPER FUNCTIONS

    private void setUI()
    {
        Header.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.BoostShopHeader);
        GemsHeader.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.BoostShopGemsHeader);
    }
}

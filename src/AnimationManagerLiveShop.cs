/*
 * Life shop panel with three ways to refill lives: spending gems, watching a rewarded ad, or
 * sharing an invite link. On enable it sets localized texts, disables and dims the buy and video
 * buttons when lives are already at InitScript.CapOfLife, and lays out the refill-one option
 * depending on whether a Tapjoy ad is ready. BuyLife spends gems when the balance covers the shown
 * price, otherwise it sends the player toward the gem shop through the same checks the gem counter
 * uses. AskFriends builds a Branch universal object and link properties and opens the share sheet.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class AnimationManagerLiveShop : MonoBehaviour, IAnimationManager
{
    public GameObject GemsShop;
    public AnimationManagerInfoView InfoView;
    public GameObject RefillAllContainer;
    public GameObject RefillOneContainer;
    public Button BuyButton;
    public Button VideoButton;
    public Image BuyImage;
    public Image VideoImage;
    public TMPro.TextMeshProUGUI Price;
    public TMPro.TextMeshProUGUI Header;
    public TMPro.TextMeshProUGUI RefillLifeAd;
    public TMPro.TextMeshProUGUI RefillLifeBuy;
    public TMPro.TextMeshProUGUI BuyButtonText;

    public void OnEnable()
    {
        setUI();

        // When the ad is ready both options show, with refill-all moved to x 127.9; otherwise
        // refill-one is hidden and refill-all is centred at x 0. The y and z stay as they are.
        if (InitScript.Instance.IsAdReady(AdType.TapjoyNoReward))
        {
            RefillOneContainer.SetActive(true);
            RefillAllContainer.transform.localPosition = new Vector3(127.9f, RefillAllContainer.transform.localPosition.y, RefillAllContainer.transform.localPosition.z);
        }
        else
        {
            RefillOneContainer.SetActive(false);
            RefillAllContainer.transform.localPosition = new Vector3(0.0f, RefillAllContainer.transform.localPosition.y, RefillAllContainer.transform.localPosition.z);
        }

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

    public void BuyLife()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.click);
        // Price.text must be a plain integer; it is parsed once for the check and again for the
        // spend. Having exactly the price is enough.
        if (KawaiiDataManager.Instance.Gems >= int.Parse(Price.text))
        {
            InitScript.Instance.SpendGems(int.Parse(Price.text));
            InitScript.Instance.RestoreAllLifes();
            CloseMenu();
        }
        else
        {
            if (NetworkManager.Instance != null && ConnectionManager.Instance.IsAuthenticated)
            {
                if (UnityInAppsIntegration.Instance != null && UnityInAppsIntegration.Instance.IsInitialized())
                {
                    // Marks the purchase as started from this shop before opening the gem shop,
                    // which copies it into InitScript.WaitedBuySource.
                    AnimationManagerGemsShop.BuySource = MCBuyGemsSource.LiveShop;
                    GemsShop.SetActive(true);
                }
                else
                {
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
    }

    public void ShowAds()
    {
        // The panel closes right after the ad is requested, without waiting for its result.
        InitScript.Instance.ShowRewardedAds(RewardedAdsType.GetLifes);
        CloseMenu();
    }

    public void AskFriends()
    {
        createBranchReferralLink();
    }

    public void CloseMenu()
    {
        // Any Tapjoy content is dismissed before the closing swish and deactivation.
        TapjoyUnity.TJPlacement.DismissContent();
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }

    private void setUI()
    {
        Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.LifeStoreHeader);
        RefillLifeAd.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.LifeStoreRefillLifesAd);
        RefillLifeBuy.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.LifeStoreRefillLifesBuy);
        BuyButtonText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericBuy);

        // A zero-duration DOFade sets the images' alpha at once: 0.4 when lives are at or above
        // the cap, 1.0 otherwise, matching the buttons' interactable state.
        if (KawaiiDataManager.Instance.Lifes >= InitScript.Instance.CapOfLife)
        {
            BuyButton.interactable = false;
            VideoButton.interactable = false;
            BuyImage.DOFade(0.4f, 0.0f);
            VideoImage.DOFade(0.4f, 0.0f);
        }
        else
        {
            BuyButton.interactable = true;
            VideoButton.interactable = true;
            BuyImage.DOFade(1.0f, 0.0f);
            VideoImage.DOFade(1.0f, 0.0f);
        }
    }

    private void createBranchReferralLink()
    {
        // The Branch identity is set before the link is made. The callback only logs errors; a
        // successful share takes no action.
        WeldavexBranchIO.Instance.SetIdentity();

        Branch.shareLink(createBranchIOObject(), createBranchLinkProperties(), "Sharing link: ", (Parameters, error) =>
        {
            if (error != null)
            {
                Debug.LogError("Branch.shareLink failed: " + error);
            }
            else if (Parameters != null)
            {
                // The share completed successfully!
            }
        });
    }

    private BranchUniversalObject createBranchIOObject()
    {
        try
        {
            BranchUniversalObject buo = new BranchUniversalObject();
            buo.contentIndexMode = 1;
            buo.canonicalIdentifier = NetworkManager.Instance.UserID;
            buo.title = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.AskForLifesHeader);
            buo.contentDescription = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.AskForLifesText);
            buo.imageUrl = "https://cdn.example/branch-assets/og_image.png";
            buo.metadata.AddCustomMetadata("LinkType", "AskForLife");
            // Each call adds a new GUID, so every shared link carries a distinct RequestId; the
            // referrer name falls back to "NotSet" when no UserName is saved.
            buo.metadata.AddCustomMetadata("RequestId", System.Guid.NewGuid().ToString());
            buo.metadata.AddCustomMetadata("ReferrerName", PlayerPrefs.GetString("UserName", "NotSet"));
            buo.metadata.AddCustomMetadata("ReferrerId", NetworkManager.Instance.LoginManger.UserID);
            Branch.registerView(buo);
            return buo;
        }
        catch (System.Exception e)
        {
            // On any exception the stack trace is logged and null is returned to shareLink.
            Debug.LogError(e.StackTrace);
        }

        return null;
    }

    private BranchLinkProperties createBranchLinkProperties()
    {
        try
        {
            BranchLinkProperties lp = new BranchLinkProperties();
            lp.feature = "invite";
            lp.stage = "2";

            // Android builds get one desktop fallback store address and every other platform gets
            // the other.
            if (Application.platform == RuntimePlatform.Android)
            {
                lp.controlParams.Add("$desktop_url", "http://play.google.com/store/apps/details?id=com.example.foxpop");
            }
            else
            {
                lp.controlParams.Add("$desktop_url", "https://itunes.apple.com/us/app/fox-pop-match-3/id0000000000");
            }

            return lp;
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.StackTrace);
        }

        return null;
    }
}

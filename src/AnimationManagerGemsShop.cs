/*
 * Runs the gem store: on enable it fills six pack rows with gem counts from
 * LevelManager.gemsProducts and localized prices from the store's product metadata, and subscribes
 * to UnityInAppsIntegration's purchase callback. Buy maps the tapped pack object's name to a slot,
 * records the expected gem amount and the static BuySource on InitScript, then starts the store
 * purchase for the matching InAppIDs entry. When the store reports back, a validated purchase is
 * rebroadcast through the static OnPurchaseComplete event, which the gem counter listens to, and a
 * failed one goes to InitScript.GemPurchaseFailed.
 */
using SmartLocalization;
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class AnimationManagerGemsShop : MonoBehaviour, IAnimationManager
{
    public Transform Content;
    public GameObject TapjoyContent;
    public TMPro.TextMeshProUGUI Header;
    public TMPro.TextMeshProUGUI Pack1Count;
    public TMPro.TextMeshProUGUI Pack1Price;
    public TMPro.TextMeshProUGUI Pack2Count;
    public TMPro.TextMeshProUGUI Pack2Price;
    public TMPro.TextMeshProUGUI Pack3Count;
    public TMPro.TextMeshProUGUI Pack3Price;
    public TMPro.TextMeshProUGUI Pack4Count;
    public TMPro.TextMeshProUGUI Pack4Price;
    public TMPro.TextMeshProUGUI Pack5Count;
    public TMPro.TextMeshProUGUI Pack5Price;
    public TMPro.TextMeshProUGUI Pack6Count;
    public TMPro.TextMeshProUGUI Pack6Price;
    public TMPro.TextMeshProUGUI PopularText;
    public TMPro.TextMeshProUGUI BestDealText;
    /// <summary>
    /// Static so other panels can set it before activating this shop; it holds whichever screen
    /// last opened the shop, since nothing here resets it.
    /// </summary>
    public static MCBuyGemsSource BuySource;

    /// <summary>
    /// Raised only after a purchase passes validation; handlers get this panel as sender and empty
    /// EventArgs.
    /// </summary>
    public static event EventHandler OnPurchaseComplete;

    public void OnEnable()
    {
        setUI();
        // Paired with the removal in OnDisable, so reopening the shop does not register the
        // handler twice.
        UnityInAppsIntegration.Instance.OnPurchaseComplete += onPurchaseComplete;
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);
    }

    public void OnDisable()
    {
        UnityInAppsIntegration.Instance.OnPurchaseComplete -= onPurchaseComplete;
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

    public void Buy(GameObject pack)
    {
        // In the Windows editor no store call is made: 100 gems are set as the waited amount and
        // the success path runs at once, without the click sound or BuySource.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            InitScript.Instance.WaitedPurchaseGems = 100;
            InitScript.Instance.GemPurchaseSuccessful();
            return;
        }

        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.click);
        // Slot n uses PacknCount and InAppIDs[n-1]; for example, if gemsProducts[2].Count is 500,
        // Pack3Count shows "500", so tapping "Pack3" waits for 500 gems and buys InAppIDs[2]. Any
        // other object name only plays the click.
        switch (pack.name)
        {
            case "Pack1":
                // The count is parsed back from the label written by setUI, so the label must hold
                // a plain integer or int.Parse throws.
                InitScript.Instance.WaitedPurchaseGems = int.Parse(Pack1Count.text);
                InitScript.Instance.WaitedBuySource = BuySource;
                UnityInAppsIntegration.Instance.BuyProductID(LevelManager.Instance.InAppIDs[0]);
                break;

            case "Pack2":
                InitScript.Instance.WaitedPurchaseGems = int.Parse(Pack2Count.text);
                InitScript.Instance.WaitedBuySource = BuySource;
                UnityInAppsIntegration.Instance.BuyProductID(LevelManager.Instance.InAppIDs[1]);
                break;

            case "Pack3":
                InitScript.Instance.WaitedPurchaseGems = int.Parse(Pack3Count.text);
                InitScript.Instance.WaitedBuySource = BuySource;
                UnityInAppsIntegration.Instance.BuyProductID(LevelManager.Instance.InAppIDs[2]);
                break;

            case "Pack4":
                InitScript.Instance.WaitedPurchaseGems = int.Parse(Pack4Count.text);
                InitScript.Instance.WaitedBuySource = BuySource;
                UnityInAppsIntegration.Instance.BuyProductID(LevelManager.Instance.InAppIDs[3]);
                break;

            case "Pack5":
                InitScript.Instance.WaitedPurchaseGems = int.Parse(Pack5Count.text);
                InitScript.Instance.WaitedBuySource = BuySource;
                UnityInAppsIntegration.Instance.BuyProductID(LevelManager.Instance.InAppIDs[4]);
                break;

            case "Pack6":
                InitScript.Instance.WaitedPurchaseGems = int.Parse(Pack6Count.text);
                InitScript.Instance.WaitedBuySource = BuySource;
                UnityInAppsIntegration.Instance.BuyProductID(LevelManager.Instance.InAppIDs[5]);
                break;
        }
    }

    public void OpenTapjoy()
    {
        TapjoyContent.SetActive(true);
    }

    public void CloseMenu()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }

    private void setUI()
    {
        Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.StoreHeader);
        // Prepending string.Empty turns the numeric count into text; row n reads index n-1 of both
        // gemsProducts and InAppIDs, so both lists need at least six entries.
        Pack1Count.text = string.Empty + LevelManager.Instance.gemsProducts[0].Count;
        Pack1Price.text = string.Empty + UnityInAppsIntegration.Instance.Products.WithStoreSpecificID(LevelManager.Instance.InAppIDs[0]).metadata.localizedPriceString;
        Pack2Count.text = string.Empty + LevelManager.Instance.gemsProducts[1].Count;
        Pack2Price.text = string.Empty + UnityInAppsIntegration.Instance.Products.WithStoreSpecificID(LevelManager.Instance.InAppIDs[1]).metadata.localizedPriceString;
        Pack3Count.text = string.Empty + LevelManager.Instance.gemsProducts[2].Count;
        Pack3Price.text = string.Empty + UnityInAppsIntegration.Instance.Products.WithStoreSpecificID(LevelManager.Instance.InAppIDs[2]).metadata.localizedPriceString;
        Pack4Count.text = string.Empty + LevelManager.Instance.gemsProducts[3].Count;
        Pack4Price.text = string.Empty + UnityInAppsIntegration.Instance.Products.WithStoreSpecificID(LevelManager.Instance.InAppIDs[3]).metadata.localizedPriceString;
        Pack5Count.text = string.Empty + LevelManager.Instance.gemsProducts[4].Count;
        Pack5Price.text = string.Empty + UnityInAppsIntegration.Instance.Products.WithStoreSpecificID(LevelManager.Instance.InAppIDs[4]).metadata.localizedPriceString;
        Pack6Count.text = string.Empty + LevelManager.Instance.gemsProducts[5].Count;
        Pack6Price.text = string.Empty + UnityInAppsIntegration.Instance.Products.WithStoreSpecificID(LevelManager.Instance.InAppIDs[5]).metadata.localizedPriceString;
        PopularText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericPopular);
        BestDealText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericBestDeal);
    }

    private void onPurchaseComplete(Product purchasedProduct, bool validationResult)
    {
        if (validationResult)
        {
            if (OnPurchaseComplete != null)
            {
                OnPurchaseComplete(this, new EventArgs());
            }
        }
        else
        {
            InitScript.Instance.GemPurchaseFailed();
        }
    }
}

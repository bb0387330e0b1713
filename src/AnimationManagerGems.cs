/*
 * Shows the player's gem count and routes the buy button. The label is refreshed once on enable
 * and then whenever InitScript.OnUpdateGemsAmount or the gem shop's OnPurchaseComplete fires;
 * OnDisable removes both handlers so a re-enabled panel never holds duplicate subscriptions.
 * BuyGems opens the gem shop only when authenticated and the store is initialized, otherwise it
 * shows an info message or the no-connection screen.
 */
using SmartLocalization;
using System;
using UnityEngine;

public class AnimationManagerGems : MonoBehaviour, IAnimationManager
{
    public GameObject GemsShop;
    public TMPro.TextMeshProUGUI GemsText;
    public AnimationManagerInfoView InfoView;

    public void OnEnable()
    {
        // Called directly with null arguments, which the handler ignores, so the label is right
        // before any event arrives.
        updateGemsText(null, null);
        InitScript.OnUpdateGemsAmount += updateGemsText;
        AnimationManagerGemsShop.OnPurchaseComplete += updateGemsText;
    }

    public void OnDisable()
    {
        InitScript.OnUpdateGemsAmount -= updateGemsText;
        AnimationManagerGemsShop.OnPurchaseComplete -= updateGemsText;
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

    public void BuyGems()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.click);
        if (NetworkManager.Instance != null && ConnectionManager.Instance.IsAuthenticated)
        {
            if (UnityInAppsIntegration.Instance != null && UnityInAppsIntegration.Instance.IsInitialized())
            {
                // Tells the shop which screen opened it; Buy copies this into
                // InitScript.WaitedBuySource.
                AnimationManagerGemsShop.BuySource = MCBuyGemsSource.GemsMenu;
                GemsShop.SetActive(true);
            }
            else
            {
                InfoView.SetInfoText(MCLocalizeKeys.InAppStoreNotInitializedText, InfoSpriteType.Confused);
                InfoView.gameObject.SetActive(true);

                // Besides showing the message, store setup is started again so a later tap may
                // succeed.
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

    private void updateGemsText(object sender, EventArgs args)
    {
        if (InitScript.Instance != null)
        {
            // A negative gem count is shown as the localized short "not available" text instead of
            // a number.
            if (KawaiiDataManager.Instance.Gems >= 0)
            {
                GemsText.text = KawaiiDataManager.Instance.Gems.ToString();
            }
            else
            {
                GemsText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericNotAvailableShort);
            }
        }
    }
}

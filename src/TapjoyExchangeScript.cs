using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TapjoyExchangeScript : MonoBehaviour
{
    /// <summary>
    /// Gems given for each full block of minExchangeAmount orbs.
    /// </summary>
    private int exchangeRate = 2;       // 10 Tapjoy Energie orbs = 2 gems
    private int minExchangeAmount = 10; // Minimum amount of orbs them can be exchanged

    private int amountToExchange = 0;

    /// <summary>
    /// Set in ExchangeOrbs and credited in onSpendCurrency, so it must keep its value until the
    /// spend callback arrives.
    /// </summary>
    private int exchangedReward = 0;

    // This is only a little bit hacky... but should work :-)
    private int lastBalance = -1;
    /// <summary>
    /// Set when a spend fails, so that the next balance reply is checked against lastBalance.
    /// </summary>
    private bool isBalanceCheckAfterFailure = false;

    public MCTapjoyLogicScript TapjoyLogic;

    public GameObject LoadingPanel;

    public GameObject InfoView;

    public TextMeshProUGUI CollectHeader;
    public TextMeshProUGUI VideoHeader;
    public TextMeshProUGUI ExchangeHeader;
    public TextMeshProUGUI OrbAmountHeader;
    public TextMeshProUGUI OrbAmountText;
    public TextMeshProUGUI LoadingText;

    /// <summary>
    /// Paired with OnDisable so a disabled panel gets no callbacks and handlers are never added
    /// twice. The balance is read each time the panel opens, as orbs can arrive while it is closed.
    /// </summary>
    public void OnEnable()
    {
        LoadingPanel.SetActive(false);

        TapjoyLogic.OnEarnedCurrency += onEarnedCurrency;
        TapjoyLogic.OnGetBalance += onGetBalance;
        TapjoyLogic.OnGetBalanceFailed += onGetBalanceFailed;
        TapjoyLogic.OnSpendCurrency += onSpendCurrency;
        TapjoyLogic.OnSpendCurrencyFailed += onSpendCurrencyFailed;

        ReloadOrbAmount();
    }

    public void OnDisable()
    {
        TapjoyLogic.OnEarnedCurrency -= onEarnedCurrency;
        TapjoyLogic.OnGetBalance -= onGetBalance;
        TapjoyLogic.OnGetBalanceFailed -= onGetBalanceFailed;
        TapjoyLogic.OnSpendCurrency -= onSpendCurrency;
        TapjoyLogic.OnSpendCurrencyFailed -= onSpendCurrencyFailed;
    }

    public void CollectOrbs()
    {
        TapjoyLogic.ShowOfferwall();
    }

    public void WatchVideo()
    {
        TapjoyLogic.ShowWithRewardVideo();
    }

    public void ExchangeOrbs()
    {
        try
        {
            amountToExchange = 0;
            exchangedReward = 0;

            // The amount is read back from the label, so loading or not-available text fails to
            // parse and the info view is shown.
            string text = OrbAmountText.text.Replace("<sprite=0>", string.Empty);

            int currentAmount = 0;
            if (int.TryParse(text, out currentAmount))
            {
                if (currentAmount >= minExchangeAmount)
                {
                    // Only whole blocks are spent, e.g. 25 orbs gives 2 blocks: 20 orbs spent, 4
                    // gems, 5 orbs left.
                    int possibleExchanges = (int)Math.Floor((double)currentAmount / minExchangeAmount);
                    if (possibleExchanges > 0)
                    {
                        // Hidden again by the spend success or failure callback.
                        LoadingPanel.SetActive(true);

                        amountToExchange = possibleExchanges * minExchangeAmount;
                        exchangedReward = possibleExchanges * exchangeRate;

                        TapjoyLogic.SpendCurrency(amountToExchange);
                    }
                    else
                    {
                        InfoView.GetComponent<AnimationManagerInfoView>().SetInfoText(MCLocalizeKeys.TapjoyExchangeMinAmountText, InfoSpriteType.Confused);
                        InfoView.SetActive(true);
                    }
                }
                else
                {
                    InfoView.GetComponent<AnimationManagerInfoView>().SetInfoText(MCLocalizeKeys.TapjoyExchangeMinAmountText, InfoSpriteType.Confused);
                    InfoView.SetActive(true);
                }
            }
            else
            {
                InfoView.GetComponent<AnimationManagerInfoView>().SetInfoText(MCLocalizeKeys.TapjoyExchangeMinAmountText, InfoSpriteType.Confused);
                InfoView.SetActive(true);
            }
        }
        catch
        {
            LoadingPanel.SetActive(false);

            InfoView.GetComponent<AnimationManagerInfoView>().SetInfoText(MCLocalizeKeys.GenericSomethingWentWrongText, InfoSpriteType.Confused);
            InfoView.SetActive(true);
        }
    }

    public void ReloadOrbAmount()
    {
        // The label shows loading text until onGetBalance or onGetBalanceFailed replaces it.
        OrbAmountText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericLoadingWithDots);

        TapjoyLogic.GetCurrencyBalance();
    }

    private void onEarnedCurrency(int amount)
    {
        LoadingPanel.SetActive(false);
    }

    private void onGetBalance(int balance)
    {
        // Some kind of hacky fix because of "instant balance confirmation after spending won't always work"...
        if (this.isBalanceCheckAfterFailure == true)
        {
            this.isBalanceCheckAfterFailure = false;

            // After a failed spend, a balance below the last one shows the orbs were taken anyway.
            // The difference is given back through AwardCurrency, and the label and lastBalance
            // stay unchanged.
            if (lastBalance > balance)
            {
                int awardAmount = lastBalance - balance;

                TapjoyLogic.AwardCurrency(awardAmount);
                return;
            }
        }

        // ExchangeOrbs strips the sprite tag and parses this label, so it must stay in the form
        // "number <sprite=0>".
        OrbAmountText.text = balance + " <sprite=0>";
        lastBalance = balance;
    }

    private void onGetBalanceFailed(string error)
    {
        OrbAmountText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericNotAvailable);
    }

    private void onSpendCurrency(int balance)
    {
        // The gems come from the reward worked out in ExchangeOrbs, not from the balance returned
        // here.
        InitScript.Instance.AddGems(exchangedReward);
        // The label and lastBalance take the balance left, so a later tap neither spends orbs
        // that are gone nor reads the failed spend as a loss to refund.
        onGetBalance(balance);
        LoadingPanel.SetActive(false);
    }

    private void onSpendCurrencyFailed(string error)
    {
        // Must be set before the balance request so its reply goes through the failure check.
        this.isBalanceCheckAfterFailure = true;

        // Check the balance to see whether the balance was successfully reduced, or not...
        TapjoyLogic.GetCurrencyBalance();

        LoadingPanel.SetActive(false);

        InfoView.GetComponent<AnimationManagerInfoView>().SetInfoText(MCLocalizeKeys.GenericSomethingWentWrongText, InfoSpriteType.Confused);
        InfoView.SetActive(true);
    }
}

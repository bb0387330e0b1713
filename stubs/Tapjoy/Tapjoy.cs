// Stand-in for the Tapjoy SDK's Tapjoy class (ad network connection and the "Orbs" virtual currency). Plain stand-in: connects on the next frame, the balance starts at 0 and changes as the game calls or as the host credits orbs (EarnCurrency); events come on the next frame.
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public delegate void OnConnectSuccessHandler();
        public delegate void OnVideoCompleteHandler();
        public delegate void OnEarnedCurrencyHandler(string currencyName, int amount);
        public delegate void OnGetCurrencyBalanceResponseHandler(string currencyName, int balance);
        public delegate void OnGetCurrencyBalanceResponseFailureHandler(string errorMessage);
        public delegate void OnSpendCurrencyResponseHandler(string currencyName, int balance);
        public delegate void OnSpendCurrencyResponseFailureHandler(string errorMessage);
        public delegate void OnAwardCurrencyResponseHandler(string currencyName, int balance);

        public static event OnConnectSuccessHandler OnConnectSuccess;
        public static event OnVideoCompleteHandler OnVideoComplete;
        public static event OnEarnedCurrencyHandler OnEarnedCurrency;
        public static event OnGetCurrencyBalanceResponseHandler OnGetCurrencyBalanceResponse;
        public static event OnGetCurrencyBalanceResponseFailureHandler OnGetCurrencyBalanceResponseFailure;
        public static event OnSpendCurrencyResponseHandler OnSpendCurrencyResponse;
        public static event OnSpendCurrencyResponseFailureHandler OnSpendCurrencyResponseFailure;
        public static event OnAwardCurrencyResponseHandler OnAwardCurrencyResponse;

        private const string currencyName = "Orbs";

        static Tapjoy()
        {
            Engine.OnReset += reset;
        }

        public static bool IsConnected { get; private set; }

        /// <summary>The player's currency balance as the ad network holds it (host-readable).</summary>
        public static int CurrencyBalance { get; private set; }

        public static void Connect()
        {
            Engine.Post(() =>
            {
                IsConnected = true;
                if (OnConnectSuccess != null)
                    OnConnectSuccess();
            });
        }

        public static void GetCurrencyBalance()
        {
            Engine.Post(() =>
            {
                if (OnGetCurrencyBalanceResponse != null)
                    OnGetCurrencyBalanceResponse(currencyName, CurrencyBalance);
            });
        }

        /// <summary>Fails when the balance is lower than the amount.</summary>
        public static void SpendCurrency(int amount)
        {
            Engine.Post(() =>
            {
                if (amount > CurrencyBalance)
                {
                    if (OnSpendCurrencyResponseFailure != null)
                        OnSpendCurrencyResponseFailure("Balance too low");
                    return;
                }
                CurrencyBalance -= amount;
                if (OnSpendCurrencyResponse != null)
                    OnSpendCurrencyResponse(currencyName, CurrencyBalance);
            });
        }

        public static void AwardCurrency(int amount)
        {
            Engine.Post(() =>
            {
                CurrencyBalance += amount;
                if (OnAwardCurrencyResponse != null)
                    OnAwardCurrencyResponse(currencyName, CurrencyBalance);
            });
        }

        /// <summary>
        /// Host hook: credits orbs earned from an offer or a rewarded video and raises
        /// OnEarnedCurrency, as the ad network does after the offer wall or a video.
        /// </summary>
        public static void EarnCurrency(int amount)
        {
            Engine.Post(() =>
            {
                CurrencyBalance += amount;
                if (OnEarnedCurrency != null)
                    OnEarnedCurrency(currencyName, amount);
            });
        }

        internal static void RaiseVideoComplete()
        {
            if (OnVideoComplete != null)
                OnVideoComplete();
        }

        private static void reset()
        {
            IsConnected = false;
            CurrencyBalance = 0;
            OnConnectSuccess = null;
            OnVideoComplete = null;
            OnEarnedCurrency = null;
            OnGetCurrencyBalanceResponse = null;
            OnGetCurrencyBalanceResponseFailure = null;
            OnSpendCurrencyResponse = null;
            OnSpendCurrencyResponseFailure = null;
            OnAwardCurrencyResponse = null;
        }
    }
}

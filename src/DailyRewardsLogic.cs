/*
 * Runs a seven-day reward track. On enable it shades each day's entry from the stored day index.
 * If a reward is pending, it grants that day's boosts, shows the popup with that day's sprite, and
 * then advances the index, wrapping after the seventh day. ClaimReward redraws the track and hides
 * the popup, and UpdateTimer formats a countdown.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardsLogic : MonoBehaviour
{
    public bool PendingReward;
    public DailyRewardScript[] DailyRewards;
    public Sprite[] RewardImages;
    public GameObject RewardPopup;
    public Image RewardPopupImage;
    public GameObject NextRewardTimer;
    public TextMeshProUGUI TimerHours;
    public TextMeshProUGUI TimerMins;
    public TextMeshProUGUI TimerSecs;

    /// <summary>
    /// One list of boosts per day, indexed by DailyRewardLastRewardedDay, so it must hold an entry
    /// for every value from 0 to 6; each item grants an amount of 1.
    /// </summary>
    private List<List<DailyRewardItem>> RewardItems = new List<List<DailyRewardItem>>
    {
        new List<DailyRewardItem>
        {
            new DailyRewardItem(BoostType.Stripes, 1),
            new DailyRewardItem(BoostType.Packages, 1)
        },

        new List<DailyRewardItem>
        {
            new DailyRewardItem(BoostType.Colorful_bomb, 1)
        },

        new List<DailyRewardItem>
        {
            new DailyRewardItem(BoostType.Bomb, 1)
        },

        new List<DailyRewardItem>
        {
            new DailyRewardItem(BoostType.Random_color, 1)
        },

        new List<DailyRewardItem>
        {
            new DailyRewardItem(BoostType.Stripes, 1),
            new DailyRewardItem(BoostType.Packages, 1),
            new DailyRewardItem(BoostType.Colorful_bomb, 1)
        },

        new List<DailyRewardItem>
        {
            new DailyRewardItem(BoostType.Bomb, 1),
            new DailyRewardItem(BoostType.Random_color, 1)
        },

        new List<DailyRewardItem>
        {
            new DailyRewardItem(BoostType.Hand, 1),
            new DailyRewardItem(BoostType.Stripes, 1),
            new DailyRewardItem(BoostType.Packages, 1),
            new DailyRewardItem(BoostType.Colorful_bomb, 1)
        }
    };

    /// <summary>
    /// The track is shaded before any reward is granted, so the index advanced by
    /// ShowAchievedReward is only shown once ClaimReward redraws the track.
    /// </summary>
    public void OnEnable()
    {
        setDailyProgress();

        if (PendingReward == true)
        {
            ShowAchievedReward();
        }

        NextRewardTimer.SetActive(true);
    }

    public void ClaimReward()
    {
        // The day index has advanced by now, so the just-claimed day shows full. After the seventh
        // day it has wrapped to 0, and all seven were claimed.
        setDailyProgress();
        if (KawaiiDataManager.Instance.DailyRewardLastRewardedDay == 0)
        {
            foreach (DailyRewardScript reward in DailyRewards)
            {
                reward.SetRewardReached();
            }
        }

        PendingReward = false;
        RewardPopup.SetActive(false);
    }

    public void ShowAchievedReward()
    {
        // While the popup is already showing nothing runs, so a second call cannot grant the same
        // day twice.
        if(RewardPopup.activeSelf == false)
        {
            rewardDaily();

            // Both the grant and the sprite read the current index, so setNewRewardedDay must come
            // after them; with index 2, Bomb x1 and sprite 2 are used, and then the index becomes
            // 3.
            RewardPopupImage.sprite = RewardImages[KawaiiDataManager.Instance.DailyRewardLastRewardedDay];
            RewardPopup.SetActive(true);
            setNewRewardedDay();
        }
    }

    public void UpdateTimer(TimeSpan timeLeft)
    {
        // Uses the Hours component, not TotalHours, so 25 hours shows as 01; D2 pads 5 to 05.
        TimerHours.text = string.Format("{0:D2}", timeLeft.Hours);
        TimerMins.text = string.Format("{0:D2}", timeLeft.Minutes);
        TimerSecs.text = string.Format("{0:D2}", timeLeft.Seconds);
    }

    ///////////////////////////
    //LOCAL PRIVATE FUNCTIONS//
    ///////////////////////////
    
    private void setDailyProgress()
    {
        // Entries before the index are shown full and the rest are dimmed; index 0 dims all seven.
        for (int i = 0; i < DailyRewards.Length; i++)
        {
            if(i < KawaiiDataManager.Instance.DailyRewardLastRewardedDay)
            {
                DailyRewards[i].SetRewardReached();
            }
            else
            {
                DailyRewards[i].SetRewardPending();
            }
        }
    }

    private void rewardDaily()
    {
        List<DailyRewardItem> rewardToGive = RewardItems[KawaiiDataManager.Instance.DailyRewardLastRewardedDay];

        for (int i = 0; i < rewardToGive.Count; i++)
        {
            // Only the last item's BuyBoost call gets true as its final argument.
            if(i == rewardToGive.Count-1)
            {
                InitScript.Instance.BuyBoost(rewardToGive[i].Type, 0, rewardToGive[i].Amount, true);
            }
            else
            {
                InitScript.Instance.BuyBoost(rewardToGive[i].Type, 0, rewardToGive[i].Amount, false);
            }

            Debug.LogError("rewarded item: " + rewardToGive[i].Type + " | amount: " + rewardToGive[i].Amount);
        }
    }

    private void setNewRewardedDay()
    {
        NetworkManager.Instance.DataManager.GetCurrentDateTime(true);
        KawaiiDataManager.Instance.DailyRewardTimeSinceLastReward = ServerTime.Now;

        // Index 6 wraps to 0; any other value moves up by one.
        if (KawaiiDataManager.Instance.DailyRewardLastRewardedDay >= 6)
        {
            KawaiiDataManager.Instance.DailyRewardLastRewardedDay = 0;
        }
        else
        {
            KawaiiDataManager.Instance.DailyRewardLastRewardedDay += 1;
        }
    }
}

/*
 * Opens the daily rewards view when connected. Each frame it measures a 24-hour cycle from the
 * last reward time and then counts down, shows or marks a due reward, or resets the streak once a
 * whole extra day has passed.
 */
using System;
using UnityEngine;

public class GUIEventsDailyReward : MonoBehaviour
{
    public DailyRewardsLogic DailyRewardsLogic;
    public ParticleSystem ParticleSystem;

    /// <summary>
    /// 86400 seconds, one day.
    /// </summary>
    private static int waitingTime = 60 * 60 * 24;

    public void OpenRewards()
    {
        if (NetworkManager.Instance != null && ConnectionManager.Instance.IsAuthenticated)
        {
            DailyRewardsLogic.gameObject.SetActive(true);
        }
        else
        {
            GUIEventsNoConnection.Instance.OpenConnectionInfo();
        }
    }

    private TimeSpan waitingTimeMin = TimeSpan.FromSeconds(waitingTime);
    private DateTime timerLastUpdated = ServerTime.Now;
    public void Update()
    {
        if (KawaiiDataManager.Instance != null && KawaiiDataManager.Instance.IsLoaded)
        {
            // Once a reward is pending, nothing below runs until PendingReward is false again.
            if (!DailyRewardsLogic.PendingReward)
            {
                // Time left until the next reward. A last reward 30 h ago gives 24 − 30 = −6 h, so
                // a reward is due; 50 h ago gives −26 h, which is below −24 h and resets the
                // streak.
                var timeDifference = (KawaiiDataManager.Instance.DailyRewardTimeSinceLastReward + waitingTimeMin) - ServerTime.Now;

                if (timeDifference.TotalSeconds > 0)
                {
                    // The timer display refreshes at most once per second.
                    if (ServerTime.Now > timerLastUpdated.AddSeconds(1))
                    {
                        DailyRewardsLogic.UpdateTimer(timeDifference);
                        timerLastUpdated = ServerTime.Now;
                        ParticleSystem.Stop();
                    }
                }
                else if (timeDifference.TotalSeconds > -waitingTime)
                {
                    if (DailyRewardsLogic.gameObject.activeSelf)
                    {
                        Debug.LogError("Showing daily rewards!");
                        DailyRewardsLogic.ShowAchievedReward();
                    }
                    else
                    {
                        Debug.LogError("Pending daily rewards!");
                        DailyRewardsLogic.PendingReward = true;
                        ParticleSystem.Play();
                    }
                }
                else
                {
                    Debug.LogError("Resetting daily rewards!");
                    KawaiiDataManager.Instance.DailyRewardTimeSinceLastReward = ServerTime.Now;
                    KawaiiDataManager.Instance.DailyRewardLastRewardedDay = 0;
                    ParticleSystem.Stop();
                }
            }
        }
        else
        {
            ParticleSystem.Stop();
        }
    }
}

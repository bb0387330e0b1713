/*
 * Counts down to each regenerated life using server time and keeps one "lives full" local
 * notification scheduled. Update runs every frame but does nothing until KawaiiDataManager is
 * loaded, ServerTime.Now is set and Start has computed the per-life wait. Once all three hold, it
 * runs any deferred StartTimer call and, while the timer runs, calls updateTimer. updateTimer
 * compares the NewLifeAvailableTime deadline stored in KawaiiDataManager with ServerTime.Now and
 * grants a life when the deadline passes. Life counts live in KawaiiDataManager and the cap in
 * InitScript, and listeners get the remaining time through OnTimerUpdate.
 */
using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

public class LifeTimeManagerScript : MonoBehaviour
{
    /// <summary>
    /// isFull true always comes with 0 minutes and 0 seconds; otherwise minutes and seconds are the
    /// Minutes and Seconds components of the remaining TimeSpan, not total minutes.
    /// </summary>
    public delegate void OnTimerUpdateEvent(bool isFull, int minutes, int seconds);

    /// <summary>
    /// Assigned in Awake, so it is null before any instance has awoken, and a later instance
    /// replaces an earlier one.
    /// </summary>
    public static LifeTimeManagerScript Instance;

    /// <summary>
    /// Added to the minutes value in Start; nothing here assigns it, so it stays 0 and the per-life
    /// wait is 15 × 60 + 0 = 900 seconds.
    /// </summary>
    private float totalTimeForRestLifeSec;

    private float totalTimeForRestLifeMin = 15f;
    /// <summary>
    /// -1 is a sentinel meaning Start has not run yet; Update and StartTimer both treat it as "not
    /// ready".
    /// </summary>
    private float waitingTimeForNewLife = -1f;
    private bool timerRunning = false;
    private bool timerPending = false; // used to defer StartTimer call until dependent variables are initialized

    public event OnTimerUpdateEvent OnTimerUpdate;

    public void Awake()
    {
        Instance = this;
    }

    public void Start ()
    {
        // With the defaults this gives 900 seconds for each life.
        waitingTimeForNewLife = (totalTimeForRestLifeMin * 60) + totalTimeForRestLifeSec;
    }

    public void Update()
    {
        // This is the same readiness test as the guard in StartTimer, so a deferred start only
        // runs once that guard would pass.
        if (KawaiiDataManager.Instance != null && KawaiiDataManager.Instance.IsLoaded && ServerTime.Now != DateTime.MinValue && waitingTimeForNewLife != -1f)
        {
            if (timerPending)
            {
                // Cleared before the call so the deferred start runs once; with the readiness test
                // already passed, StartTimer will not set it again.
                timerPending = false;
                StartTimer();
            }

            if (timerRunning)
            {
                updateTimer();
            }
        }
    }

    public void StartTimer()
    {
        // When the timer is already running, a call only reschedules the notification, for example
        // after the life count has changed elsewhere.
        if (timerRunning)
        {
            scheduleLivesFullNotification();
            return;
        }

        // Any missing dependency defers the start to Update instead of failing.
        if (KawaiiDataManager.Instance == null || !KawaiiDataManager.Instance.IsLoaded || ServerTime.Now == DateTime.MinValue || waitingTimeForNewLife == -1f)
        {
            timerPending = true;
            return;
        }

        // At or above CapOfLife nothing happens and the timer stays stopped.
        if (KawaiiDataManager.Instance.Lifes < InitScript.Instance.CapOfLife)
        {
            // Offline catch-up: if enough time has passed since DateOfExit to cover every missing
            // life, all lives are restored at once and no countdown starts.
            if (waitedCompleteWaitingTime())
            {
                InitScript.Instance.RestoreAllLifes();
                cancelLivesFullNotifications();
                timerRunning = false;
            }
            else
            {
                // An existing deadline is kept, so a restart resumes the saved countdown.
                // DateTime.MinValue means no deadline is set, and only then is a fresh one of now
                // plus one wait period stored.
                if (KawaiiDataManager.Instance.NewLifeAvailableTime == DateTime.MinValue)
                {
                    KawaiiDataManager.Instance.NewLifeAvailableTime = ServerTime.Now.AddSeconds(waitingTimeForNewLife);
                }

                scheduleLivesFullNotification();
                timerRunning = true;
            }
        }
    }

    public void StopTimer()
    {
        // Clearing the deadline to MinValue makes the next StartTimer set a fresh one. Listeners
        // are then told the lives are full.
        timerRunning = false;
        cancelLivesFullNotifications();
        KawaiiDataManager.Instance.NewLifeAvailableTime = DateTime.MinValue;

        if(OnTimerUpdate != null)
        {
            OnTimerUpdate(true, 0, 0);
        }
    }

    private bool waitedCompleteWaitingTime()
    {
        // Needs strictly more than one wait per missing life; e.g. cap 5, lives 2, wait 900 s
        // requires over 2700 s since DateOfExit.
        if (ServerTime.Now.Subtract(KawaiiDataManager.Instance.DateOfExit).TotalSeconds > waitingTimeForNewLife * (InitScript.Instance.CapOfLife - KawaiiDataManager.Instance.Lifes))
        {
            return true;
        }

        return false;
    }

    private void updateTimer()
    {
        // Negative or zero once the stored deadline has passed.
        TimeSpan timeLeft = KawaiiDataManager.Instance.NewLifeAvailableTime - ServerTime.Now;

        if (timeLeft.TotalSeconds > 0)
        {
            updateTimerText(timeLeft);
        }
        else
        {
            // One life is added per expired deadline. The next deadline is measured from the
            // current server time, not from the old deadline.
            InitScript.Instance.AddLife(1);

            if (KawaiiDataManager.Instance.Lifes < InitScript.Instance.CapOfLife)
            {
                KawaiiDataManager.Instance.NewLifeAvailableTime = ServerTime.Now.AddSeconds(waitingTimeForNewLife);
                scheduleLivesFullNotification();
            }
            else
            {
                // Reaching the cap stops the timer, which clears the deadline and reports full to
                // listeners.
                StopTimer();
            }
        }
    }

    private void updateTimerText(TimeSpan timeLeft)
    {
        // e.g. 754 seconds left is reported as 12 minutes and 34 seconds; a span of an hour or
        // more would lose its hours, which a 900-second wait does not reach.
        if (KawaiiDataManager.Instance.Lifes < InitScript.Instance.CapOfLife)
        {
            int minutes = timeLeft.Minutes;
            int seconds = timeLeft.Seconds;

            if(OnTimerUpdate != null)
            {
                OnTimerUpdate(false, minutes, seconds);
            }
        }
        else
        {
            if (OnTimerUpdate != null)
            {
                OnTimerUpdate(true, 0, 0);
            }
        }
    }

    private void scheduleLivesFullNotification()
    {
        // The preference defaults to 1, so notifications stay on unless 0 is stored; turning them
        // off also cancels any pending one.
        if (PlayerPrefs.GetInt("ShouldShowPushNotifications", 1) == 0)
        {
            cancelLivesFullNotifications();
            return;
        }

        // Starts from the time left until the next life.
        TimeSpan timeUntilFullLife = KawaiiDataManager.Instance.NewLifeAvailableTime - ServerTime.Now;

        // Uses a fixed 4, not CapOfLife, and adds one full wait for each life below 4. For
        // example, 1 life with 300 s left gives 300 + 3 × 900 = 3000 s; with 4 or more lives only
        // the time to the next life is used.
        if (KawaiiDataManager.Instance.Lifes < 4)
        {
            float missingLifeTime = (4 - KawaiiDataManager.Instance.Lifes) * waitingTimeForNewLife;
            timeUntilFullLife = timeUntilFullLife.Add(TimeSpan.FromSeconds(missingLifeTime));
        }
        // Every platform other than Android, the editor included, takes the iOS path.
        if (Application.platform == RuntimePlatform.Android)
            scheduleLivesFullNotificationAndroid(timeUntilFullLife);
        else
            scheduleLivesFullNotificationIOS(timeUntilFullLife);

        Debug.LogError("SCHEDULED LIFE NOTIFICATION IN: " + timeUntilFullLife);
    }

    private void scheduleLivesFullNotificationAndroid(TimeSpan timeUntilFullLife)
    {
        // Cancels first, so rescheduling replaces the earlier notification rather than stacking
        // another.
        cancelLivesFullNotificationsAndroid();

        // The delay is the computed time until full. Each call takes a fresh Id from
        // NotificationIdHandler and requests exact timing.
        NotificationParams parameters = new NotificationParams
        {
            Id = NotificationIdHandler.GetNotificationId(),
            Delay = timeUntilFullLife,
            Title = "A full set of lives is waiting for you!",
            Message = "Tap to continue your adventure!",
            Ticker = "A full set of lives is waiting for you!",
            Sound = false,
            Vibrate = true,
            Vibration = new int[] { 500, 500 },
            Light = true,
            LightOnMs = 1000,
            LightOffMs = 1000,
            LightColor = Color.green,
            SmallIcon = NotificationIcon.Heart,
            SmallIconColor = new Color(0, 0.5f, 0),
            LargeIcon = "app_icon",
            ExecuteMode = NotificationExecuteMode.Exact,
        };

        NotificationManager.SendCustom(parameters);
    }

    private void scheduleLivesFullNotificationIOS(TimeSpan timeUntilFullLife)
    {
    }

    /// <summary>
    /// Routes by platform in the same way as scheduling, so Android cancels through
    /// NotificationManager.CancelAll.
    /// </summary>
    private void cancelLivesFullNotifications()
    {
        if (Application.platform == RuntimePlatform.Android)
            cancelLivesFullNotificationsAndroid();
        else
            cancelLivesFullNotificationsIOS();

        Debug.LogError("CANCELLED LIFE NOTIFICATIONS");
    }

    private void cancelLivesFullNotificationsAndroid()
    {
        NotificationManager.CancelAll();
    }

    private void cancelLivesFullNotificationsIOS()
    {

    }
}

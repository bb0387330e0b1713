using System;
using UnityEngine;
using SmartLocalization;
using TMPro;

/// <summary>
/// GUI events for the fortune wheel related user interfaces.
/// </summary>
public class GUIEventsFortuneWheel : MonoBehaviour {

    /// <summary>
    /// The FoxWheel GameObject (UI with fortune wheel graphics).
    /// </summary>
    public GameObject FoxWheel;
    /// <summary>
    /// The fortune wheel timer object/UI containing timer and spinning button.
    /// </summary>
    public GameObject TimerObject;
    /// <summary>
    /// The fortune/ speical wheel header text.
    /// </summary>
    public TextMeshProUGUI Header;
    /// <summary>
    /// The ParticleSystem GameObject (for fortune wheel).
    /// </summary>
    public GameObject ParticleSystem;
    /// <summary>
    /// Text component for displaying the timer hours (normal wheel).
    /// </summary>
    public TextMeshProUGUI TimerHours;
    /// <summary>
    /// Text component for displaying the timer mins (normal wheel).
    /// </summary>
    public TextMeshProUGUI TimerMins;
    /// <summary>
    /// Text component for displaying the timer secs (normal wheel).
    /// </summary>
    public TextMeshProUGUI TimerSecs;
    /// <summary>
    /// Text component for displaying the timer hours (special wheel).
    /// </summary>
    public TextMeshProUGUI WheelTimerHours;
    /// <summary>
    /// Text component for displaying the timer mins (special wheel).
    /// </summary>
    public TextMeshProUGUI WheelTimerMins;
    /// <summary>
    /// Text component for displaying the timer secs (special wheel).
    /// </summary>
    public TextMeshProUGUI WheelTimerSecs;
    /// <summary>
    /// Flag indicating if the normal state (when a free spin is running) UI is already set.
    /// </summary>
    private bool normalUISet = false;
    /// <summary>
    /// Timestamp when the timer UI was last updated.
    /// </summary>
    private DateTime timerLastUpdated = ServerTime.Now;

    /// <summary>
    ///  Update is called once per frame
    /// </summary>
    public void Update()
    {
        // check for unset reference
        if (FortuneWheelController.Instance != null)
        {
            // check for normal fortune wheel
            if (FortuneWheelController.Instance.WheelState == FortuneWheelState.TimerRunning)
            {
                // check for not again refreshed timer
                TimeSpan timeLeft = FortuneWheelController.Instance.FreeSpinAvailableTime - ServerTime.Now;
                // Runs only while time remains. At zero or below, the else branch moves the state
                // to FreeSpinAvailable, so this branch stops running.
                if (timeLeft.TotalSeconds > 0)
                {
                    // timer running
                    if (!this.normalUISet)
                    {
                        // The panel is set up once per timer phase, not on every frame. The flag
                        // is cleared when the free spin shows or the connection drops, so the next
                        // timer phase sets the panel up again.
                        this.showNormalSpinUI();
                        this.normalUISet = true;
                    }

                    // Refresh the timer
                    if (ServerTime.Now > this.timerLastUpdated.AddSeconds(1))
                    {
                        // Text refreshes at most about once per second of server time, while
                        // timeLeft is still computed every frame. timerLastUpdated starts at
                        // creation time, so the first refresh comes more than a second after the
                        // component is created.
                        this.updateTimer(timeLeft);
                        this.timerLastUpdated = ServerTime.Now;
                    }
                }
                else
                {
                    // Timer expired => Init spin/ show special wheel UI and indicator
                    FortuneWheelController.Instance.WheelState =  FortuneWheelState.FreeSpinAvailable;
                    // Runs once per expiry, because the state has just left TimerRunning. Update
                    // will not reach this branch again until the state is set back.
                    this.showFreeSpinUI();
                }

            } else if (FortuneWheelController.Instance.WheelState == FortuneWheelState.NoConnection)
            {
                // Lost connection while workin with the wheel => display no conn message, do not show the timer
                Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.FortuneWheelHeaderWithTime);
                // Clearing the flag makes showNormalSpinUI run again when the timer resumes.
                this.TimerObject.SetActive(false);
                this.normalUISet = false;
            }
        }                         
    }

    /// <summary>
    /// Opens the fortune wheel.
    /// </summary>
    public void OpenFortuneWheel()
    {
        this.FoxWheel.SetActive(true);
    }

    /// <summary>
    /// Updates the timer UI for fortune wheel (display).
    /// </summary>
    /// <param name="timeLeft">The time left (in hours, min, sec).</param>
    private void updateTimer(TimeSpan timeLeft)
    {
        // Set timer (per text component)
        TimerHours.text = string.Format("{0:D2}", timeLeft.Hours);
        // TimeSpan.Hours is only the hours part (0 to 23), so days never show. D2 pads single
        // digits, e.g. 5 becomes "05".
        TimerMins.text = string.Format("{0:D2}", timeLeft.Minutes);
        TimerSecs.text = string.Format("{0:D2}", timeLeft.Seconds);

        // Set timer (per text component)
        WheelTimerHours.text = string.Format("{0:D2}", timeLeft.Hours);
        // Both wheel screens get the same values so they stay in step.
        WheelTimerMins.text = string.Format("{0:D2}", timeLeft.Minutes);
        WheelTimerSecs.text = string.Format("{0:D2}", timeLeft.Seconds);
    }

    /// <summary>
    /// Shows the timer button.
    /// </summary>
    private void showNormalSpinUI()
    {
        this.Header.gameObject.SetActive(false); // free spin header extra option
        this.TimerObject.SetActive(true);
        this.ParticleSystem.SetActive(false);
    }

    /// <summary>
    /// Shows the spin button graphic (free spin available).
    /// </summary>
    private void showFreeSpinUI()
    {
        // The controller enables the free spin before the panels switch over.
        FortuneWheelController.Instance.EnableFreeSpin();
        Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.FortuneWheelHeaderWithoutTime);
        this.Header.gameObject.SetActive(true);
        this.TimerObject.SetActive(false);  // deactivate the timer panel

        // show star particles
        this.ParticleSystem.SetActive(true);

        // reset flag
        this.normalUISet = false;
    }
}

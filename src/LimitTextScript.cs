/*
 * Each frame shows the level's remaining limit as a move count or as mm:ss time. It turns the text
 * red and plays a warning sound when the limit runs low.
 */
using TMPro;
using UnityEngine;

using UnityEngine.UI;

public class LimitTextScript : MonoBehaviour
{
    /// <summary>
    /// Time.time of the last timeOut sound; reset to 0 on each enable.
    /// </summary>
    float lastTime;
    /// <summary>
    /// True once the low-moves alert has played, so it sounds once each time the count drops to 5
    /// or fewer.
    /// </summary>
    bool alert;

    public TextMeshProUGUI LimitText;

    public void OnEnable()
    {
        lastTime = 0;
        alert = false;
    }

    public void Update()
    {
        if (LevelManager.Instance.limitType == LIMIT.MOVES)
        {
            LimitText.text = LevelManager.Instance.Limit.ToString();
            LimitText.transform.localScale = Vector3.one;

            if (LevelManager.Instance.Limit <= 5)
            {
                LimitText.color = new Color(216f/255f, 0, 0);

                if (!alert)
                {
                    alert = true;
                    SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.alert);
                }
            }
            else
            {
                alert = false;
                LimitText.color = Color.white;
            }
        }
        else
        {
            // For example, 95 gives minutes 1 and seconds 35, shown as 01:35.
            int minutes = Mathf.FloorToInt(LevelManager.Instance.Limit / 60f);
            int seconds = Mathf.FloorToInt(LevelManager.Instance.Limit - minutes * 60);

            LimitText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
            LimitText.transform.localScale = Vector3.one * .68f;

            // Turns red only while the game is playing; the sound repeats at most once every 30
            // seconds of Time.time.
            if (LevelManager.Instance.Limit <= 30 && LevelManager.Instance.gameStatus == GameState.Playing)
            {
                LimitText.color = new Color(216f / 255f, 0, 0);

                if (lastTime + 30f < Time.time)
                {
                    lastTime = Time.time;
                    SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.timeOut);
                }
            }
            else
            {
                LimitText.color = Color.white;
            }
        }
    }

}

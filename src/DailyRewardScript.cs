/*
 * Marks one day entry as claimed or pending by setting its background, day label and every reward
 * image to alpha 1 or 0.39; DOFade with zero duration applies the alpha at once.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardScript : MonoBehaviour
{
    public Image Background;
    public Image[] RewardImages;
    public TextMeshProUGUI DayText;
    public void SetRewardReached()
    {
        Background.DOFade(1f, 0f);
        DayText.DOFade(1f, 0f);

        foreach (Image rewardimage in RewardImages)
        {
            rewardimage.DOFade(1f, 0f);
        }
    }

    public void SetRewardPending()
    {
        Background.DOFade(0.39f, 0f);
        DayText.DOFade(0.39f, 0f);

        foreach (Image rewardimage in RewardImages)
        {
            rewardimage.DOFade(0.39f, 0f);
        }
    }
}

/*
 * Fills the pre-fail offer panel from the current level each time it is enabled, showing the
 * continue cost, a localized target description, move or time icons for both buttons, and an ad
 * offer section.
 */
using UnityEngine;
using System;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class PreFailed : MonoBehaviour
{
    public Sprite[] buyIcons;
    public Sprite[] videoIcons;
    public GameObject TapjoyContent;
    public Image MovesImage;
    public Image VideoButtonImage;
    public TextMeshProUGUI Price;
    public TextMeshProUGUI TargetDescription;

    void OnEnable()
    {
        // The cost comes from the manager each time the panel opens, so changes between failures
        // are picked up.
        Price.text = LevelManager.Instance.FailedCost.ToString();
        TargetDescription.text = getTargetDescription();
        // A limit that is neither moves nor time leaves both button sprites as they were.
        if (LevelManager.Instance.limitType == LIMIT.MOVES)
        {
            MovesImage.sprite = buyIcons[0];
            VideoButtonImage.sprite = videoIcons[0];
        }
        else if (LevelManager.Instance.limitType == LIMIT.TIME)
        {
            MovesImage.sprite = buyIcons[1];
            VideoButtonImage.sprite = videoIcons[1];
        }

        // The ad offer appears only when that ad is ready and this level has not yet used extra
        // moves from an ad.
        if (InitScript.Instance.IsAdReady(AdType.TapjoyNoReward) && LevelManager.Instance.UsedExtraMovesFromAd == false) {
            this.TapjoyContent.SetActive(true);
        } else {
            this.TapjoyContent.SetActive(false);
        }
    }

    string getTargetDescription()
    {
        if (LevelManager.Instance.target == Target.SCORE)
        {
            // Wraps the one-star score threshold between two localized phrases.
            return SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.TargetDescScore1) + LevelManager.Instance.star1+ SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.TargetDescScore2);
        }
        else if (LevelManager.Instance.target == Target.BLOCKS)
        {
            return SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.TargetDescAllBlocks);
        }
        else if (LevelManager.Instance.target == Target.INGREDIENT)
        {
            return SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.TargetDescIngredients);
        }
        else if (LevelManager.Instance.target == Target.COLLECT)
        {
            return SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.TargetDescItems);
        }

        // Any other target gets an empty description.
        return String.Empty;
    }
}

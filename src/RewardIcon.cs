/*
 * Fills a reward popup's icon and header text from localized strings looked up through the
 * LanguageManager. Each public setter builds one header sentence for a kind of reward: an
 * after-game booster, a wheel prize chosen by slot number, a restored life or coins. Where the
 * German sentence needs a closing fragment after the item, the code reads the language saved in
 * PlayerPrefs under ChoosenLanguage, defaulting to en, and appends that fragment only for de. The
 * two private builders hold the shared wheel sentence shapes.
 */
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardIcon : MonoBehaviour
{
    public TextMeshProUGUI Header;
    /// <summary>
    /// Indexed directly by SetIconSprite, so callers must pass an index within the array's length
    /// or the lookup throws.
    /// </summary>
    public Sprite[] sprites;
    public Image icon;

    public void SetIconSprite(int i)
    {
        this.icon.sprite = sprites[i];
    }

    /// <summary>
    /// Every booster kind uses the same shape: the first reward fragment, the quantity, a space,
    /// the item's name, then the second fragment. A BoostType with no case leaves the header
    /// unchanged.
    /// </summary>
    public void SetHeaderTextGameReward(BoostType rewardType, int quantity)
    {
        switch (rewardType)
        {
            case BoostType.Bomb:
                // For quantity 3 the text reads fragment one, then 3, a space, the localized bomb
                // name and fragment two, with no spaces added around the fragments.
                this.Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardAfterGame1) + quantity + " " + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericBomb) + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardAfterGame2);
                break;
            case BoostType.Colorful_bomb:
                this.Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardAfterGame1) + quantity + " " + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericColorfulBomb) + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardAfterGame2);
                break;
            case BoostType.ExtraMoves:
                this.Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardAfterGame1) + quantity + " " + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericExtraMoves) + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardAfterGame2);
                break;
            case BoostType.ExtraTime:
                this.Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardAfterGame1) + quantity + " " + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericExtraTime) + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardAfterGame2);
                break;
            case BoostType.Hand:
                this.Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardAfterGame1) + quantity + " " + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericHand) + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardAfterGame2);
                break;
            case BoostType.Packages:
                this.Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardAfterGame1) + quantity + " " + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericPackage) + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardAfterGame2);
                break;
            case BoostType.Random_color:
                this.Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardAfterGame1) + quantity + " " + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericRandomColor) + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardAfterGame2);
                break;
            case BoostType.Stripes:
                this.Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardAfterGame1) + quantity + " " + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericStripes) + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardAfterGame2);
                break;
        }
    }
    
    /// <summary>
    /// i is a wheel slot number; slots 3 to 8, 10 and 11 are item prizes, 9 is lives, 2 is the
    /// jackpot, and any other value, such as 0 or 1, leaves the header unchanged.
    /// </summary>
    public void SetHeaderTextFoxWheel(int i, int quantity)
    {
        switch (i)
        {
            case 2:
                // Only German appends the closing wheel fragment after the jackpot name; other
                // languages end with it.
                if (PlayerPrefs.GetString("ChoosenLanguage", "en") == "de")
                {
                    this.Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardViewWheel1) + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericThe) + " " + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericJackpot) + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardViewWheel2WithoutItem);
                }
                else
                {
                    this.Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardViewWheel1) + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericThe) + " " + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericJackpot);
                }

                break;
            case 3:
                this.Header.text = buildFoxWheelBoosterSentence(MCLocalizeKeys.GenericBomb, quantity);
                break;
            case 4:
                this.Header.text = buildFoxWheelBoosterSentence(MCLocalizeKeys.GenericPackage, quantity);
                break;
            case 5:
                this.Header.text = buildFoxWheelBoosterSentence(MCLocalizeKeys.GenericExtraTime, quantity);
                break;
            case 6:
                this.Header.text = buildFoxWheelBoosterSentence(MCLocalizeKeys.GenericRandomColor, quantity);
                break;
            case 7:
                this.Header.text = buildFoxWheelBoosterSentence(MCLocalizeKeys.GenericHand, quantity);
                break;
            case 8:
                this.Header.text = buildFoxWheelBoosterSentence(MCLocalizeKeys.GenericExtraMoves, quantity);
                break;
            case 9:
                // Lives go through the special builder, which ignores singular and plural and
                // drops the closing fragment outside German.
                this.Header.text = buildFoxWheelSpecialSentence(MCLocalizeKeys.GenericLifes, quantity, PlayerPrefs.GetString("ChoosenLanguage", "en"));
                break;
            case 10:
                this.Header.text = buildFoxWheelBoosterSentence(MCLocalizeKeys.GenericColorfulBomb, quantity);
                break;
            case 11:
                this.Header.text = buildFoxWheelBoosterSentence(MCLocalizeKeys.GenericStripes, quantity);
                break;
        }
    }

    public void SetHeaderTextRestoreLife()
    {
        // A single fixed localized line with no quantity in it.
        this.Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardRestore1Life); 
    }

    public void SetHeaderTextCoins(int quantity)
    {
        // German coin text needs the second coin fragment after the word for coins; other
        // languages stop at it.
        if (PlayerPrefs.GetString("ChoosenLanguage", "en") == "de")
        {
            this.Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardCoins1) + quantity + " " + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericCoins) + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardCoins2);
        }
        else
        {
            this.Header.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardCoins1) + quantity + " " + LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericCoins);
        }
    }

    /// <summary>
    /// Builds wheel fragment one, the quantity, then the item name in double quotes, and picks the
    /// singular closing fragment only when quantity is exactly 1; 0, 2 or a negative count all take
    /// the plural.
    /// </summary>
    private string buildFoxWheelBoosterSentence(string itemWonKey, int quantity)
    {
        // With quantity 2 and an item name X, the middle reads 2 "X" and the plural fragment
        // follows.
        string retVal = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardViewWheel1) + quantity + " \"" + LanguageManager.Instance.GetTextValue(itemWonKey) + "\"";
        if (quantity == 1)
        {
            retVal += LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardViewWheel2Singular);
        }
        else
        {
            retVal += LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardViewWheel2Plural);
        }
        return retVal;
    }

    /// <summary>
    /// Unlike the booster builder, this one does not quote the item name and chooses its ending by
    /// the language argument instead of by quantity.
    /// </summary>
    private string buildFoxWheelSpecialSentence(string itemWonKey, int quantity, string language)
    {
        if (language == "de")
        {
            return LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardViewWheel1) + quantity + " " + LanguageManager.Instance.GetTextValue(itemWonKey) +
                LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardViewWheel2WithoutItem);
        }
        else
        {
            return LanguageManager.Instance.GetTextValue(MCLocalizeKeys.RewardViewWheel1) + quantity + " " + LanguageManager.Instance.GetTextValue(itemWonKey);
        }
    }

}

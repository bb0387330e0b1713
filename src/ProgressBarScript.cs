/*
 * Fills three star-segment images in order as the score rises toward three star thresholds;
 * InitBar must set the thresholds before UpdateDisplay is called, and Instance points at the most
 * recently enabled bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarScript : MonoBehaviour {

    public static ProgressBarScript Instance;
    public Image[] Sliders;
    public GameObject[] stars;

    private int scoreStar1;
    private int scoreStar2;
    private int scoreStar3;
    

    public void OnEnable()
    {
        Instance = this;
    }

    public void InitBar(int star1, int star2, int star3)
    {
        scoreStar1 = star1;
        scoreStar2 = star2;
        scoreStar3 = star3;
        ResetBar();
    }

    public void ResetBar()
    {
        Sliders[0].fillAmount = 0;
        Sliders[1].fillAmount = 0;
        Sliders[2].fillAmount = 0;
    }

    public void UpdateDisplay(int score)
    {
        if (score <= scoreStar1)
        {
            Sliders[0].fillAmount = (float)score / scoreStar1;
        }
        else if (score <= scoreStar2)
        {
            Sliders[0].fillAmount = 1;
            // Example with thresholds 100, 200, 300 and score 150: segment one is full and segment
            // two is (150-100)/(200-100) = 0.5.
            Sliders[1].fillAmount = (float)(score - scoreStar1) / (scoreStar2 - scoreStar1);
        }
        else
        {
            Sliders[0].fillAmount = 1;
            Sliders[1].fillAmount = 1;
            Sliders[2].fillAmount = (float)(score - scoreStar2) / (scoreStar3 - scoreStar2);
        }
    }
}

/*
 * Pages through tutorial screens, pairing the sprite at index n with the localized text under key
 * Tutorial followed by n, such as Tutorial2 for page 2, and toggles the Next and Back buttons at
 * the first and last page.
 */
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {

    public Sprite[] sprites;
    public Image image;
    public Button NextButton;
    public Button BackButton;
    public TextMeshProUGUI InfoText;
    private int pageIndex = 0;

    // Use this for initialization
   
    public void OnEnable()
    {

        // Each opening starts at page 0 with its image, Next on and Back off.
        pageIndex = 0;
        SetImage();
        NextButton.interactable = true;
        BackButton.interactable = false;


    }

    public void Next()
    {
        pageIndex++;
        // Clamping keeps the index inside the sprite array even if Next is pressed on the last
        // page; with 4 sprites the index stops at 3.
        pageIndex = Mathf.Clamp(pageIndex, 0, sprites.Length-1);
        SetImage();
        if (pageIndex == sprites.Length - 1)
        {
            NextButton.interactable = false;
            BackButton.interactable = true;
        } else
        {
            BackButton.interactable = true;
        }

    }

    public void Back()
    {
        pageIndex--;
        pageIndex = Mathf.Clamp(pageIndex, 0, sprites.Length - 1);
        SetImage();
        if (pageIndex == 0)
        {
            BackButton.interactable = false;
            NextButton.interactable = true;
        }
        else
        {
            NextButton.interactable = true;
        }
    }

    private void SetImage()
    {
        InfoText.text = LanguageManager.Instance.GetTextValue("Tutorial" + pageIndex);
        image.sprite = sprites[pageIndex];
        // Resizes the image to each sprite's native size.
        image.SetNativeSize();
    }
}

/*
 * Shows the stored OpenLevel value on each enable, or 0 if it is not set.
 */
using TMPro;
using UnityEngine;

public class LevelTextScript : MonoBehaviour {
    public TextMeshProUGUI LevelText;

    public void OnEnable()
    {
        LevelText.text = PlayerPrefs.GetInt("OpenLevel").ToString();
    }
}

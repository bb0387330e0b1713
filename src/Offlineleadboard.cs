/*
 * Shows the saved score of the open level while enabled and clears it on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class Offlineleadboard : MonoBehaviour {
    private Text label;

    public Offlineleadboard()
    {

    }

    private void OnEnable()
    {
        this.label = transform.Find("Slot").Find("Score").GetComponent<Text>();
        // Reads key Score plus the OpenLevel value, default 1, e.g. Score3.
        label.text = String.Empty+PlayerPrefs.GetInt("Score" + PlayerPrefs.GetInt("OpenLevel", 1));
    }
    private void OnDisable()
    {
        this.label.text = string.Empty;
    }
}

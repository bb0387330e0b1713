/*
 * Shows the life refill countdown or a localized full message, listening to the timer only while
 * enabled.
 */
using UnityEngine;
using System;
using TMPro;


public class LIFESAddCounter : MonoBehaviour 
{

	public TextMeshProUGUI		Text;

	public void OnEnable ()
	{
		LifeTimeManagerScript.Instance.OnTimerUpdate += this.onTimerUpdate;
	}

	public void OnDisable ()
	{
		LifeTimeManagerScript.Instance.OnTimerUpdate -= this.onTimerUpdate;
	}

	private void onTimerUpdate (bool isFull, int minutes, int seconds)
	{
		if (isFull) {
			Text.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.LifesFull);
		} else {
			// Pads both parts to two digits, so 5 minutes 7 seconds shows as 05:07.
			Text.text = String.Empty + string.Format ("{0:00}:{1:00}", minutes, seconds);
		}
	}
}

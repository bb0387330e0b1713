/*
 * Sets the canvas scaler's width-height match once, in Awake, for unusually tall screens.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class KawaiiCanvasScaler : MonoBehaviour {

	public CanvasScaler ScalerObject;
	public float WeirdResolutionMatch = 0.4f;

	public void Awake () {
		
		float aspectRatio = ((float)Screen.height / Screen.width);

		// For example, 2672/1440 rounds to 1.86, below 2, which is why that resolution has its own
		// test.
		aspectRatio = (float)Math.Round(aspectRatio, 2);

		if (Screen.width == 1440 && Screen.height == 2672) {
			ScalerObject.matchWidthOrHeight = WeirdResolutionMatch;
		}
		else if (aspectRatio >= 2f) {
			ScalerObject.matchWidthOrHeight = WeirdResolutionMatch;
		}
	}
}

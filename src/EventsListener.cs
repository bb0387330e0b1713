/*
 * Sends analytics custom events: LevelProgression with a level number when asked, and BuyGems with
 * quantity and source whenever InitScript raises OnBuyGems while this component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Sends the game's analytics events: level progression and gem purchases.
/// </summary>
public class EventsListener : MonoBehaviour
{
	public static EventsListener Instance;

	public void Awake()
	{
		Instance = this;
	}

	public void OnEnable()
	{
		InitScript.OnBuyGems += onBuyGems;
	}

	public void OnDisable()
	{
		// The static event keeps its handlers, so without this a disabled or destroyed listener
		// would still be called.
		InitScript.OnBuyGems -= onBuyGems;
	}

	public void TrackLevelProgression(int level)
	{
		Analytics.CustomEvent("LevelProgression", new Dictionary<string, object>
		{
			{ "level", level }
		});
	}

	private void onBuyGems(int quantity, MCBuyGemsSource buySource)
	{
		Analytics.CustomEvent("BuyGems", new Dictionary<string, object>
		{
			{ "quantity", quantity },
			{ "source", buySource.ToString() }
		});
	}
}

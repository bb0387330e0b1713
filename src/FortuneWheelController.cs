using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the fortune wheel's state, price, sectors and UI references. FortuneWheelManager does the
/// spinning and hands the results back here.
/// </summary>
public class FortuneWheelController : MonoBehaviour
{
	public static FortuneWheelController Instance;

	public FortuneWheelManager FortuneWheelManager;

	// UI
	public GameObject CloseButton;
	public GameObject ResetChainLevelObject;
	public Slider ChainProgress;
	public TMPro.TextMeshProUGUI ChainLevelText;

	/// <summary>
	/// Gems for the next paid spin. A field, because FortuneWheelManager writes it through out.
	/// </summary>
	public int SpinPrice;
	/// <summary>
	/// Price of a paid spin at chain level 0, after the chain was reset.
	/// </summary>
	public int StartingPrice = 15;

	[HideInInspector]
	public FortuneWheelState WheelState;
	/// <summary>
	/// When the next free spin comes. MinValue while unknown (only paid spins then).
	/// </summary>
	[HideInInspector]
	public DateTime FreeSpinAvailableTime = DateTime.MinValue;

	/// <summary>
	/// The ten sectors in wheel order; sector i has Id i+1.
	/// </summary>
	[HideInInspector]
	public List<FortuneOption> WheelOptions;

	// A free spin comes this long after the last one.
	private const int freeSpinIntervalHours = 24;

	public void Awake()
	{
		Instance = this;
		SpinPrice = StartingPrice;

		// Chance is the weight in the winner draw (here they add up to 100); Qty0 to Qty5 are the
		// prizes at chain levels 0 to 5. The jackpot's prize is fixed (FortuneWheelManager), so its
		// quantity only counts as one win.
		WheelOptions = new List<FortuneOption>()
		{
			new FortuneOption { Id = 1, Type = FortuneType.Special, Name = "Jackpot", Chance = 1f, Qty0 = 1, Qty1 = 1, Qty2 = 1, Qty3 = 1, Qty4 = 1, Qty5 = 1 },
			new FortuneOption { Id = 2, Type = FortuneType.Booster, Name = "Bomb", Chance = 12f, Qty0 = 1, Qty1 = 1, Qty2 = 2, Qty3 = 2, Qty4 = 3, Qty5 = 3 },
			new FortuneOption { Id = 3, Type = FortuneType.Booster, Name = "Packages", Chance = 12f, Qty0 = 1, Qty1 = 1, Qty2 = 2, Qty3 = 2, Qty4 = 3, Qty5 = 3 },
			new FortuneOption { Id = 4, Type = FortuneType.Booster, Name = "ExtraTime", Chance = 10f, Qty0 = 1, Qty1 = 1, Qty2 = 2, Qty3 = 2, Qty4 = 3, Qty5 = 3 },
			new FortuneOption { Id = 5, Type = FortuneType.Booster, Name = "Random_color", Chance = 10f, Qty0 = 1, Qty1 = 1, Qty2 = 2, Qty3 = 2, Qty4 = 3, Qty5 = 3 },
			new FortuneOption { Id = 6, Type = FortuneType.Booster, Name = "Hand", Chance = 8f, Qty0 = 1, Qty1 = 1, Qty2 = 1, Qty3 = 2, Qty4 = 2, Qty5 = 3 },
			new FortuneOption { Id = 7, Type = FortuneType.Booster, Name = "ExtraMoves", Chance = 12f, Qty0 = 1, Qty1 = 1, Qty2 = 2, Qty3 = 2, Qty4 = 3, Qty5 = 3 },
			new FortuneOption { Id = 8, Type = FortuneType.Reward, Name = "Lifes", Chance = 10f, Qty0 = 1, Qty1 = 1, Qty2 = 2, Qty3 = 2, Qty4 = 3, Qty5 = 5 },
			new FortuneOption { Id = 9, Type = FortuneType.Booster, Name = "Colorful_bomb", Chance = 10f, Qty0 = 1, Qty1 = 1, Qty2 = 1, Qty3 = 2, Qty4 = 2, Qty5 = 3 },
			new FortuneOption { Id = 10, Type = FortuneType.Booster, Name = "Stripes", Chance = 15f, Qty0 = 1, Qty1 = 1, Qty2 = 2, Qty3 = 2, Qty4 = 3, Qty5 = 3 },
		};
	}

	/// <summary>
	/// Draws the winning sector, each with a probability of its Chance over the sum of all chances.
	/// </summary>
	public FortuneOption GetWinnerOptionByChance()
	{
		float totalChance = 0f;
		foreach (FortuneOption option in WheelOptions)
		{
			totalChance += option.Chance;
		}

		float draw = UnityEngine.Random.Range(0f, totalChance);
		foreach (FortuneOption option in WheelOptions)
		{
			if (draw < option.Chance)
			{
				return option;
			}
			draw -= option.Chance;
		}

		// Only reached when the draw hits the very top of the range.
		return WheelOptions[WheelOptions.Count - 1];
	}

	/// <summary>
	/// Hands the winning sector (1-based Id) and quantity to the wheel, which stops on it.
	/// </summary>
	public void WinnerServerResponseParse(int id, int quantity)
	{
		FortuneWheelManager.SetWinData(id, quantity);
	}

	/// <summary>
	/// Sets when the next free spin comes, from the last free spin's time. The state becomes
	/// TimerRunning: GUIEventsFortuneWheel counts down and moves it to FreeSpinAvailable once the
	/// time has come (on its next Update when it has already passed), enabling the free spin.
	/// </summary>
	public void GetRestoreTime()
	{
		FreeSpinAvailableTime = KawaiiDataManager.Instance.LastFreeSpinTime.AddHours(freeSpinIntervalHours);
		WheelState = FortuneWheelState.TimerRunning;

		// The wheel may have been set up before the time was known: show its timer and paid spin.
		if ((FreeSpinAvailableTime - ServerTime.Now).TotalSeconds > 0)
		{
			FortuneWheelManager.EnableNormalSpins();
		}
	}

	public void EnableFreeSpin()
	{
		FortuneWheelManager.EnableFreeSpin();
	}
}

using System;
using UnityEngine;

/// <summary>
/// The level map. Its children "Level1", "Level2"... are the level markers; each has the stars
/// "Star1" to "Star3" and a "Lock" sign as children.
/// </summary>
public class LevelsMap : MonoBehaviour
{
	public static LevelsMap Instance;
	public static event EventHandler<LevelReachedEventArgs> LevelSelected;

	private IMapProgressManager mapProgressManager = new PlayerPrefsMapProgressManager();

	public void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Shows the stars won on each level and locks the levels past the highest reached.
	/// </summary>
	public void Reset()
	{
		int latestReachedLevel = GetLastestReachedLevel();

		foreach (Transform marker in transform)
		{
			// Other children of the map (e.g. avatars) are not markers.
			if (!marker.name.StartsWith("Level"))
			{
				continue;
			}

			int number = int.Parse(marker.name.Replace("Level", string.Empty));
			int stars = mapProgressManager.LoadLevelStarsCount(number);
			for (int i = 1; i <= 3; i++)
			{
				marker.Find("Star" + i).gameObject.SetActive(i <= stars);
			}
			marker.Find("Lock").gameObject.SetActive(number > latestReachedLevel);
		}
	}

	public int GetLastestReachedLevel()
	{
		return KawaiiDataManager.Instance.LatestReachedLevel;
	}

	/// <summary>
	/// Called by a marker's button with its level number. A locked level is reported too.
	/// </summary>
	public void OnLevelTapped(int number)
	{
		if (LevelSelected != null)
		{
			LevelSelected(this, new LevelReachedEventArgs(number, number > GetLastestReachedLevel()));
		}
	}
}

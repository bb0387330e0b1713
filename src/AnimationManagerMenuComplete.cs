using UnityEngine;

/// <summary>
/// Level-complete menu. Its two buttons replay the level or go on to the next one. When the level
/// gave a reward, the reward popup opens first, and closing it replays or goes on.
/// </summary>
public class AnimationManagerMenuComplete : MonoBehaviour, IAnimationManager
{
	// True while the reward popup opened by this menu is up.
	public static bool IsAfterLevelReward;
	// True when "again" was chosen, false for "next".
	public static bool IsAgain;

	public void OnEnable()
	{
		SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);
	}

	public void OnFinished() //OnAnimation Finished
	{
	}

	public void PlaySoundButton()
	{
	}

	public void SwishSound()
	{
	}

	// Again button
	public void Again()
	{
		IsAgain = true;
		choose();
	}

	// Next button
	public void Next()
	{
		IsAgain = false;
		choose();
	}

	private void choose()
	{
		SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
		gameObject.SetActive(false);

		// LevelManager.RewardType is set while the level's reward waits to be shown.
		if (LevelManager.Instance.RewardType != BoostType.None)
		{
			IsAfterLevelReward = true;
			InitScript.Instance.Reward.gameObject.SetActive(true);
		}
		else if (IsAgain)
		{
			LevelManager.Instance.ReplayLevel();
		}
		else
		{
			LevelManager.Instance.AdvanceLevel();
		}
	}
}

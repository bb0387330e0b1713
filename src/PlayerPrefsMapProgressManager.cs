/// <summary>
/// Implements IMapProgressManager by passing each level star-count load, save and clear straight to
/// the KawaiiDataManager singleton.
/// </summary>
public class PlayerPrefsMapProgressManager : IMapProgressManager
{
	public int LoadLevelStarsCount(int level)
	{
		return KawaiiDataManager.Instance.GetLevelStars(level);
	}

	public void SaveLevelStarsCount(int level, int starsCount)
	{
		KawaiiDataManager.Instance.AddLevelStars(level, starsCount);
	}

	public void ClearLevelProgress(int level)
	{
		KawaiiDataManager.Instance.RemoveLevelStars(level);
	}
}

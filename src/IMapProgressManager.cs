/// <summary>
/// Storage of the stars won on each map level.
/// </summary>
public interface IMapProgressManager
{
	int LoadLevelStarsCount(int level);
	void SaveLevelStarsCount(int level, int starsCount);
	void ClearLevelProgress(int level);
}

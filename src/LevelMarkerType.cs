/// <summary>
/// None is 0, so an unset marker plays nothing.
/// </summary>
public enum LevelMarkerType
{
	None = 0,
	Reward,
	Dialog
}

/// <summary>
/// Item kind of a COLLECT goal, a number of the level file's COLLECT ITEMS line; None (0) is an
/// unused goal slot.
/// </summary>
public enum CollectItems
{
	None = 0
}

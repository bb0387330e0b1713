/// <summary>
/// Special item of a board cell, the third number of a "block:obstacle:item" grid token; NONE (0)
/// means a plain random item.
/// </summary>
public enum ItemsTypes
{
	NONE = 0
}

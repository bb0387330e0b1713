/// <summary>
/// Ingredient kind of an INGREDIENT goal, a number of the level file's COLLECT ITEMS line; None (0)
/// is an unused goal slot.
/// </summary>
public enum Ingredients
{
	None = 0
}

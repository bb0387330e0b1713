using UnityEngine;

/// <summary>
/// A piece on the board: its colour, a booster it may carry, and the square it lies on.
/// </summary>
public class Item : MonoBehaviour
{
	public int Color;
	// Packages, Stripes or Colorful_bomb (rainbow) for a booster placed at level start; None for a
	// plain item.
	public BoostType Booster = BoostType.None;
	public Square Square;

	/// <summary>
	/// Called at the end of the destroy animation (through ItemAnimEvents). Nothing waits for it:
	/// matched items are destroyed and replaced at once.
	/// </summary>
	public void SetAnimationDestroyingFinished()
	{
	}
}

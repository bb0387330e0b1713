using UnityEngine;

/// <summary>
/// A piece on the board: its colour, a booster it may carry, and the square it lies on. A drag from
/// one item onto its neighbour swaps the two (the engine sends the touch messages by name).
/// </summary>
public class Item : MonoBehaviour
{
	public int Color;
	// Packages, Stripes or Colorful_bomb (rainbow) for a booster placed at level start; None for a
	// plain item.
	public BoostType Booster = BoostType.None;
	public Square Square;
	public Animator AnimatorController;

	// The item the touch went down on, until the touch ends or a swap is tried.
	private static Item pressed;

	public void OnMouseDown()
	{
		// A matched item playing its destroy clip has left its square; while a menu is open over
		// the board, touches do nothing.
		pressed = null;
		if (Square.Item == this && MCInputHandler.OpenViewCounter <= 0)
		{
			pressed = this;
		}
	}

	public void OnMouseEnter()
	{
		if (pressed != null && pressed != this && Square.Item == this)
		{
			Item first = pressed;
			pressed = null;
			LevelManager.Instance.SwitchItems(first, this);
		}
	}

	public void OnMouseUp()
	{
		pressed = null;
	}

	/// <summary>
	/// Called at the end of the destroy clip (through ItemAnimEvents): the matched item goes; its
	/// square already holds the new item.
	/// </summary>
	public void SetAnimationDestroyingFinished()
	{
		Destroy(gameObject);
	}
}

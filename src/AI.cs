using UnityEngine;

/// <summary>
/// Finds a hint for the player: two neighbouring items whose swap makes a run.
/// </summary>
public class AI : MonoBehaviour
{
	public static AI Instance;

	// The hinted item, and the way from it to the item to swap it with.
	public Item tipItem;
	public Vector3 vDirection;

	public void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Tries every item with its right and lower neighbour. Returns false, with no tipItem, when
	/// no swap on the board makes a run.
	/// </summary>
	public bool FindTip()
	{
		foreach (Square square in LevelManager.Instance.Squares)
		{
			if (square == null)
			{
				continue;
			}
			if (tryTip(square.Item, LevelManager.Instance.GetItem(square.Col + 1, square.Row)) ||
				tryTip(square.Item, LevelManager.Instance.GetItem(square.Col, square.Row + 1)))
			{
				return true;
			}
		}

		tipItem = null;
		return false;
	}

	/// <summary>
	/// Whether swapping the two items makes a run.
	/// </summary>
	private bool tryTip(Item item, Item neighbour)
	{
		if (neighbour == null)
		{
			return false;
		}

		bool makesRun = LevelManager.Instance.SwapMakesRun(item, neighbour);

		if (makesRun)
		{
			tipItem = item;
			// Squares lie one unit apart, rows going down.
			vDirection = new Vector3(neighbour.Square.Col - item.Square.Col, item.Square.Row - neighbour.Square.Row, 0);
		}
		return makesRun;
	}
}

using UnityEngine;

/// <summary>
/// A cell of the game board.
/// </summary>
public class Square : MonoBehaviour
{
	// Column and row on the board, counted from the top left.
	public int Col;
	public int Row;
	// The item lying on this square.
	public Item Item;
	// A block to clear (the BLOCKS target): a match on the square clears it.
	public bool HasBlock;
}

/// <summary>
/// Block and obstacle layer of a board cell, the first two numbers of a "block:obstacle:item"
/// grid token. As a block: NONE (0) is no cell, EMPTY (1) a playable empty cell, BLOCK (2) a
/// playable cell with a block on it to clear (the BLOCKS goal). As an obstacle: NONE is none.
/// </summary>
public enum SquareTypes
{
	NONE = 0,
	EMPTY = 1,
	BLOCK = 2
}

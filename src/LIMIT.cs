/// <summary>
/// Level limit kind, the first number of the level file's LIMIT line: 0 moves, 1 seconds.
/// </summary>
public enum LIMIT
{
	MOVES = 0,
	TIME = 1
}

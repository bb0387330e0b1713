/// <summary>
/// Level goal, read as a number from the level file's MODE line. The values count up from 0, as
/// MapTargetIcon shows value + 1 as its sprite index (sprite 0 is the time limit).
/// </summary>
public enum Target
{
	SCORE,
	BLOCKS,
	INGREDIENT,
	COLLECT,
	COMBINE,
	CREATE
}

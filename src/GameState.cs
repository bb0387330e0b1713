/// <summary>
/// Status of the match-3 game (LevelManager.gameStatus). CreateMap is 0, the map state a scene
/// starts in; AdEvents keep these as numbers, so add new values at the end.
/// </summary>
public enum GameState
{
	CreateMap,
	PrepareGame,
	WaitForPopup,
	Playing,
	GameOver,
	// The level is won: the complete menu is up.
	Win
}

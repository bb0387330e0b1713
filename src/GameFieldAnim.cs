/*
 * Marks the level as playing when the field animation ends, optionally searching for matches.
 */
using UnityEngine;

public class GameFieldAnim: MonoBehaviour {
	private void EndAnimGamField(){
		LevelManager.Instance.gameStatus = GameState.Playing;
		if(LevelManager.Instance.FillLevelOnStart) LevelManager.Instance.FindMatches();

	}
}

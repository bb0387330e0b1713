/*
 * Chooses a map level's goal icon by waiting for level data, then reading that level's target and
 * limit type.
 */
using UnityEngine;
using System.Collections;

public class MapTargetIcon : MonoBehaviour 
{	
	private int levelNumber;
	public Sprite[] targetSprite;

	private Target target;
	private LIMIT limitType;

	public MapTargetIcon ()
	{
	}

	public void OnEnable() {
		StartCoroutine (loadTarget ());
	}

	private IEnumerator loadTarget ()
	{
		levelNumber = int.Parse (transform.parent.name.Replace ("Level", string.Empty));

		yield return loadLevel (levelNumber);
		// Slot 0 holds the time icon, so target icons start at index target plus one.
		if(this.limitType == LIMIT.TIME){
			GetComponent<SpriteRenderer>().sprite = targetSprite[0];
		}
		else
		GetComponent<SpriteRenderer>().sprite = targetSprite[(int)target + 1];
	}

	private IEnumerator loadLevel (int levelNumber)
	{
		// Polls every tenth of a second until the manager and its level data exist.
		while (LevelManager.Instance == null || LevelManager.Instance.LevelDataLogic == null) {
			yield return new WaitForSeconds (0.1f);
		}
		LevelData levelData = LevelManager.Instance.LevelDataLogic.GetLevelData (levelNumber);

		target = levelData.Target;
		limitType = levelData.LimitType;
	}
}

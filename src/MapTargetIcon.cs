using UnityEngine;
using System.Collections;

public class MapTargetIcon : MonoBehaviour 
{	
	private int num;
	public Sprite[] targetSprite;

	private Target tar;
	private LIMIT limitType;

	public MapTargetIcon ()
	{
	}

	public void OnEnable() {
		StartCoroutine (loadTarget ());
	}

	private IEnumerator loadTarget ()
	{
		// The number comes from the parent's name, e.g. "Level7" gives 7.
		num = int.Parse (transform.parent.name.Replace ("Level", string.Empty));

		yield return loadLevel (num);
		// Time limits always use sprite 0; otherwise the index is the target value plus one, so
		// target 0 uses sprite 1.
		if(this.limitType == LIMIT.TIME){
			GetComponent<SpriteRenderer>().sprite = targetSprite[0];
		}
		else
		GetComponent<SpriteRenderer>().sprite = targetSprite[(int)tar + 1];
	}

	private IEnumerator loadLevel (int n)
	{
		// Polls every 0.1 s until the manager and its level data exist, instead of failing on
		// null.
		while (LevelManager.Instance == null || LevelManager.Instance.LevelDataLogic == null) {
			yield return new WaitForSeconds (0.1f);
		}
		LevelData levelData = LevelManager.Instance.LevelDataLogic.GetLevelData (n);

		tar = levelData.Target;
		limitType = levelData.LimitType;
	}
}

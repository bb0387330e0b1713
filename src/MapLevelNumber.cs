/*
 * Labels a map marker with the number parsed from its parent's name, so Level12 shows 12.
 */
using UnityEngine;
using System;
using TMPro;

public class MapLevelNumber : MonoBehaviour 
{
	public Transform			ParentTransform;
	public TextMeshProUGUI			LevelNumber;

	public MapLevelNumber ()
	{

	}


	public void Start ()
	{
		int levelNumber = int.Parse (ParentTransform.name.Replace ("Level", string.Empty));
		LevelNumber.text = String.Empty + levelNumber;
	}


}

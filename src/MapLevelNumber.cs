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
		int num;

		// The parent must be named like "Level12"; any other text makes int.Parse throw.
		num = int.Parse (ParentTransform.name.Replace ("Level", string.Empty));
		LevelNumber.text = String.Empty + num;
	}


}

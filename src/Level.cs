/*
 * Sets up one map level button, unlocking and numbering it from the previous level's score and
 * showing earned stars.
 */
using UnityEngine;
using TMPro;
using System;
using DG.Tweening;

public class Level : MonoBehaviour {
	public int number;
	public TextMeshProUGUI label;
	public GameObject lockimage;

	// Use this for initialization
	private void Start () {

		// A level opens once the level numbered one below has a positive score.
		if (KawaiiDataManager.Instance.GetLevelScore (number - 1) > 0) {
			this.lockimage.gameObject.SetActive (false);
			this.label.text = String.Empty + this.number;
		}

		int stars = KawaiiDataManager.Instance.GetLevelStars (this.number);

		if (stars > 0) {
			for (int i = 1; i <= stars; ++i) {
				// Expects children named Star1, Star2 and so on up to the star count.
				this.transform.Find ("Star" + i).gameObject.SetActive (true);
			}
		}


	}

	// Update is called once per frame
	void Update () {
		
	}

	public void StartLevel () {
	}
}

/*
 * Swaps the limit icon on each level load, using the first sprite for move limits and the second
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MovesLabel : MonoBehaviour {
    public Sprite[] sprites;

    private void OnEnable()
    {
        LevelManager.OnLevelLoaded += Reset;
    }

    private void OnDisable()
    {
        LevelManager.OnLevelLoaded -= Reset;
    }

    private void Reset()
    {
        // Skips the update if no manager instance exists when the event fires.
        if (LevelManager.Instance != null) {
            if (LevelManager.Instance.limitType == LIMIT.MOVES)
            {
                GetComponent<Image>().sprite = sprites[0];
            }
            else
            {
                GetComponent<Image>().sprite = sprites[1];
            }
        }
    }
	
	// Update is called once per frame
	void Update () {

    }
}

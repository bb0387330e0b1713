/*
 * Sets the background sprite on enable from the current level, if a LevelManager exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class Background : MonoBehaviour
{
    public Image BackgroundImage;
    public Sprite[] pictures;

    private void OnEnable()
    {
        if (LevelManager.Instance != null)
        {
            // Twenty levels share each picture, so level 45 gives 2.25, which truncates to index
            // 2.
            BackgroundImage.sprite = pictures[(int)(LevelManager.Instance.currentLevel / 20f)];
        }
    }
}

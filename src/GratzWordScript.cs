/*
 * Clears LevelManager's combo-word flag when its animation finishes, and shows cascade points as
 * "+N" when they are above zero (40 shows +40), hiding the label otherwise.
 */
using TMPro;
using UnityEngine;

public class GratzWordScript : MonoBehaviour, IAnimationManager
{
    public TextMeshProUGUI CascadePoints;

    public void OnFinished()
    {
        LevelManager.Instance.IsComboWordShowing = false;
    }

    public void PlaySoundButton()
    {
    }

    public void SwishSound()
    {
    }

    public void SetCascadePoints(int cascadePoints)
    {
        if (cascadePoints > 0)
        {
            CascadePoints.text = "+" + cascadePoints;
            CascadePoints.gameObject.SetActive(true);
        }
        else
        {
            CascadePoints.gameObject.SetActive(false);
        }
    }
}

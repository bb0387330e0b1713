/*
 * Plays the orb animation for a level marker: Reward plays the blue orb and Dialog the red one.
 */
using UnityEngine;

public class LevelMarkerScript : MonoBehaviour {
    public Animator AnimatorController;
    private LevelMarkerType markerType;

    /// <summary>
    /// Re-plays the stored marker on each enable once StartAnimation has set a type; None is
    /// skipped here.
    /// </summary>
    public void OnEnable () {
        if (markerType != LevelMarkerType.None) {
            selectAnimation ();
        }
    }

    public void StartAnimation (LevelMarkerType type) {
        markerType = type;
        selectAnimation ();
    }

    private void selectAnimation () {
        switch (markerType) {
            case LevelMarkerType.Reward:
                AnimatorController.Play ("LevelRewardOrbBlue");
                break;
            case LevelMarkerType.Dialog:
                AnimatorController.Play ("LevelRewardOrbRed");
                break;
            // None or any other type logs an error and falls back to the blue orb.
            default:
                Debug.LogError ("Color for level reward animation not found! RewardType: " + markerType);
                AnimatorController.Play ("LevelRewardOrbBlue");
                break;
        }
    }
}

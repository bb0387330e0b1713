/*
 * Plays an aura animation on the assigned Animator, choosing the state from an integer color index
 * that StartAnimation maps to a FoxColor.
 */
using UnityEngine;


public class AuraScript : MonoBehaviour {

    public Animator AnimatorController;


    public void StartAnimation(int color)
    {
        // Indices 0 to 5 map in order to red, orange, purple, blue, green and yellow; for example,
        // 2 plays the state named "Aura" followed by FoxColor.Purple's text.
        switch(color)
        {
            case 0:
                AnimatorController.Play("Aura" + FoxColor.Red);
                break;
            case 1:
                AnimatorController.Play("Aura" + FoxColor.Orange);
                break;
            case 2:
                AnimatorController.Play("Aura" + FoxColor.Purple);
                break;
            case 3:
                AnimatorController.Play("Aura" + FoxColor.Blue);
                break;
            case 4:
                AnimatorController.Play("Aura" + FoxColor.Green);
                break;
            case 5:
                AnimatorController.Play("Aura" + FoxColor.Yellow);
                break;
            // Any other index logs an error and still plays the yellow aura, the same as index 5.
            default:
                Debug.LogError("Color for aura animation not found! Color: " + color);
                AnimatorController.Play("Aura" + FoxColor.Yellow);
                break;
        }
    }
}

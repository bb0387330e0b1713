/*
 * Plays a coloured orb animation on the attached Animator, chosen by an integer colour index.
 */
using UnityEngine;

public class OrbScript : MonoBehaviour
{
    public Animator AnimatorController;

    public void StartAnimation(int color)
    {
        // Indices 0 to 5 map to Red, Orange, Purple, Blue, Green and Yellow. The state name is
        // "Orb" followed by that FoxColor member's name, so index 3 plays "Orb" + Blue.
        switch (color)
        {
            case 0:
                AnimatorController.Play("Orb" + FoxColor.Red);
                break;
            case 1:
                AnimatorController.Play("Orb" + FoxColor.Orange);
                break;
            case 2:
                AnimatorController.Play("Orb" + FoxColor.Purple);
                break;
            case 3:
                AnimatorController.Play("Orb" + FoxColor.Blue);
                break;
            case 4:
                AnimatorController.Play("Orb" + FoxColor.Green);
                break;
            case 5:
                AnimatorController.Play("Orb" + FoxColor.Yellow);
                break;
            default:
                {
                    // Any other index logs an error and falls back to the Blue orb, so an
                    // animation still plays.
                    UnityEngine.Debug.LogError("Color for orb animation not found! Color: " + color);
                    AnimatorController.Play("Orb" + FoxColor.Blue);
                    break;
                }
        }
    }
}

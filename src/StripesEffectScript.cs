/*
 * Plays a coloured stripe effect animation on the attached Animator, chosen by an integer colour
 * index.
 */
using UnityEngine;

public class StripesEffectScript : MonoBehaviour
{
    public Animator AnimatorController;

    public void StartAnimation(int color)
    {
        // Indices 0 to 5 map to Red, Orange, Purple, Blue, Green and Yellow. Each state is named
        // "StrippedEffect" followed by that FoxColor member's name.
        switch (color)
        {
            case 0:
                AnimatorController.Play("StrippedEffect" + FoxColor.Red);
                break;
            case 1:
                AnimatorController.Play("StrippedEffect" + FoxColor.Orange);
                break;
            case 2:
                AnimatorController.Play("StrippedEffect" + FoxColor.Purple);
                break;
            case 3:
                AnimatorController.Play("StrippedEffect" + FoxColor.Blue);
                break;
            case 4:
                AnimatorController.Play("StrippedEffect" + FoxColor.Green);
                break;
            case 5:
                AnimatorController.Play("StrippedEffect" + FoxColor.Yellow);
                break;
            default:
                {
                    // Unknown indices fall back to Yellow without logging anything, unlike the orb
                    // script, which logs and uses Blue.
                    AnimatorController.Play("StrippedEffect" + FoxColor.Yellow);
                    break;
                }
        }
    }
}

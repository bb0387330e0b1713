/*
 * Shows or hides a flame by switching its Animator and zeroing its scale. Ignite plays the ignite
 * animation.
 */
using UnityEngine;

public class WheelFlameScript : MonoBehaviour
{
    public Animator Animator;

    public void Awake()
    {
        // Starts hidden, with zero scale and a stopped Animator, until Ignite is called.
        Animator.enabled = false;
        this.transform.localScale = Vector3.zero;
    }

    public void Ignite()
    {
        Animator.enabled = true;
        Animator.Play("WheelFlameIgnite");
    }

    public void Extinguish()
    {
        // Extinguish restores the same hidden state that Awake sets up.
        Animator.enabled = false;
        this.transform.localScale = Vector3.zero;
    }
}

/*
 * On Start plays the animator state named Color plus "Flame", so each colour needs a state with
 * that name.
 */
using JetBrains.Annotations;
using DG.Tweening;
using UnityEngine;

public class FlameScript : MonoBehaviour
{
    public FoxColor Color;
    public Animator AnimatorController;

    public void Start()
    {
        AnimatorController.Play(Color + "Flame");
    }
}

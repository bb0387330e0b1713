/*
 * Drives a paw animation's effects: AnimationStarting stops the particle trail, ActivateParticles
 * starts it, and AnimationFinished hides the paw object once the sequence is done.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class AnimationManagerEarnedPaw : MonoBehaviour
{
    //**********************
    //public variables

    public Transform EarnedPaw;
    public ParticleSystem ParticleTrail;

   //**********************
   //functions

    public void AnimationStarting()
    {
        ParticleTrail.Stop();
    }

    public void ActivateParticles()
    {
        ParticleTrail.Play();
    }

    public void AnimationFinished()
    {
        EarnedPaw.gameObject.SetActive(false);
    }

}

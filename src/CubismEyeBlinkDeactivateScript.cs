/*
 * On state entry, pauses and resets automatic Cubism eye blinking; the activate script resumes it
 * on exit.
 */
using Live2D.Cubism.Framework;
using UnityEngine;

public class CubismEyeBlinkDeactivateScript : StateMachineBehaviour
{

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.GetComponent<CubismAutoEyeBlinkInput>().IsPaused = true;
		animator.GetComponent<CubismAutoEyeBlinkInput>().Reset();
	}

}

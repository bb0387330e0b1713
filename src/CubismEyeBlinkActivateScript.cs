/*
 * Animator state behaviour that resumes automatic Cubism eye blinking when its state is left.
 */
using Live2D.Cubism.Framework;
using UnityEngine;

public class CubismEyeBlinkActivateScript : StateMachineBehaviour
{

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.GetComponent<CubismAutoEyeBlinkInput>().IsPaused = false;
	}
}

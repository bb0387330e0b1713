/*
 * Keeps the animator bool IsStillExpression true for as long as the state it is attached to is
 * active, and clears it on exit.
 */
using UnityEngine;

public class CubismStillExpressionScript : StateMachineBehaviour
{

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("IsStillExpression", true);
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("IsStillExpression", false);
	}


}

/*
 * Forwards animator states to PlayerControl. Entering Land plays the landing sound, and the
 * walking flag that drives footstep sounds is set on entering Walk and cleared on leaving it.
 */
using UnityEngine;

public class PlayerAnimatorBehavior : StateMachineBehaviour {

	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (stateInfo.IsName("Land")) {
			animator.GetComponentInParent<PlayerControl>().Land();
		}
		else if (stateInfo.IsName("Walk")) {
			animator.GetComponentInParent<PlayerControl>().walking = true;
		}
	}

	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (stateInfo.IsName("Walk"))
		{
			animator.GetComponentInParent<PlayerControl>().walking = false;
		}
	}
}

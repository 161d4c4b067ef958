/*
 * Deactivates the parent Collectible when the animator enters the Hidden state, ending the pickup.
 */
using UnityEngine;

public class CollectibleAnimatorBehavior : StateMachineBehaviour {

	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (stateInfo.IsName("Hidden")) {
			animator.GetComponentInParent<Collectible>().Hide();
		}
	}
}

/*
 * Base for pickups. A touch by the Player-tagged object calls DoCollect, which marks the animator
 * as collected, disables the collider so it cannot fire twice and plays the pickup sound.
 */
using UnityEngine;

public abstract class Collectible : MonoBehaviour {
	protected Animator anim;

	protected virtual void Awake() {
		this.anim = this.GetComponent<Animator>();
	}

	protected void OnTriggerEnter2D(Collider2D collision) {
		if (collision.tag.Equals("Player")) {
			DoCollect(collision.GetComponent<Player>());
		}
	}

	public virtual void DoCollect(Player player) {
		this.anim.SetBool("Collected", true);
		this.GetComponent<Collider2D>().enabled = false;
		this.GetComponent<AudioSource>().Play();
	}

	public void Hide() {
		this.gameObject.SetActive(false);
	}
}

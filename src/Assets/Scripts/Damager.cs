/*
 * Hurts the player on contact and, when marked vulnerable, can itself be killed and later revived.
 * Vulnerable instances register with their parent LevelScreen at start, which calls Respawn on
 * them when the camera leaves that screen. Die plays the death animation, turns off the collider
 * and can blink and then hide the sprite.
 */
using UnityEngine;
using System.Collections;

public class Damager : MonoBehaviour {
	public bool isVulnerable = false;
	public bool hideOnKill;
	public float onKillHideDelay = 1f;
	public Player.DeathDirection deathDirection = Player.DeathDirection.Down;

	protected bool isDead = false;
	public LevelScreen myLevel;
	private Animator anim;

	void Awake() {
		if (this.isVulnerable) {
			this.anim = this.GetComponent<Animator>();
		}
	}

	void Start() {
		if (this.isVulnerable) {
			if (this.myLevel != null) {
				this.myLevel.RegisterEnemy(this);
			} else {
				Debug.LogWarning("Missing parent level screen for damager: " + this.gameObject.name);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D collision) {
		
		if (collision.tag.Equals("Player")) {
			collision.GetComponent<Player>().Die(deathDirection);
		}
	}

	public void Die() {
		if (this.isVulnerable) {
			this.isDead = true;
			this.anim.SetTrigger("Die");
			this.GetComponent<Collider2D>().enabled = false;
			if (this.hideOnKill) {
				StartCoroutine(this.Hide());
			}
		}
	}

	/// <summary>
	/// After the delay the sprite blinks off and on twice in 0.2-second steps, then stays hidden.
	/// </summary>
	protected IEnumerator Hide() {
		yield return new WaitForSeconds(this.onKillHideDelay);
		for (int i = 0; i < 2; i++) {
			GetComponent<Renderer>().enabled = false;
			yield return new WaitForSeconds(0.2f);
			GetComponent<Renderer>().enabled = true;
			yield return new WaitForSeconds(0.2f);
		}
		GetComponent<Renderer>().enabled = false;
	}

	public void Respawn() {
		if (this.isVulnerable && this.isDead) {
			Debug.Log("respawn: " + this.gameObject.name);
			this.isDead = false;
			this.GetComponent<Collider2D>().enabled = true;
			this.GetComponent<Renderer>().enabled = true;
			if (this.hideOnKill) { 
				// Cancels a Hide still in progress so it cannot switch the renderer back off after
				// revival.
				this.StopAllCoroutines();
			}
			this.anim.SetTrigger("Respawn");
		}
	}

	void OnValidate() {
		this.FindParentLevel();
	}

	void Reset() {
		this.FindParentLevel();
	}

	/// <summary>
	/// Called from OnValidate and Reset, so the parent LevelScreen is looked up whenever the
	/// component is added or edited.
	/// </summary>
	protected void FindParentLevel() {
		if (this.isVulnerable) {
			Debug.Log("finding new parent for " + this.gameObject.name);
			this.myLevel = this.gameObject.GetComponentInParent<LevelScreen>();
		}
	}
}

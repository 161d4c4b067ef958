/*
 * Handles the player's death, respawn and pickups. Die sets isDying, which halts camera tracking
 * and input, and throws the body with an impulse. A coroutine waits until the sprite is no longer
 * visible, then Respawn returns it to the last respawn point, which coins and chests move.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {
	public enum DeathDirection {
		Up = 0,
		Down = 1,
		Left = 2,
		Right = 3
	}

	public bool isDying;
	public Vector2 dieForce = new Vector2(50f, 100f);
	public AudioClip deathSound;

	[HideInInspector]
	public GameProgress gameStats;
	protected PlayerControl playerControl;
	protected Vector3 respawnPoint;

	void Start() {
		this.respawnPoint = this.transform.position;
		this.playerControl = this.GetComponent<PlayerControl>();
		this.gameStats = GameProgress.Instance;
		this.gameStats.Bullets = this.gameStats.bulletClip;
	}
	

	public void Die(DeathDirection direction) {
		this.isDying = true;
		this.GetComponent<Collider2D>().enabled = false;
		this.GetComponent<Animator>().SetTrigger("Die");
		this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		this.GetComponent<AudioSource>().PlayOneShot(this.deathSound);
		var sideHit = 1f;
		var directionHit = 1f;
		// A Left hit pushes right and a Right hit pushes left; other directions push the way the
		// player faces.
		if (direction == DeathDirection.Left) {
			sideHit = 1f;
		} else if (direction == DeathDirection.Right) {
			sideHit = -1f;
		} else {
			sideHit = this.GetComponent<PlayerControl>().facingRight ? 1f : -1f;
		} if (direction == DeathDirection.Down) {
			directionHit = 1f;
		} else if (direction == DeathDirection.Up) {
			// A hit from above pushes slightly downward and 1.5 times harder sideways; facing
			// right with dieForce (50, 100), the impulse is (75, -10).
			directionHit = -0.1f;
			sideHit *= 1.5f;
		} else {
			directionHit = this.GetComponent<Rigidbody2D>().velocity.y <= 0.1f ? 1f : -1f;
		}
		this.GetComponent<Rigidbody2D>().AddForce(new Vector2(this.dieForce.x * sideHit, this.dieForce.y * directionHit), ForceMode2D.Impulse);
		StartCoroutine(this.CheckFinishedDying());
	}

	IEnumerator CheckFinishedDying() {
		Renderer renderer = this.GetComponent<Renderer>();
		while (renderer.isVisible) {
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);
		this.Respawn();
	}

	public void Respawn() {
		this.isDying = false;
		this.transform.position = this.respawnPoint;
		this.GetComponent<Collider2D>().enabled = true;
		this.GetComponent<Animator>().SetTrigger("Respawn");
	}

	public void CollectCoin(Coin coin) {
		// The player next respawns 10 units above the last coin taken.
		this.SetRespawnPoint(coin.transform.position + new Vector3(0, 10, 0));
		this.gameStats.CollectCoin(coin);
	}

	public void CollectBullets() {
		this.gameStats.Bullets = this.gameStats.bulletClip;
	}

	public void CollectGem(Gem gem) {
		this.gameStats.CollectGem(gem);
	}

	public void SetRespawnPoint(Vector3 newPosition) {
		this.respawnPoint = newPosition;
	}
}

/*
 * Player projectile that destroys itself after timeToLive or on its first trigger hit. On a hit it
 * kills an Enemy-tagged Damager, hides and stops, plays its sound and spawns a short-lived impact
 * effect.
 */
using UnityEngine;
using System.Collections;

public class Bullet : MonoBehaviour
{
	public GameObject impactPrefab;
	public float timeToLive = 10f;
	public float impactLife = 0.25f;

	protected AudioSource audioSrc;

	void Start() {
		StartCoroutine(this.AutoDestroy());
		this.audioSrc = this.GetComponent<AudioSource>();
	}

	void OnTriggerEnter2D(Collider2D collision) {
		if (collision.tag.Equals("Enemy")) {
			collision.GetComponent<Damager>().Die();
		}

		StopAllCoroutines();
		this.GetComponent<Renderer>().enabled = false;
		this.GetComponent<Collider2D>().enabled = false;
		this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		// Destruction waits for the clip length plus 0.1 seconds so the impact sound can finish.
		Object.Destroy(this.gameObject, this.audioSrc.clip.length + 0.1f);
		this.audioSrc.Play();
		var impact = Object.Instantiate(this.impactPrefab, this.transform);
		Object.Destroy(impact, this.impactLife);
	}

	protected IEnumerator AutoDestroy() {
		yield return new WaitForSeconds(this.timeToLive);
		Object.Destroy(this.gameObject);
	}
}

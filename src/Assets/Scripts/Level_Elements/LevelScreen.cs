/*
 * Holds the enemies of one screen and revives them when the camera leaves that screen. The screen
 * is matched by comparing its stored position with the camera's old centre.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelScreen : MonoBehaviour {
	public List<Damager> enemies;
	protected Vector2 myPos;

	void Awake() {
		CameraFollow.ScreenChange += OnScreenChange;
		this.myPos = new Vector2(transform.position.x, transform.position.y);
		this.enemies = new List<Damager>();
	}

	void OnDestroy() {
		// Unsubscribes from the static event so a destroyed screen is no longer called.
		CameraFollow.ScreenChange -= OnScreenChange;
	}

	public void RegisterEnemy(Damager enemy) {
		if (!this.enemies.Contains(enemy)) {
			this.enemies.Add(enemy);
		}
	}

	protected void OnScreenChange(Vector2 oldPos, Vector2 newPos) {
		if ((this.myPos - oldPos).SqrMagnitude() < 0.1f) {
			foreach (var enemy in this.enemies) {
				enemy.Respawn();
			}
		}
	}
}

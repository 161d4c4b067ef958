/*
 * Moves the camera one screen at a time. Each physics tick it finds which screen-sized cell the
 * followed transform is in. If the camera is elsewhere, it runs a coroutine that nearly freezes
 * game time, slides the camera horizontally and then vertically, restores time and raises the
 * static ScreenChange event with the old and new centres.
 */
using UnityEngine;
using System.Collections;

public class CameraFollow : MonoBehaviour {
	public Transform playerFollow;

	public float screenX = 240f;
	public float screenY = 160f;
	public float targetX;
	public float targetY;
	public float transitionTimeX = 1.5f;
	private float transitionTimeY;

	public Player player;

	private bool transitionStarted = false;

	void Awake() {
		// Scales the vertical slide so both axes move at the same speed; with the defaults, 1.5 *
		// 160 / 240 gives 1 second.
		this.transitionTimeY = this.transitionTimeX * this.screenY / this.screenX;
	}

	void FixedUpdate () {

		if (!this.transitionStarted && !player.isDying) {
			this.TrackPlayer();
		}
	}
	
	/// <summary>
	/// Truncating division rounds toward zero, so when the signs differ one is subtracted to step
	/// down to the lower cell.
	/// </summary>
	int NegativeFloatDiv(float a, float b)
	{
		if (a*b >= 0f)
		{
			return (int)a/(int)b;
		}
		
		return (int)a / (int)b - 1;
	}

	void TrackPlayer()
	{
		// Adding half a screen centres the cells on multiples of the screen size. With 240, x =
		// 130 gives 250 / 240 = 1, so the target is 240, while x = -130 gives -10, which yields
		// -1, so the target is -240.
		this.targetX = NegativeFloatDiv(this.playerFollow.position.x + this.screenX / 2, this.screenX) * this.screenX;
		this.targetY = NegativeFloatDiv(this.playerFollow.position.y + this.screenY/2, this.screenY) * this.screenY;
		if (Mathf.Abs(this.targetX - this.transform.position.x) > 0.1f || Mathf.Abs(this.targetY - this.transform.position.y) > 0.1f) {
			StartCoroutine(this.TransitionCamera());
		}
	}

	IEnumerator TransitionCamera()
	{
		Time.timeScale = 0.00001f;

		this.transitionStarted = true;
		float passedTime = 0f;
		float originalPosX = this.transform.position.x;

		while (Mathf.Abs(this.targetX - this.transform.position.x) > 0.01f)
		{
			yield return null;
			// deltaTime is scaled by the near-zero timeScale, so dividing by it recovers roughly
			// real elapsed seconds for the lerp.
			passedTime += Time.deltaTime / Time.timeScale;
			this.transform.position = new Vector3(Mathf.Lerp(originalPosX, this.targetX, passedTime/this.transitionTimeX), this.transform.position.y, this.transform.position.z);
		}
		
		this.transform.position = new Vector3(this.targetX, this.transform.position.y, this.transform.position.z);
		passedTime = 0f;
		float originalPosY = this.transform.position.y;
		while (Mathf.Abs(this.targetY - this.transform.position.y) > 0.1f)
		{
			yield return null;
			passedTime += Time.deltaTime / Time.timeScale;
			this.transform.position = new Vector3(this.transform.position.x, Mathf.Lerp(originalPosY, this.targetY, passedTime/this.transitionTimeY), this.transform.position.z);
		}
		
		this.transform.position = new Vector3(this.transform.position.x, this.targetY, this.transform.position.z);
		Time.timeScale = 1f;
		this.transitionStarted = false;
		if (ScreenChange != null) {
			ScreenChange(new Vector2(originalPosX, originalPosY), new Vector2(this.targetX, this.targetY));
		}
	}

	// OnScreenChange
	public delegate void OnScreenChange(Vector2 oldPos, Vector2 newPos);
	public static event OnScreenChange ScreenChange;
}

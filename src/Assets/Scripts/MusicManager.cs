/*
 * Plays beat clips back to back. Whenever the AudioSource stops, Update starts the first clip of
 * the current tag's array, then random clips after that. The tag's enum value indexes the beats
 * list, which holds the simple and snake arrays in that order.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
	public enum MusicTag {
		SimplePlatforms,
		Snakes,
		Scorpions,
		RollingSpikes,
		Cactuses,
		CrumblingPlatforms,
		MovingPlatforms
	}

	public AudioClip[] simpleBeats;
	public AudioClip[] snakeBeats;

	protected AudioSource audioSrc;
	protected MusicTag currentTag = MusicTag.Snakes;
	protected List<AudioClip[]> beats;
	protected int lastIndex = -1;

	void Start() {
		audioSrc = GetComponent<AudioSource>();
		beats = new List<AudioClip[]>() {
			this.simpleBeats,
			this.snakeBeats
		};
	}

	void Update() {
		if (!audioSrc.isPlaying) {
			if (lastIndex == -1) {
				lastIndex = 0;
				audioSrc.clip = beats[(int)currentTag][lastIndex];
			}
			else {
				lastIndex = Random.Range(0, this.snakeBeats.Length);
				audioSrc.clip = beats[(int)currentTag][lastIndex];
			}
			audioSrc.Play();
		}
	}
}

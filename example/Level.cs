using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// The host's part of the game: the level that the scene would hold, the animator controller, the renderer's visibility, and the keys.
public class Level {
	public Player player;
	public PlayerControl control;
	public GameProgress progress;
	public CameraFollow view;
	public Damager snake;
	public Coin coin;
	public Bullets ammo;
	public Chest gemChest, coinChest;
	public int frame;
	readonly Dictionary<Animator, float> stateStart = new Dictionary<Animator, float>();

	// Plays a key script such as "40r 10rj 80r f 150.": a count of frames and the keys held, r, l, j, f or . for none.
	public static void Main(string[] args) => Build().Play(args);

	public static Level Build() {
		Engine.Reset();
		Physics2D.gravity = new Vector2(0f, -400f);
		var level = new Level();
		level.progress = new GameObject("progress").AddComponent<GameProgress>();
		var ground = Thing("ground", 120f, -48f, 480f, 64f, null, false);
		ground.layer = LayerMask.NameToLayer("Ground");
		var screenA = new GameObject("screen A").transform;
		var screenB = new GameObject("screen B").transform;
		screenA.gameObject.AddComponent<LevelScreen>();
		screenB.gameObject.AddComponent<LevelScreen>();
		screenB.position = new Vector3(240f, 0f);

		var body = Thing("player", 0f, -8f, 10f, 16f, null, false);
		body.tag = "Player";
		body.GetComponent<Animator>().behaviours.Add(new PlayerAnimatorBehavior());
		body.AddComponent<Rigidbody2D>().drag = 5f;
		body.AddComponent<AudioSource>();
		foreach (var check in new[] { "groundCheckBack", "groundCheckFront" }) {
			var g = new GameObject(check);
			g.transform.parent = body.transform;
			g.transform.localPosition = new Vector3(check == "groundCheckBack" ? -4f : 4f, -9f);
		}
		var feet = new GameObject("feet");
		feet.transform.parent = body.transform;
		var control = level.control = body.AddComponent<PlayerControl>();
		control.walkSoundSource = feet.AddComponent<AudioSource>();
		control.walkSoundSource.clip = new AudioClip("step", 0.3f);
		control.maxSpeed = 60f;
		control.jumpForce = 250f;
		control.jumpSounds = new[] { new AudioClip("jump 1", 0.2f), new AudioClip("jump 2", 0.2f) };
		control.landSound = new AudioClip("land", 0.1f);
		control.shootSound = new AudioClip("shoot", 0.1f);
		control.emptyClipSound = new AudioClip("empty clip", 0.1f);
		level.player = body.AddComponent<Player>();
		level.player.deathSound = new AudioClip("death", 0.5f);

		var impact = new GameObject("impact");
		impact.AddComponent<SpriteRenderer>();
		impact.SetActive(false);
		var shot = Thing("bullet", 0f, 0f, 4f, 2f, null, true);
		shot.AddComponent<Rigidbody2D>().gravityScale = 0f;
		shot.AddComponent<AudioSource>().clip = new AudioClip("bullet hit", 0.2f);
		shot.AddComponent<Bullet>().impactPrefab = impact;
		shot.SetActive(false);
		control.bulletShot = shot;

		var snake = Thing("snake", -60f, -8f, 16f, 8f, screenA, true);
		snake.tag = "Enemy";
		level.snake = snake.AddComponent<Damager>();
		level.snake.isVulnerable = true;
		level.snake.hideOnKill = true;
		Thing("hazard", 270f, -8f, 16f, 16f, screenB, true).AddComponent<Damager>();

		level.coin = Pickup<Coin>("coin", 40f, true);
		level.ammo = Pickup<Bullets>("ammo", 70f, false);
		var coinPrefab = Pickup<Coin>("coin", 0f, true).gameObject;
		var gemPrefab = Pickup<Gem>("gem", 0f, true).gameObject;
		coinPrefab.SetActive(false);
		gemPrefab.SetActive(false);
		level.gemChest = Pickup<Chest>("gem chest", 100f, false);
		level.coinChest = Pickup<Chest>("coin chest", 200f, false);
		foreach (var chest in new[] { level.gemChest, level.coinChest }) {
			chest.coinPrefab = coinPrefab;
			chest.gemPrefab = gemPrefab;
		}
		level.gemChest.holdsGem = true;
		level.gemChest.contentId = 0;
		level.coinChest.chestId = 1;
		level.coinChest.contentId = 1;

		level.view = new GameObject("camera").AddComponent<CameraFollow>();
		level.view.playerFollow = body.transform;
		level.view.player = level.player;
		var music = new GameObject("music");
		music.AddComponent<AudioSource>();
		var beats = music.AddComponent<MusicManager>();
		beats.simpleBeats = new[] { new AudioClip("simple beat", 1f) };
		beats.snakeBeats = new[] { new AudioClip("snake beat 1", 1f), new AudioClip("snake beat 2", 1f) };
		foreach (var t in Object.FindObjectsOfType<Transform>()) t.gameObject.SendMessage("OnValidate");
		return level;
	}

	// An object with a box collider, a sprite and an animator, as most of the level's are.
	static GameObject Thing(string name, float x, float y, float width, float height, Transform parent, bool trigger) {
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.position = new Vector3(x, y);
		var box = g.AddComponent<Collider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<Animator>();
		return g;
	}

	static T Pickup<T>(string name, float x, bool hides) where T : Collectible, new() {
		var g = Thing(name, x, -8f, 8f, 8f, null, true);
		if (hides) g.GetComponent<Animator>().behaviours.Add(new CollectibleAnimatorBehavior());
		g.AddComponent<AudioSource>().clip = new AudioClip(name + " sound", 0.3f);
		return g.AddComponent<T>();
	}

	public void Play(params string[] script) {
		foreach (var token in script) {
			var count = new string(token.TakeWhile(char.IsDigit).ToArray());
			for (int i = count.Length > 0 ? int.Parse(count) : 1; i > 0; i--) this.Frame(token.Substring(count.Length));
		}
		if (this.frame % 50 != 0) this.Print();
	}

	public void Frame(string keys) {
		Input.Feed(keys.Contains('r') ? 1f : keys.Contains('l') ? -1f : 0f, keys.Contains('j') ? "Jump" : "", keys.Contains('f') ? "Fire1" : "");
		Engine.Step();
		var camera = this.view.transform.position;
		foreach (var r in Object.FindObjectsOfType<Renderer>()) {
			r.isVisible = r.enabled && Mathf.Abs(r.transform.position.x - camera.x) <= 120f && Mathf.Abs(r.transform.position.y - camera.y) <= 80f;
		}
		// The animator controller: the player's Idle, Walk, Jump and Land; a collected pickup that carries CollectibleAnimatorBehavior goes Hidden,
		// and the ammo's Collected clip ends after 2 s with the animation event Respawn.
		foreach (var a in Object.FindObjectsOfType<Animator>()) {
			var state = a.gameObject == this.player.gameObject
				? (a.GetBool("Jump") ? "Jump" : a.state == "Jump" ? "Land" : a.GetBool("Moving") ? "Walk" : "Idle")
				: a.GetBool("Collected") ? (a.behaviours.Count > 0 ? "Hidden" : "Collected") : "Idle";
			if (state != a.state) {
				this.stateStart[a] = Time.time;
				a.Play(state);
			} else if (state == "Collected" && a.GetComponent<Bullets>() != null && Time.time - this.stateStart[a] >= 2f) {
				a.SendMessage("Respawn");
			}
		}
		if (++this.frame % 50 == 0) this.Print();
	}

	void Print() {
		Console.WriteLine($"frame {this.frame}: player {(Vector2)this.player.transform.position} facing {(this.control.facingRight ? "right" : "left")}{(this.player.isDying ? ", dying" : "")}, coins {this.progress.CoinsCollected}, gems {this.progress.Gems}, bullets {this.progress.Bullets}, camera {(Vector2)this.view.transform.position}, snake {(this.snake.GetComponent<Collider2D>().enabled ? "alive" : "shot")}");
	}
}

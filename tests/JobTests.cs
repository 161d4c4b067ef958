using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/JOBS.md through the example's level and keys, then the rules that the jobs rest on.
public class JobTests {
	readonly StringWriter output = new StringWriter();
	readonly Level level;

	public JobTests() {
		// Debug.Log in the stub writes to Console, so capturing Console here lets each test read
		// sounds, respawns and warnings as text. Console, Time and Input are process-wide statics,
		// which is why the assembly turns test parallelization off.
		Console.SetOut(this.output);
		this.level = Level.Build();
	}

	string Play(params string[] keys) {
		this.level.Play(keys);
		// Returns everything written since the test began, not only this call's output, so a count
		// taken from it includes earlier calls.
		return this.output.ToString();
	}

	void PlayUntil(string keys, Func<bool> done) {
		// Stops after 500 frames, so a condition that never holds ends the loop and lets the
		// asserts fail instead of hanging the test.
		for (int i = 0; i < 500 && !done(); i++) this.level.Frame(keys);
	}

	/// <summary>
	/// GetField gives null for a name that is absent or not a private instance field, and the call
	/// then throws NullReferenceException.
	/// </summary>
	static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	/// <summary>
	/// Counts non-overlapping matches: "ab ab" split on "ab" gives three pieces, so the count is 2.
	/// </summary>
	static int Count(string text, string part) => text.Split(part).Length - 1;
	Vector3 Position => this.level.player.transform.position;
	Rigidbody2D Body => this.level.player.GetComponent<Rigidbody2D>();

	[Fact]
	public void WalkMovesByForceTurnsAndStepsUntilHeStops() {
		var log = this.Play("30r");
		Assert.True(this.Position.x > 10f && this.Body.velocity.x <= this.level.control.maxSpeed);
		Assert.Contains("sound: step", log);
		log = this.Play("5l", "40.");
		Assert.False(this.level.control.facingRight);
		Assert.Equal(-1f, this.level.player.transform.localScale.x);
		Assert.Contains("sound stopped: step", log);
	}

	[Fact]
	public void JumpPushesWhileHeldIgnoresAPressInTheAirAndLands() {
		this.Play("j", "10j");
		var held = this.Position.y;
		var log = this.Play("2.", "j", "60.");
		// The log still holds the first jump, so one match means the press in the air made no
		// second jump sound.
		Assert.Equal(1, Count(log, "sound: jump"));
		Assert.Contains("sound: land (player, pitch 1, volume 0.5)", log);
		// A fresh level gives a jump that was let go at once, to compare its height with the held
		// one.
		var tapped = Level.Build();
		tapped.Play("j", "10.");
		Assert.True(held > tapped.player.transform.position.y);
	}

	[Fact]
	public void ShootSpendsABulletFlyingFromAheadOfHim() {
		var log = this.Play("l", "f");
		var shot = Object.FindObjectsOfType<Bullet>().Single();
		Assert.Equal(1, this.level.progress.Bullets);
		Assert.Equal(this.Position.x - 14f, shot.transform.position.x, 3);
		Assert.Equal(-1f, shot.transform.localScale.x);
		Assert.True(shot.GetComponent<Rigidbody2D>().velocity.x < 0f);
		Assert.Contains("sound: shoot", log);
	}

	[Fact]
	public void NoSecondShotWithinTheDelayAndAnEmptyClipOnlyClicks() {
		var log = this.Play("f", "5.", "f");
		Assert.Equal(1, this.level.progress.Bullets);
		Assert.Equal(1, Count(log, "sound: shoot"));
		log = this.Play("15.", "f", "20.", "f");
		Assert.Equal(0, this.level.progress.Bullets);
		Assert.Contains("sound: empty clip", log);
	}

	[Fact]
	public void BulletKillsTheEnemyItHitsLeavesAnImpactAndGoes() {
		var snake = this.level.snake.GetComponent<Collider2D>();
		this.Play("l", "f");
		var shot = Object.FindObjectsOfType<Bullet>().Single();
		this.PlayUntil(".", () => !snake.enabled);
		Assert.Contains("Die", this.level.snake.GetComponent<Animator>().triggers);
		// The hit bullet stays in the scene, hidden, stopped and without a collider, until its
		// impact child is gone.
		Assert.False(shot.GetComponent<Renderer>().enabled || shot.GetComponent<Collider2D>().enabled);
		Assert.Equal(Vector2.zero, shot.GetComponent<Rigidbody2D>().velocity);
		Assert.NotNull(shot.transform.Find("impact"));
		Assert.Contains("sound: bullet hit", this.Play("13."));
		Assert.Null(shot.transform.Find("impact"));
		this.Play("3.");
		Assert.Empty(Object.FindObjectsOfType<Bullet>());
		this.Play("f", "495.");
		Assert.Single(Object.FindObjectsOfType<Bullet>());
		this.Play("10.");
		Assert.Empty(Object.FindObjectsOfType<Bullet>());
	}

	[Fact]
	public void HazardKillsThePlayerWhoRespawnsOutOfSight() {
		var log = this.Play("320r");
		Assert.True(this.level.player.isDying);
		Assert.False(this.level.player.GetComponent<Collider2D>().enabled);
		Assert.Contains("sound: death", log);
		this.Play("100.");
		Assert.False(this.level.player.isDying);
		Assert.Equal(200f, this.Position.x, 1);
		Assert.True(this.level.player.GetComponent<Collider2D>().enabled);
		Assert.Equal(new[] { "Die", "Respawn" }, this.level.player.GetComponent<Animator>().triggers);
		Assert.Equal(new Vector2(240f, 0f), (Vector2)this.level.view.transform.position);
	}

	[Fact]
	public void ShotEnemyHidesAndRespawnsWhenTheCameraLeavesItsScreen() {
		this.Play("l", "f", "120.");
		Assert.False(this.level.snake.GetComponent<Renderer>().enabled);
		var log = this.Play("200r");
		Assert.True(this.level.snake.GetComponent<Collider2D>().enabled && this.level.snake.GetComponent<Renderer>().enabled);
		Assert.Contains("Respawn", this.level.snake.GetComponent<Animator>().triggers);
		Assert.Contains("respawn: snake", log);
		Level.Build().Play("l", "f", "120.");
		var reloaded = Level.Build();
		// The output still holds text from the earlier levels, so only what follows this offset
		// belongs to the reloaded level.
		var start = this.output.ToString().Length;
		reloaded.Play("250r");
		Assert.DoesNotContain("respawn: snake", this.output.ToString().Substring(start));
	}

	[Fact]
	public void VulnerableEnemyWithoutAScreenWarns() {
		var lost = new GameObject("lost snake");
		lost.AddComponent<Damager>().isVulnerable = true;
		lost.SendMessage("OnValidate");
		Assert.Contains("warning: Missing parent level screen for damager: lost snake", this.Play("."));
	}

	[Fact]
	public void CameraSlidesToTheNextScreenWithTimeAllButStopped() {
		var changes = new List<(Vector2, Vector2)>();
		CameraFollow.ScreenChange += (from, to) => changes.Add((from, to));
		this.PlayUntil("r", () => Time.timeScale < 1f);
		Assert.Equal(0.00001f, Time.timeScale);
		this.Play("80r");
		Assert.Equal(240f, this.level.view.transform.position.x);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal((Vector2.zero, new Vector2(240f, 0f)), changes.Single());
	}

	[Theory]
	[InlineData(-130f, -240f)]
	[InlineData(-100f, 0f)]
	public void CameraPicksTheScreenOfANegativePosition(float x, float screen) {
		this.level.player.transform.position = new Vector3(x, -8f);
		this.Play("90.");
		Assert.Equal(screen, this.level.view.transform.position.x);
	}

	[Fact]
	public void CoinIsCountedAndMovesTheRespawnPoint() {
		var log = this.Play("35r");
		Assert.Contains(this.level.coin, Field<List<Coin>>(this.level.progress, "coins"));
		Assert.Equal(1, this.level.progress.CoinsCollected);
		Assert.True(this.level.coin.collected);
		Assert.False(this.level.coin.GetComponent<Collider2D>().enabled);
		Assert.Contains("sound: coin sound", log);
		Assert.Equal(new Vector3(40f, 2f), Field<Vector3>(this.level.player, "respawnPoint"));
	}

	[Fact]
	public void NewCoinTakesTheLowestUnusedId() {
		// Giving the first copy 2 separates the lowest unused id from one above the highest id,
		// which would be 3.
		Object.Instantiate(this.level.coin.gameObject).GetComponent<Coin>().coinId = 2;
		var coin = Object.Instantiate(this.level.coin.gameObject).GetComponent<Coin>();
		coin.SendMessage("OnValidate");
		Assert.Equal(1, coin.coinId);
	}

	[Fact]
	public void GemIsCountedAndItsIdRecordedOnce() {
		this.Play("100r", "60.");
		Assert.Equal(1, this.level.progress.Gems);
		// A second gem from the same prefab raises the count to 2, while its id is kept only once.
		this.level.progress.CollectGem(Object.Instantiate(this.level.gemChest.gemPrefab).GetComponent<Gem>());
		Assert.Equal(2, this.level.progress.Gems);
		Assert.Equal(new List<int> { 0 }, Field<List<int>>(this.level.progress, "collectedGemIds"));
	}

	[Fact]
	public void ChestRaisesItsContentThenCollectsItAndIsRecorded() {
		var chest = this.level.coinChest;
		this.PlayUntil("r", () => !chest.GetComponent<Collider2D>().enabled);
		var content = Object.FindObjectsOfType<Coin>().Single(c => c.coinId == 1).transform;
		Assert.Equal(new Vector3(200f, 4f), content.position);
		this.Play("10.");
		Assert.True(content.position.y > 4f);
		this.Play("30.");
		Assert.Equal(2, this.level.progress.CoinsCollected);
		Assert.Equal(new Vector3(200f, 2f), Field<Vector3>(this.level.player, "respawnPoint"));
		this.level.progress.CollectChest(chest);
		Assert.Equal(new List<int> { 0, 1 }, Field<List<int>>(this.level.progress, "collectedChestIds"));
	}

	[Fact]
	public void AmmoRefillsTheClipAndComesBack() {
		var box = this.level.ammo.GetComponent<Collider2D>();
		this.Play("l", "f");
		Assert.Equal(1, this.level.progress.Bullets);
		this.Play("65r", "20l");
		Assert.Equal(2, this.level.progress.Bullets);
		Assert.False(box.enabled);
		this.Play("100.");
		Assert.True(box.enabled);
		Assert.Contains("Respawn", this.level.ammo.GetComponent<Animator>().triggers);
	}

	[Fact]
	public void CollectedCoinGoesHiddenAndInactive() {
		this.Play("35r");
		Assert.Equal("Hidden", this.level.coin.GetComponent<Animator>().state);
		Assert.False(this.level.coin.gameObject.activeSelf);
	}

	[Fact]
	public void MusicPlaysTheFirstBeatThenAnotherWhenItEnds() {
		var log = this.Play("49.");
		Assert.Equal(1, Count(log, "sound: snake beat"));
		Assert.Contains("sound: snake beat 1 (music", log);
		Assert.Equal(2, Count(this.Play("5."), "sound: snake beat"));
	}

	[Theory]
	[InlineData(Player.DeathDirection.Left, 50f, 100f)]
	[InlineData(Player.DeathDirection.Right, -50f, 100f)]
	[InlineData(Player.DeathDirection.Down, -50f, 100f)]
	[InlineData(Player.DeathDirection.Up, -75f, -10f)]
	public void DeathKnocksThePlayerByItsDirection(Player.DeathDirection direction, float x, float y) {
		this.Play("l");
		this.level.player.Die(direction);
		Assert.Equal(new Vector2(x, y), this.Body.velocity);
	}
}

/*
 * Singleton holding the counts of coins, gems and bullets, plus lists of registered coins and
 * collected gem and chest ids. Instance is assigned in Awake, and the last instance to wake
 * replaces any earlier one. Player.Start overwrites the initial bullet count with bulletClip.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameProgress : MonoBehaviour {
	private static GameProgress instance;

	protected int coinsCollected;
	protected int bullets = 5;
	protected int gemsCollected;
	protected List<Coin> coins;
	protected List<int> collectedGemIds;
	protected List<int> collectedChestIds;

	public int bulletClip = 2;

	public static GameProgress Instance {
		get {
			return instance;
		}
	}

	public int CoinsCollected {
		get { return coinsCollected; }
		set { coinsCollected = value; }
	}

	public int Bullets {
		get {return bullets;}
		set {bullets = value;}
	}

	public int Gems {
		get { return gemsCollected; }
		set { gemsCollected = value; }
	}

	void Awake() {
		instance = this;
		coins = new List<Coin>();
		collectedGemIds = new List<int>();
		collectedChestIds = new List<int>();
	}

	public void CollectCoin(Coin coin) {
		this.CoinsCollected++;
		coin.collected = true;
	}

	public void CollectGem(Gem gem) {
		// The gem count rises on every call, while the id is recorded only once.
		this.Gems++;
		if (!collectedGemIds.Contains(gem.gemId)) {
			collectedGemIds.Add(gem.gemId);
		}
	}


	public void CollectChest(Chest chest) {
		if (!collectedChestIds.Contains(chest.chestId)) {
			collectedChestIds.Add(chest.chestId);
		}
	}

	public void RegisterCoin(Coin coin) {
		if (!coins.Contains(coin)) {
			coins.Add(coin);
		}
	}
}

/*
 * Coin pickup that registers with GameProgress at start and is given an id in the editor.
 */
using UnityEngine;

public class Coin : Collectible {
	public bool collected;
	public int coinId = -1;

	// Use this for initialization
	void Start () {
		GameProgress.Instance.RegisterCoin(this);
	}

	void OnValidate() {
		this.GenerateCoinId();
	}

	void Reset() {
		this.GenerateCoinId();
	}

	/// <summary>
	/// Clears its own id first so it does not count as taken, then picks the smallest id no coin in
	/// the scene uses; with 0, 1 and 3 in use it takes 2.
	/// </summary>
	private void GenerateCoinId()
	{
		this.coinId = -1;

		Coin[] coins = FindObjectsOfType<Coin>();
		int id = 0;
		while (coinId == -1)
		{
			var usedId = false;
			foreach (var coin in coins)
			{
				if (id == coin.coinId)
				{
					usedId = true;
					break;
				}
			}
			if (!usedId)
			{
				this.coinId = id;
				break;
			}
			id++;
		}
	}

	public override void DoCollect(Player player) {
		base.DoCollect(player);
		player.CollectCoin(this);
	}
}

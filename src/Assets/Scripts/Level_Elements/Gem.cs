/*
 * Gem pickup that passes itself to the player to be counted.
 */
using UnityEngine;

public class Gem : Collectible {
	public int gemId;

	public override void DoCollect(Player player) {
		base.DoCollect(player);
		player.CollectGem(this);
	}
}

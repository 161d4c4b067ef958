/*
 * Ammo pickup: collecting it refills the player's bullets to the clip size, and Respawn clears the
 * collected animation and re-enables the trigger.
 */
using UnityEngine;

public class Bullets : Collectible
{
    public override void DoCollect(Player player)
    {
        base.DoCollect(player);
        player.CollectBullets();
    }

    public void Respawn()
    {
        this.anim.SetBool("Collected", false);
        this.anim.SetTrigger("Respawn");
        this.GetComponent<Collider2D>().enabled = true;
    }
}

/*
 * Opens into a coin or gem that rises out of it before being collected. DoCollect spawns the
 * chosen prefab above the chest with its collider off, so touch cannot pick it up. CollectContent
 * then lifts it, calls its DoCollect, records the chest and moves the player's respawn point.
 */
using UnityEngine;
using System.Collections;

public class Chest : Collectible
{
    public int chestId;
    public int contentId = -1;
    public bool holdsGem;
    public GameObject coinPrefab;
    public GameObject gemPrefab;

    protected GameObject content;
    protected Player playerRef;
    protected static float moveTime = 0.4f;
    protected static float unitTime = 0.06f;
    protected static float unitPixels = 3f;

    public override void DoCollect(Player player)
    {
        base.DoCollect(player);
        this.playerRef = player;
        if (this.holdsGem) {
            this.content = Object.Instantiate(this.gemPrefab);
            this.content.GetComponent<Gem>().gemId = this.contentId;
        }
        else {
            this.content = Object.Instantiate(this.coinPrefab);
            this.content.GetComponent<Coin>().coinId = this.contentId;
        }
        this.content.transform.position = this.transform.position + new Vector3(0, 12, 0);
        this.content.GetComponent<SpriteRenderer>().sortingOrder = 1;
        this.content.GetComponent<Collider2D>().enabled = false;

        StartCoroutine(this.CollectContent());
    }

    protected IEnumerator CollectContent()
    {
        var currentTime = 0f;
        var originalPos = content.transform.position;

        var offset = Vector3.zero;
        while (currentTime < moveTime)
        {
            yield return null;
            currentTime += Time.deltaTime;
            // Rises in whole steps rather than smoothly, 3 units per 0.06 seconds; at 0.4 seconds,
            // floor(0.4 / 0.06) = 6 steps give 18 units.
            offset.y = Mathf.Floor(currentTime / unitTime) * unitPixels;
            this.content.transform.position = originalPos + offset;
        }
        yield return new WaitForSeconds(this.holdsGem ? 0.3f : 0.2f);
        this.content.GetComponent<Collectible>().DoCollect(this.playerRef);

        GameProgress.Instance.CollectChest(this);
        // Comes after the content is collected, which for a coin moves the respawn point to the
        // coin, so the chest position wins.
        this.playerRef.SetRespawnPoint(this.transform.position + new Vector3(0, 10, 0));
    }
}

/*
 * Picks a chain of campaign tiles across the generated map and lets tiles check whether they
 * belong to it. ABCWinCondition starts at the head tile and walks a random number of steps through
 * FindAdjacent neighbours, storing three waypoints after the head. It registers those waypoints as
 * hint targets in order. IsCampaignTile reports a tile's index in the array, which Tile uses to
 * pick the matching campaign event.
 */
using UnityEngine;

public class ABCWinCondition : WinCondition
{
    public override void Initialize(Tile head)
    {
        tiles = new Tile[4];
        tiles[0] = head;
        // Each step needs a tile in the chosen direction, since FindAdjacent returns null where
        // there is none.
        Tile curr = tiles[0].FindAdjacent()[0];

        int length;
        int rand;

        // Integer Random.Range excludes its maximum, so this leg takes 5 to 9 steps, mostly in
        // direction 0 with a one-in-four chance of direction 1.
        length = Random.Range(5, 10);
        for (int i = 0; i < length; i++)
        {
            rand = Random.Range(0, 4);
            if (rand == 0)
                curr = curr.FindAdjacent()[1];
            else
                curr = curr.FindAdjacent()[0];
        }

        tiles[1] = curr;

        // get next tile
        length = Random.Range(4, 7);
        for (int i = 0; i < length; i++)
        {
            // Yields 1 or 2, the two neighbour directions with positive x.
            rand = Random.Range(1, 3);
            curr = curr.FindAdjacent()[rand];
        }

        tiles[2] = curr;

        // gather final tile
        length = Random.Range(5, 9);
        for (int i = 0; i < length; i++)
        {
            rand = Random.Range(2, 4);
            curr = curr.FindAdjacent()[rand];
        }

        tiles[3] = curr;

        // add destinations to the hint script
        Singleton<Hint>.instance.addTarget(tiles[1]);
        Singleton<Hint>.instance.addTarget(tiles[2]);
        Singleton<Hint>.instance.addTarget(tiles[3]);
    }
}

public abstract class WinCondition : MonoBehaviour
{
    public Tile[] tiles;
    public abstract void Initialize(Tile head);

    public bool IsCampaignTile(Tile t,out int index)
    {
        for (int i = 0; i < tiles.Length; i++)
        {
            if (t == tiles[i])
            {
                index = i;
                return true;
            }
        }
        // -1 marks a tile that is not part of the chain.
        index = -1;
        return false;
    }
}

/*
 * Holds a pool of tile prefabs, from which Tile picks one at random.
 */
using UnityEngine;

public class TileList : MonoBehaviour
{
    public GameObject[] tileOptions;
}

using UnityEngine;
using System.Collections.Generic;

public class SceneGenerator : Singleton<SceneGenerator>
{
    // start generation 
    public Tile head;
    /// <summary>
    /// Range 0 to 9999; stored in PlayerPrefs under "Seed" so a resumed run regenerates the same
    /// map.
    /// </summary>
    public int seed;

    public Vector2[] corners;
    // the win condition object
    public WinCondition winc;

    // list of all tiles, incase eventually need to access eachother
    public List<Tile> tiles;

    // called when actual level generation to run
    // either uses stored seed or generates random seed.
    public void Generate()
    {
        Debug.Log(PlayerPrefs.GetInt("Playing"));
        // A run in progress reuses its stored seed; otherwise a new one is rolled and saved.
        if(PlayerPrefs.GetInt("Playing") == 1)
        {
            Debug.Log("Loading seed");
            seed = PlayerPrefs.GetInt("Seed");
        }
        else
        {
            Debug.Log("Generating seed");
            seed = Random.Range(0, 10000);
            PlayerPrefs.SetInt("Seed", seed);
        }

        // init generation with seed, and run initial generation of tile
        Random.InitState(seed);
        // The list is rebuilt each call, so Reset only destroys tiles from the latest generation.
        tiles = new List<Tile>();
        AddTile(head);
        head.Generate();
        head.clickable = true;
        head.reveal();
        // Runs after the whole map exists, since the win condition walks neighbours of head.
        winc.Initialize(head);

        // set the level as started, to allow reset on missed entry/loss
        PlayerPrefs.SetInt("Playing", 1);
        // set the seed back to nonrandom for consistent loading in
        Random.InitState((int)Time.time);
    }

    // add a tile to the list, used for later functions
    public void AddTile(Tile t)
    {
        // add tiles to list for debug and death counting purposes, to destroy them later
        tiles.Add(t);
    }

    private void Update()
    {

    }

    // func used for reset, removes all tiles while leaving the head
    public void Reset()
    {
        // The head tile is kept because it is a scene object that every generation starts from.
        foreach (Tile t in tiles)
        {
            if(t != head)
                Destroy(t.gameObject);
        }
    }
}

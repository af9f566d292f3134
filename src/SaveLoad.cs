using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persists the current tiles and squad through PlayerPrefs keys suffixed with a list index, so
/// loading only matches if the tile list and squad order are the same as when saved.
/// </summary>
public class SaveLoad : Singleton<SaveLoad> {
    public Squadpicker SoldierList;
    private List<Unit> units;

	// Use this for initialization
	void Start () {
        // intialize variables
        units = new List<Unit>();
	}

    public void Save() {
        // save tiles and units and player pref
        SaveTiles(SceneGenerator.instance.tiles);
        // Units are written before the flush so both tile and unit keys reach disk in one
        // PlayerPrefs.Save call.
        SaveUnits();
        PlayerPrefs.Save();
    }
	
    public void Load() {
        // load tiles and units
        LoadTiles(SceneGenerator.instance.tiles);
        LoadUnits();
    }

    public void SaveTiles(List<Tile> tiles)
    {
        // iterate through tiles
        for (int i = 0; i < tiles.Count; i++)
        {
            // set visited value
            if (tiles[i].visited == true)
            {
                PlayerPrefs.SetInt("TileVisited" + i, 1);
            }
            else
            {
                PlayerPrefs.SetInt("TileVisited" + i, 0);
            }

            // set current value
            if (tiles[i].current == true)
            {
                // Only the index of the current tile is stored under the bare key, so if several
                // tiles are current the last one in the list wins.
                PlayerPrefs.SetInt("TileCurrent", i);
            }
            else
            {
                PlayerPrefs.SetInt("TileCurrent" + i, 0);
            }

            // set clickable value
            if (tiles[i].clickable == true)
            {
                PlayerPrefs.SetInt("TileClickable" + i, 1);
            }
            else
            {
                PlayerPrefs.SetInt("TileClickable" + i, 0);
            }

            // set revealed value
            if (tiles[i].revealed == true)
            {
                PlayerPrefs.SetInt("TileRevealed" + i, 1);
            }
            else
            {
                PlayerPrefs.SetInt("TileRevealed" + i, 0);
            }
        }
    }

    public void LoadTiles(List<Tile> tiles)
    {
        for (int i = 0; i < tiles.Count; i++)
        {
            if (i == 4) {
                Debug.Log("Loading tile 4");
            }       // check if tile was visited or not
            // GetInt returns 0 for a missing key, so a tile with no saved data loads as not
            // visited, not revealed and not clickable.
            tiles[i].visited = (PlayerPrefs.GetInt("TileVisited" + i) == 1); 
            if (i == 4) {
                Debug.Log(PlayerPrefs.GetInt("TileVisited" + i));
            }
            // check if tile was revealed
            tiles[i].revealed = (PlayerPrefs.GetInt("TileRevealed" + i) == 1);
             if (i == 4) {
                Debug.Log(PlayerPrefs.GetInt("TileRevealed" + i));
            }
            // check if tile should be revealed and start its reveal
            if (tiles[i].revealed) tiles[i].reveal();
            // check if tile was the current tile
            tiles[PlayerPrefs.GetInt("TileCurrent")].current = true;
            // check if tile was a clickable tile
            tiles[i].clickable = (PlayerPrefs.GetInt("TileClickable" + i) == 1);
            if (i == 4) {
                Debug.Log(PlayerPrefs.GetInt("TileClickable" + i));
            }
        }
    }

    /// <summary>
    /// Each soldier is saved by its position in availUnits, found by name match, plus its health
    /// and morale.
    /// </summary>
    public void SaveUnits() {
        // save units
        for (int i = 0; i < Squad.instance.units.Count; i++)
        {
            Unit u = Squad.instance.units[i];
            // find index of the attributes in unitlist
            for (int j = 0; j < SoldierList.availUnits.Length; j++ ) {
                // if attributes found
                if (SoldierList.availUnits[j].GetName().Equals(u.GetName())) {
                    // A unit whose name matches no entry in availUnits writes no keys at its slot,
                    // leaving that slot's earlier values.
                    PlayerPrefs.SetInt("SoldierIndex" + i, j);
                    PlayerPrefs.SetInt("SoldierHealth" + i, u.GetHealth() );
                    PlayerPrefs.SetInt("SoldierMorale" + i, u.GetMoral());
                }
            }
        }
    }

    /// <summary>
    /// Squad.instance.amount sets how many slots are read, so it must not exceed the number of
    /// slots that were saved.
    /// </summary>
    public void LoadUnits() {
        // add units
        for(int i = 0;i < Squad.instance.amount; i++) {
            // add unit to squad and change attributes
            Unit u = SoldierList.availUnits[PlayerPrefs.GetInt("SoldierIndex" + i)];
            units.Add(u);
            Squad.instance.AddUnit(u);
            // Saved values are applied as offsets from 100, e.g. a saved health of 70 becomes
            // ChangeHealth(-30), which assumes the unit starts at 100.
            u.ChangeHealth(PlayerPrefs.GetInt("SoldierHealth"+i)-100);
            u.ChangeMoral(PlayerPrefs.GetInt("SoldierMorale"+i)-100);
        }
    }

    /// <summary>
    /// Resets soldier slots to index 0 with 100 health and morale, so a later load adds back the
    /// first available unit at full stats.
    /// </summary>
    public void ResetSaveData() {
        // reset everything
        for (int j = 0; j < SoldierList.availUnits.Length; j++ ) {
            PlayerPrefs.SetInt("SoldierIndex" + j, 0);
            PlayerPrefs.SetInt("SoldierHealth" + j, 100 );
            PlayerPrefs.SetInt("SoldierMorale" + j, 100);
        }
        for (int i = 0; i < SceneGenerator.instance.tiles.Count; i++) {
            PlayerPrefs.SetInt("TileVisited" + i, 0);
            PlayerPrefs.SetInt("TileCurrent" + i, 0);
            PlayerPrefs.SetInt("TileClickable" + i, 0);
            PlayerPrefs.SetInt("TileRevealed" + i, 0);
        }
        // the bare key that LoadTiles reads: back to the head tile, the first in the list
        PlayerPrefs.SetInt("TileCurrent", 0);
        // Clears the "Playing" flag and flushes everything at once.
        PlayerPrefs.SetInt("Playing", 0);
        PlayerPrefs.Save();
    }
}

using System;
using UnityEngine;

public class Tile : MonoBehaviour
{
    // prefab
    public GameObject tilePre;

    public int priority;

    // clickable tile? used by other tiles to allow clicks onto itself
    public bool clickable;                  

    /// <summary>
    /// visited stops a tile's event firing twice; current marks the one tile the squad stands on.
    /// </summary>
    public bool visited,                    // used to say if the squad has visited this tile, prevents reactivation of events
                current,                    // if the squad is on a tile currently
                revealed;                   // used to allow hints :)

    public SceneGenerator scene;        // used with the borders vector, to make sure tiles don't spawn outside of the map bounds

    // list of dif choices for the tile to branch out into, needed for fairness generation
    public TileList[] possibilities;      

    // these are the mathematical vectors of the nearby positions of the tiles (this tile is generally on center)
    private Vector3[] nearbyPos;          
    private Vector3 camPos;
    private GameObject fogOfWar;
    /// <summary>
    /// Direction index 0 to 5 of the tile the squad came from, used to face the squad; 7 when not
    /// found.
    /// </summary>
    private int previous;                   // much like a linked list, this allows it to track its previous element, used for camera and game movement pathing
    public SimpleGUI GUI;
    private GameObject soldierDeathScreen;

    public AudioSource ambienceAudioSource;
    public Enums.TileType type;
    public AudioClip movementClip;          // sound clip playing on movement
    public AudioClip radioStatic, radioVoice;

    private void Awake()
    {
        nearbyPos = new Vector3[6];

        // all vectors of nearby tiles
        nearbyPos[0] = new Vector3(0f, 0f, 1.07f);
        nearbyPos[1] = new Vector3(0.96f, 0f, 0.535f);
        nearbyPos[2] = new Vector3(0.96f, 0f, -0.535f);
        nearbyPos[3] = new Vector3(0f, 0f, -1.07f);
        nearbyPos[4] = new Vector3(-0.96f, 0f, -0.535f);
        nearbyPos[5] = new Vector3(-0.96f, 0f, 0.535f);

        // vector for the camera offsets per tile
        camPos = this.transform.position + new Vector3(-0.442f, 3f, -1.166f);

        fogOfWar = transform.Find("fogOfWar").gameObject;
        soldierDeathScreen = GameObject.Find("SoldierDeath");
    }

    public void OnMouseDown()
    {

        GUI = GameObject.FindGameObjectWithTag("GUI").GetComponent<SimpleGUI>();
        bool extraInfoClosed = true;
        // Moving is blocked while any extra info panel is open.
        for (int i = 0; i < GUI._activeMoreInfo.Length; i++)
        {
            if (GUI._activeMoreInfo[i])
            {
                extraInfoClosed = false;
                break;
            }
        }

        // move when clicked, and by doing so, remove clickable boolean from nearby tiles and unsets current in previous tile
        if (clickable && !Singleton<EventHandler>.instance.currentlyActiveEvent)
        {
            if (extraInfoClosed && !Singleton<SoldierDeathScreen>.instance.currActive)
            {
                // toggle self
                current = true;
                ambienceAudioSource.Play();
                clickable = false;

                // extract adjacent tiles and toggle their values
                Tile[] adjacent = FindAdjacent();
                // The tile the squad leaves is found among neighbours; its neighbours stop being
                // clickable so only the new tile's ring opens up once the squad arrives.
                foreach (Tile t in adjacent)
                {
                    if( t != null && t.current)
                    {
                        FindIndex(t, out previous);
                        Tile[] adjadj = t.FindAdjacent();

                        // remove the current tile from the previous tiles neighbours
                        foreach (Tile n in adjadj)
                        {
                            if(n != null)
                                n.clickable = false;
                        }

                        // remove the ambience
                        t.ambienceAudioSource.Stop();
                        t.current = false;
                    }
                }

                // ensure the next hint destination is given
                if (this.Equals(Singleton<Hint>.instance.hintTarget))
                    Singleton<Hint>.instance.nextTarget();
                
                // perform a dice roll, for whether a hint is given or not.
                if(DiceRoll(0.33f))
                    Singleton<Hint>.instance.giveHint(this);
                else
                    Singleton<Hint>.instance.hint = "*Static noise*";

                // Saves after every move so a resumed run continues from this tile.
                Singleton<SaveLoad>.instance.Save();

                if (movementClip != null)
                    Singleton<SoundHandler>.instance.PlaySoundAtPosition(movementClip, transform.position, 1);
                else
                    Debug.Log("MISSING SOUND CLIP ON TILE");
            }
        }
    }

    // used by the SceneGenerator to initiate the generation of the game
    public void Generate()
    {
        // vector creation
        Ray ray;
        RaycastHit hit;

        // for each direction, create a ray to check if there is a neighbouring tile
        for (int i = 0; i < 6; i++)
        {
            ray = new Ray(this.transform.position, nearbyPos[i]);
            
            // A hit means a tile already occupies that slot, so recursion stops on filled cells
            // and the fill ends when bounds are reached.
            if (!Physics.Raycast(ray, out hit, nearbyPos[i].magnitude))
            {

                // create a gameobject, based on the preset data, of the next tile
                GameObject tile;
                Vector3 nextPos = this.transform.position + nearbyPos[i];
                if(IsWithinBorders(nextPos))
                {
                    // Because tiles are created depth first from the seeded Random, the same seed
                    // and prefabs yield the same map.
                    tile = (GameObject)Instantiate(GetRandom(possibilities[i]), nextPos, Quaternion.Euler(0, 90, 0));

                    // obtain the script on the object
                    Tile t = tile.GetComponent<Tile>();

                    // add to tile list
                    Singleton<SceneGenerator>.instance.AddTile(t);

                    t.Generate();
                }
            }
        }
    }

    private bool IsWithinBorders(Vector3 pos)
    {
        // Exclusive bounds: corners[0] is the min x and z, corners[1] the max; a tile exactly on a
        // border is not placed.
        if (pos.x > scene.corners[0].x && pos.z > scene.corners[0].y && pos.x < scene.corners[1].x && pos.z < scene.corners[1].y)
            return true;
        return false;
    }

    public Tile[] FindAdjacent()
    {
        Tile[] res;
        res = new Tile[6];

        // vector creation
        Ray ray;
        RaycastHit hit;

        // for each direction, create a ray to check if there is a neighbouring tile
        for (int i = 0; i < 6; i++)
        {
            ray = new Ray(this.transform.position, nearbyPos[i]);

            if(Physics.Raycast(ray, out hit, nearbyPos[i].magnitude))
            {
                // Null when the hit collider has no Tile component.
                res[i] = hit.collider.gameObject.GetComponent<Tile>();
            }
            else
            {
                res[i] = null;
            }
        }

        return res;
    }

    // finds the index of the tile
    private bool FindIndex(Tile t, out int res)
    {
        Tile[] adjacent = FindAdjacent();
        for (int i = 0; i < 6; i++)
        {
            if(t == adjacent[i])
            {
                res = i;
                return true;
            }
        }
        // 7 is outside 0 to 5, marking not found; caller ignores the return value.
        res = 7;
        return false;
    }

    private void Update()
    {
        // do camera movement
        if(current)
        {
            // move camera to the tile
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, camPos, 0.05f);

            // move squad entirety
            GameObject squad = GameObject.FindGameObjectWithTag("Soldiers");
            // Faces the squad away from the tile it came from.
            squad.transform.rotation = Quaternion.LookRotation(-nearbyPos[previous], Vector3.up);
            squad.transform.position = Vector3.Lerp(squad.transform.position, this.transform.position + new Vector3(0,0.093f,0), 0.05f);
            
            // run event
            if(Vector3.Distance(this.gameObject.transform.position,squad.transform.position) < 0.2)
            {
                int index;
                if(!visited)
                {
                    visited = true;

                    // give a campaign event if visited for the first time, otherwise just give an event normally, with exceptions for certain tile ranges
                    if (Singleton<EventHandler>.instance.winCondition.IsCampaignTile(this, out index)) {
                        // Campaign tiles always fire their indexed campaign event; other new tiles
                        // have a 70% chance of a general event.
                        Singleton<EventHandler>.instance.SetSpecificEvent("Campaign",index);
                    }
                    else if (DiceRoll(0.7f))
                    {
                        Singleton<EventHandler>.instance.SetEvent("General Events");
                    }
                }

                Tile[] adjacent = FindAdjacent();
                foreach (Tile t in adjacent)
                {
                    if (t != null)
                    {
                        t.clickable = true;
                        t.reveal();
                    }
                }
            }
        }

        if (clickable)
            // make the colour lighter
            GetComponent<Renderer>().material.color = Color.Lerp(GetComponent<Renderer>().material.color, Color.white, 0.05f);
        else
            // make the colour darker
            GetComponent<Renderer>().material.color = Color.Lerp(GetComponent<Renderer>().material.color, new Color(0.2f,0.2f,0.2f), 0.05f);
    }

    // used to find a random tile from a pool of potential options
    private GameObject GetRandom(TileList options)
    {
        // Empty tileOptions makes Range(0,0) return 0 and the lookup throw.
        int i = UnityEngine.Random.Range(0, options.tileOptions.Length);
        return options.tileOptions[i];
    }

    // used generally for the 'x% chance' needed in the generation
    private bool DiceRoll(float chance)
    {
        float p = UnityEngine.Random.Range(0f, 1f);
        // Strict less-than: chance 0.33 gives about one in three true.
        if (p < chance)
            return true;
        else
            return false;
    }

    public void reveal()
    {
        fogOfWar.SetActive(false);
        revealed = true;
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Generates the Map/Hint icons on the map in the computer
/// </summary>
public class MapGenerator : MonoBehaviour
{
    // TileTypes of the game
    public Enums.TileType[] tileTypes;
    // Hint icons
    public Image[] mapPoints;
    // reference to scenegenerator
    public SceneGenerator sG;
    // reference to the canvas in the world that holds the map
    public Canvas canvas;

    // top left edge of the scene based
    private Vector2 sceneCorner1;
    // bottom right edge of the scene based
    private Vector2 sceneCorner2;
    // mapsize in pixel - calculated
    private Vector2 mapSize;

    /// <summary>
    /// The scene corners and canvas size are read once, so later changes to either are not seen.
    /// </summary>
    void Start()
    {
        // get corners of the displayed hextile
        sceneCorner1 = sG.corners[0];
        sceneCorner2 = sG.corners[1];
        mapSize.x = canvas.GetComponent<RectTransform>().rect.width;
        mapSize.y = canvas.GetComponent<RectTransform>().rect.height;
    }

    void Update()
    {

    }

    // gets the position the hint icon should be placed at
    private Vector3 CalculatePositionOnMap(Vector3 pos)
    {
        // Maps world x and z linearly into canvas pixels, e.g. with corners 0 and 100 and a 500
        // wide map, x 20 lands at 100.
        float xDist = Mathf.Abs(sceneCorner1.x - sceneCorner2.x);
        float yDist = Mathf.Abs(sceneCorner1.y - sceneCorner2.y);

        float xPosOffset = pos.x - sceneCorner1.x;
        // The second corner component is compared with world z, since the map lies on the ground
        // plane.
        float yPosOffset = pos.z - sceneCorner1.y;

        float xResult = (xPosOffset / xDist) * mapSize.x;
        float yResult = (yPosOffset / yDist) * mapSize.y;

        return new Vector3(xResult, yResult, 0f);
    }

    // creates a map point
    public void GenerateMapPoint(Enums.TileType type, Vector3 position)
    {
        // get as pixel on screen
        Vector3 posOnMap = CalculatePositionOnMap(position);
        for (int i = 0; i < tileTypes.Length; i++)
        {
            // Tile types and map icons are paired by index, and every matching type entry creates
            // one icon.
            if (tileTypes[i] == type)
            {
                // create mapicon
                Image mp = Instantiate(mapPoints[i], posOnMap, Quaternion.identity, canvas.transform) as Image;
                // posOnMap is in canvas pixels, so it is the icon's place within the canvas
                mp.transform.localPosition = posOnMap;
            }
        }
    }
}

using UnityEngine;

/// <summary>
/// starts the mission once the console is clicked
/// </summary>
public class MonitorButton : MonoBehaviour
{
    private void OnMouseDown()
    {
        // Asks the object named "Room" to switch to status 1 by message, which fails if no such
        // object exists.
        GameObject.Find("Room").SendMessage("SetStatus", 1);
    }
}

/*
 * Keeps a queue of target tiles and turns the first into a compass hint relative to the squad's
 * tile, shown on a panel only while active is set; EventHandler clears active during events.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// gives a hint on where the new goal location is based on clicked places
/// </summary>
public class Hint : Singleton<Hint>
{
    /// <summary>
    /// Where to go
    /// </summary>
    public Tile hintTarget;
    int targetCounter = 0;
    public Text text;
    public bool active = false;
    GUIStyle radioStyle;
    ArrayList targets = new ArrayList();

    public string hint = "*Static noise*";

    void Start()
    {
        DontDestroyOnLoad(this);
        radioStyle = new GUIStyle();
        radioStyle.fontSize = (int)(Screen.width * 0.00175f);
        radioStyle.alignment = TextAnchor.UpperCenter;
    }

    public void nextTarget()
    {
        // Advances only while another target waits, so the last target stays current.
        if (targets.Count > 1)
        {
            targets.RemoveAt(0);
            hintTarget = (Tile)targets[0];
        }
    }

    public void addTarget(Tile target)
    {
        if (targets.Count == 0 && hintTarget == null)
            hintTarget = target;
        targets.Add(target);
    }

    public void giveHint(Tile squad)
    {
        Vector3 targ = hintTarget.transform.position;
        Vector3 sqd = squad.transform.position;
        string ew = string.Empty;
        string ns = string.Empty;



        // Equal x adds no east or west part, while equal z falls to SOUTH; e.g. a target at x 5, z
        // -3 from a squad at the origin gives "Target to SOUTHEAST".
        if (targ.x > sqd.x)
        {
            ew = "EAST";
        }
        else if(targ.x < sqd.x)
        {
            ew = "WEST";
        }

        if (targ.z > sqd.z)
        {
            ns = "NORTH";
        }
        else
        {
            ns = "SOUTH";
        }
        hint = "Target to " + ns + ew;
    }

    private void OnGUI()
    {
        if (active)
        {
            text.text = hint;
        }
        // Panel and image visibility follow active on every GUI call, even when the text is not
        // refreshed.
        transform.Find("Panel").gameObject.SetActive(active);
        GetComponent<Image>().enabled = active ;
    }
}

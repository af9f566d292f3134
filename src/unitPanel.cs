/*
 * Binds one Unit to a side panel. SetUnit fills in the name and a class icon chosen by the enum's
 * integer value, and Update refreshes the health and morale descriptions every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class unitPanel : MonoBehaviour
{
    public Unit unit;
    public Text name;
    public Text health;
    public Text morale;
    public Image classImage;
    public Sprite[] classImages;

    private void Awake()
    {
        name        = transform.Find("Name"     ).GetComponent<Text>();
        health      = transform.Find("Health"   ).GetComponent<Text>();
        morale      = transform.Find("Morale"   ).GetComponent<Text>();
        classImage  = transform.Find("ClassImage").GetComponent<Image>();
    }

    public void SetUnit(Unit unit)
    {
        this.unit = unit;
        name.text = unit.GetName();
        // classImages must follow SoldierClass order and hold four sprites.
        classImage.sprite = classImages[(int)unit.GetClass()];
    }

    private void Update()
    {
        health.text = unit.GetHealthString();
        morale.text = unit.GetMoralString();
    }
}

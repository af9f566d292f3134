/*
 * Drives one draggable soldier card in the squad picker. Awake records the card's home position
 * and builds the dossier styles, and SetUnit fills the labels from a unit. Dragging moves the card
 * with the pointer: a drop on the right half of the screen adds the unit to Squad. Remove sends
 * the card home and, if it was dropped on the left half, takes the unit out of the squad and hides
 * the card. DisplayDossier turns on an OnGUI overlay with three tabs for the unit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SquadButton : MonoBehaviour {
	/// <summary>
	/// True while the pointer holds the card; Squadpicker leaves a dragged card where it is instead
	/// of laying it out.
	/// </summary>
	public bool dragged = false;
	public Unit unit;
	[SerializeField] private Text _name;
	[SerializeField] private Text _class;
	[SerializeField] private Text _civilStatus;
	[SerializeField] private Text _profession;
	[SerializeField] private Text _militaryHistory;
	[SerializeField] private Text _background;
    /// <summary>
    /// Selected dossier page: 0 is overview, 1 is medical history and 2 is background.
    /// </summary>
    int modForDossier;

    public Sprite polaroid;
    public Sprite polaroidTemplate;
    public Vector3 startPos;

    public Sprite[] dossierTemplate = new Sprite[3];

    public Sprite buttonBackgrounds;

    private GUIContent[] dossierContent = new GUIContent[3];
    private GUIContent polaroidFrame = new GUIContent();
    private GUIContent polaroidPicture = new GUIContent();
    GUIStyle dossierFill = new GUIStyle();
    GUIStyle dossierStyle = new GUIStyle();
    GUIStyle polaroidTextStyle = new GUIStyle();
    GUIStyle dossierButtonStyle = new GUIStyle();

    public Font typewritter;

    public Font handwritten;

    /// <summary>
    /// Shared by every card: it is set when any dossier opens and cleared when one closes.
    /// </summary>
    static bool _guiOn = false;
    bool dossierActive = false;

    public void Awake()
    {
        // Home position that Remove restores after a drop.
        startPos = GetComponent<RectTransform>().position;

        for (int i = 0; i < 3; i++)
        {
            dossierContent[i] = new GUIContent();
        }

        dossierStyle.stretchHeight = false;
        dossierStyle.stretchWidth = true;
        dossierStyle.imagePosition = ImagePosition.ImageAbove;

        // polaroidTemplate, buttonBackgrounds and the three dossierTemplate sprites must be
        // assigned, since Awake reads their textures without checks.
        polaroidFrame.image = polaroidTemplate.texture;
        dossierFill.wordWrap = true;
        dossierFill.font = typewritter;
        polaroidTextStyle.font = handwritten;
        polaroidTextStyle.alignment = TextAnchor.MiddleLeft;
        polaroidTextStyle.wordWrap = true;

        // Sizes follow the screen width at Awake, e.g. 1920 * 0.015 = 28.8, truncated to 28.
        dossierFill.fontSize = (int)(Screen.width * 0.015f);
        polaroidTextStyle.fontSize = (int)(Screen.width * 0.015f);


        dossierButtonStyle.fontSize = (int)(Screen.width * 0.0175f);
        dossierButtonStyle.alignment = TextAnchor.MiddleCenter;
        dossierButtonStyle.hover.background = buttonBackgrounds.texture;
        dossierButtonStyle.font = typewritter;

        dossierContent[0].image = dossierTemplate[0].texture;
        dossierContent[1].image = dossierTemplate[1].texture;
        dossierContent[2].image = dossierTemplate[2].texture;

    }

	public void addToSquad()
	{
		Squad.instance.AddUnit (this.unit);
	}

	/// <summary>
	/// _name and _class must be set; the profession label is optional and is skipped when
	/// unassigned.
	/// </summary>
	public void SetUnit(Unit u)
	{
		unit = u;
		_name.text = unit.GetName();
		_class.text = unit.GetClassString();
		if(this._profession != null)
		{
			_profession.text = unit.GetProfession();
		}
	}

    public void DisplayDossier()
    {
        _guiOn = true;
        dossierActive = true;
    }

    public void OnGUI()
    {
        if (dossierActive == true)
        {

            // The background template is drawn first, then the page text, then the polaroid, and
            // the buttons last, so later calls draw on top of earlier ones.
            GUI.Box(new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width * 0.8f, Screen.height), dossierContent[modForDossier], dossierStyle);

            switch (modForDossier)
            {
                case 0:
                    // Name and class come from the labels SetUnit filled; the other lines are read
                    // from the unit each frame.
                    GUI.Box(new Rect(Screen.width * 0.35f, Screen.height * 0.2625f, Screen.width * 0.52f, Screen.height * 0.538f), "Name: " + _name.text + "\nClass: " + _class.text + "\nCivil status: " + unit.GetCivilStatus() + "\nCivilian proffession: " + unit.GetProfession() + "\nMilitary History: " + unit.GetHistory(), dossierFill);
                    break;

                case 1:
                    GUI.Box(new Rect(Screen.width * 0.35f, Screen.height * 0.2625f, Screen.width * 0.52f, Screen.height * 0.538f), "Medical history: ", dossierFill);
                    break;

                case 2:
                    GUI.Box(new Rect(Screen.width * 0.35f, Screen.height * 0.2625f, Screen.width * 0.52f, Screen.height * 0.538f), "Background: " + unit.GetBackground(), dossierFill);
                    break;
            }

            GUI.Box(new Rect(Screen.width * 0.14f, Screen.height * 0.2625f, Screen.height * 0.3566f, Screen.height * 0.4375f), polaroidFrame, polaroidTextStyle);
            GUI.Box(new Rect(Screen.width * 0.1515f, Screen.height * 0.289f, Screen.height * 0.313f, Screen.height * 0.319f), unit.GetPicture(), dossierStyle);

            GUI.Box(new Rect(Screen.width * 0.145f, Screen.height * 0.599f, Screen.height * 0.340f, Screen.height * 0.090f), " \"As I walk throug the valley of the shadow of death...\"", polaroidTextStyle);

            // Closing resets the page to the overview so the next open starts there.
            if (GUI.Button(new Rect(Screen.width * 0.9f, Screen.height * 0.1f, 40, 40), "X") || Input.GetKeyDown(KeyCode.Escape))
            {
                _guiOn = false;
                dossierActive = false;
                modForDossier = 0;
            }

            if (GUI.Button(new Rect(Screen.width * 0.74f, Screen.height * 0.115f, Screen.width * 0.15f, Screen.height * 0.045f), "Overview", dossierButtonStyle))
            {
                modForDossier = 0;
            }
            if (GUI.Button(new Rect(Screen.width * 0.565f, Screen.height * 0.115f, Screen.width * 0.15f, Screen.height * 0.045f), "Medical History", dossierButtonStyle))
            {
                modForDossier = 1;
            }
            if (GUI.Button(new Rect(Screen.width * 0.39f, Screen.height * 0.115f, Screen.width * 0.15f, Screen.height * 0.045f), "Background:", dossierButtonStyle))
            {
                modForDossier = 2;
            }


        }
    }

    public void BeginDrag(BaseEventData eventData) 
	{
		dragged = true;
    }

	public void OnDrag(BaseEventData eventData)
	{
		// Only pointer events carry a movement delta, so any other event is ignored.
		PointerEventData pointer = eventData as PointerEventData;
		if (pointer == null)
		{
			return;
		}
		RectTransform rt = this.GetComponent<RectTransform>();
		Vector3 pos = rt.position;

		// Adding the pointer's per-frame delta keeps the card's grab offset, so it follows the
		// pointer without jumping to it.
		pos.x += pointer.delta.x;
		pos.y += pointer.delta.y;
		rt.position = pos;
	}

	public void EndDrag(BaseEventData eventData)
	{
		dragged = false;
		RectTransform rt = this.GetComponent<RectTransform>();
		// Screen.width / 2 is integer division, e.g. 1366 gives 683. A drop left of that leaves
		// the unit unchanged, and the next Squadpicker update lays the card back into the list.
		if(rt.position.x > Screen.width / 2)
		{
			this.addToSquad ();
		} 

	}

	public void Remove(BaseEventData eventData)
	{
		dragged = false;
		RectTransform rt = this.GetComponent<RectTransform>();
		float droppedX = rt.position.x;
		// The card always goes home; only a drop on the left half also removes its unit and hides
		// the card.
		rt.position = startPos;
		if(droppedX < Screen.width / 2)
		{
			Squad.instance.RemoveUnit (this.unit);
			this.gameObject.SetActive(false);
		}
	}

}

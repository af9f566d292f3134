/*
 * Builds a card for every available unit. Each frame it lays out the cards not yet chosen in a
 * scrolling column, mirrors the chosen units into the squad slots, and shows the start button only
 * when the squad is full.
 */
using UnityEngine;

public class Squadpicker : MonoBehaviour
{
	public Unit[] availUnits;
    public GameObject[] currSquadButtons;
	public GameObject scrollview;
	public GameObject unitButtonPrefab;
	private SquadButton[] unitButtons;
	private GameObject startButton;

	void Start()
	{
		startButton = GameObject.Find("StartButton");
		this.unitButtons = new SquadButton[availUnits.Length];
		int count = 0;
		foreach(Unit u in availUnits)
		{
			GameObject tmp = GameObject.Instantiate<GameObject>(this.unitButtonPrefab);
			this.unitButtons[count] = tmp.GetComponent<SquadButton>();
			tmp.GetComponent<SquadButton>().SetUnit(u);
			tmp.transform.SetParent(this.scrollview.transform);
			count += 1;
		}
	}
	void Update()
	{
		int count = 0;
		foreach(SquadButton button in unitButtons)
		{

			if(!doesSquadContain(button.unit))
			{
				
				button.gameObject.SetActive(true);
				if(!button.dragged)
				{
                    // Each undragged card takes the next slot, e.g. the third gets y = -110 - 220
                    // * 2 = -550.
                    button.transform.localPosition = new Vector3(this.scrollview.GetComponent<RectTransform>().rect.width / 2, (-110 - 220 * count), 0);
                    
                    count += 1;

                }

			}else{
				button.gameObject.SetActive(false);
			}
		}
		// The content height fits the laid-out cards: three cards give 110 + 220 * 3 = 770.
		this.scrollview.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 110+(220*count));
		// currSquadButtons needs at least amount entries; slots past the squad size are hidden.
		for(int i = 0; i < Squad.instance.amount; i++)
		{
			if(i < Squad.instance.units.Count)
			{

				currSquadButtons[i].SetActive(true);
				currSquadButtons[i].GetComponent<SquadButton>().SetUnit(Squad.instance.units[i]);

			}else{

				currSquadButtons[i].SetActive(false);

			}
		}

        startButton.SetActive(Squad.instance.units.Count == Squad.instance.amount);

    }

	private bool doesSquadContain(Unit u)
	{

		foreach(Unit e in Squad.instance.units)
		{
			if(u == e)
				return true;
		}
		return false;
	}

	public void StartGame()
	{
		// Starting also marks the Respawn tile current and sets playing, so from now on deaths
		// leave grave markers and trigger a save.
		GameObject.Find ("Room").SendMessage("SetStatus", 2);
		GameObject.FindGameObjectWithTag ("Respawn").GetComponent<Tile> ().current = true;
		Squad.instance.playing = true;
	}

	public void Reset()
	{
		foreach(Unit unit in availUnits)
		{
			unit.ChangeHealth (100);
			unit.ChangeMoral (100);
		}

	}
}

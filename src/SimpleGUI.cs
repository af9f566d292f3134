/*
 * Draws the in-game squad dossier and the game-over screen with immediate-mode GUI. Init sizes
 * per-unit flag arrays from Squad, and displayDossier opens one unit's dossier. OnGUI then draws
 * that dossier each frame with page tabs, a polaroid portrait, health and morale, and buttons or
 * arrow keys that close it or step to the next or previous unit with wraparound. modForDossier
 * picks the page and is shared across units, so stepping between units keeps the current tab. When
 * _squadDeath is set, OnGUI shows Game Over and reloads scene 0 instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;  

public class SimpleGUI : MonoBehaviour
{
    /// <summary>
    /// One flag per unit, indexed like Squad's unit list; a unit's flag is cleared whenever its
    /// dossier is drawn.
    /// </summary>
    bool[] _activeSquadUI;
    /// <summary>
    /// Marks which unit's dossier is open; displayDossier leaves at most one flag true, and the
    /// Next and Previous handlers move that flag.
    /// </summary>
    public bool[] _activeMoreInfo;
    /// <summary>
    /// Gates all dossier drawing; displayDossier sets it, and the close button or Escape clears it.
    /// </summary>
    bool _moreInfo;
    bool _mouseHover = true;
    /// <summary>
    /// Captured once from the screen size when the component is created, so a later resize does not
    /// change the close and navigation button sizes. Example: on a 1920-wide screen boxSizeX is
    /// 211.2, so the X button is 105.6 pixels square.
    /// </summary>
    float boxSizeX = Screen.width * 0.11f;
    float boxSizeY = Screen.height;
    public Sprite[] personalPolaroid = new Sprite[6];

    /// <summary>
    /// When true, OnGUI skips the dossier and runs the game-over branch once, and that branch
    /// clears the flag again.
    /// </summary>
    public bool _squadDeath;
    /// <summary>
    /// Current dossier page: 0 is overview, 1 is medical history and 2 is background; it also
    /// indexes DossierGUI for the page background.
    /// </summary>
    int modForDossier;

    public Sprite[] dossierTemplate = new Sprite[3];
    public Sprite[] buttonBackgrounds = new Sprite[2];
    public Sprite[] tex = new Sprite[6];
    public GUIContent[] DossierGUI = new GUIContent[3];
    
    GUIStyle dossierStyle;
    GUIStyle dossierButtonStyle;
    GUIStyle folderRelevantStyle;
    GUIStyle polaroidText;
    GUIStyle squadStatus;
    GUIStyle portaitStyle;

    public Sprite polaroid;
    public GUIContent polariodGUI;

    public Font typewritter;
    public Font handwritten;

    public AudioClip buttonClick;
    public AudioClip dossierPageSwitch;

    bool buttonSoundHasPlayed;

    /// <summary>
    /// Must run after the squad is filled and before displayDossier, because both arrays take the
    /// squad's current unit count and are indexed by unit position; a later change in squad size
    /// leaves them at the old length.
    /// </summary>
    public void Init()
    {
        _activeSquadUI = new bool[Squad.instance.GetSize()];
        _activeMoreInfo = new bool[Squad.instance.GetSize()];

        for (int i = 0; i < _activeSquadUI.Length; i++)
        {
            _activeSquadUI[i] = false;
            _activeMoreInfo[i] = false;
        }
    }

    void Start()
    {
        portaitStyle = new GUIStyle();
        dossierStyle = new GUIStyle();
        dossierButtonStyle = new GUIStyle();
        folderRelevantStyle = new GUIStyle();
        polaroidText = new GUIStyle();
        
        _moreInfo = false;

        // Each DossierGUI entry gets the matching template texture and no text, so dossierTemplate
        // needs at least as many sprites as DossierGUI has entries.
        for (int i = 0; i < DossierGUI.Length; i++)
        {
            DossierGUI[i].image = dossierTemplate[i].texture;
            DossierGUI[i].text = string.Empty;
            DossierGUI[i].tooltip = string.Empty;
        }

        dossierStyle.stretchHeight = false;
        dossierStyle.stretchWidth = true;
        dossierStyle.imagePosition = ImagePosition.ImageAbove;

        // Font sizes scale with screen width, e.g. 1920 * 0.0175 = 33.6, truncated to 33.
        dossierButtonStyle.fontSize = (int)(Screen.width * 0.0175f);
        dossierButtonStyle.alignment = TextAnchor.MiddleCenter;
        dossierButtonStyle.hover.background = buttonBackgrounds[0].texture;
        dossierButtonStyle.font = typewritter;


        polariodGUI.image = polaroid.texture;

        folderRelevantStyle.wordWrap = true;
        folderRelevantStyle.font = typewritter;
        folderRelevantStyle.fontSize = (int)(Screen.width * 0.015f);

        polaroidText.font = handwritten;
        polaroidText.alignment = TextAnchor.MiddleLeft;
        polaroidText.wordWrap = true;
        polaroidText.fontSize = (int)(Screen.width * 0.015f);

        portaitStyle.stretchHeight = true;
        portaitStyle.stretchWidth = true;
    }

    void Update()
    {
        // The up arrow lowers every unit's health by 100 and flags the squad as dead, which sends
        // the next OnGUI into the game-over branch.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            foreach (Unit u in Squad.instance.GetUnits().ToArray())
            {
                u.ChangeHealth(-100);
            }
            _squadDeath = true;
        }
    }

    void OnGUI()
    {
        // Lets long labels on default-skin buttons, such as X, Next> and <Previous, wrap instead
        // of overflowing.
        GUI.skin.button.wordWrap = true;
        if (this._squadDeath == false)
        {
            if (_moreInfo == true)
            {
                for (int i = 0; i < _activeMoreInfo.Length; i++)
                {
                    if (_activeMoreInfo[i])
                    {
                        _activeSquadUI[i] = false;
                        GUI.Box(new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width * 0.8f, Screen.height), DossierGUI[modForDossier], dossierStyle);

                        if (GUI.Button(new Rect(Screen.width * 0.74f, Screen.height * 0.115f, Screen.width * 0.15f, Screen.height * 0.045f), "Overview", dossierButtonStyle))
                        {
                            modForDossier = 0;
                            SoundHandler.instance.PlaySound(dossierPageSwitch);
                        }
                        if (GUI.Button(new Rect(Screen.width * 0.565f, Screen.height * 0.115f, Screen.width * 0.15f, Screen.height * 0.045f), "Medical History", dossierButtonStyle))
                        {
                            modForDossier = 1;
                            SoundHandler.instance.PlaySound(dossierPageSwitch);
                        }
                        if (GUI.Button(new Rect(Screen.width * 0.39f, Screen.height * 0.115f, Screen.width * 0.15f, Screen.height * 0.045f), "Background", dossierButtonStyle))
                        {
                            modForDossier = 2;
                            SoundHandler.instance.PlaySound(dossierPageSwitch);
                        }

                        // The polaroid frame and portrait use Screen.height for both width and
                        // height, so their proportions stay fixed on any aspect ratio; only their
                        // left edge follows the screen width.
                        GUI.Box(new Rect(Screen.width * 0.14f, Screen.height * 0.2625f, Screen.height * 0.3566f, Screen.height * 0.4375f), polariodGUI, dossierStyle);
                        GUI.Box(new Rect(Screen.width * 0.1515f, Screen.height * 0.289f, Screen.height * 0.313f, Screen.height * 0.319f), Squad.instance.GetUnit(i).GetPicture(), dossierStyle);

                        GUI.Box(new Rect(Screen.width * 0.145f, Screen.height * 0.599f, Screen.height * 0.340f, Screen.height * 0.090f), " \"As I walk throug the valley of the shadow of death...\"", polaroidText);
                        GUI.Box(new Rect(Screen.width * 0.14f, Screen.height * 0.7f, Screen.height * 0.3566f, Screen.height * 0.1f), " Health: " + Squad.instance.GetUnit(i).GetHealthString() + "\n Moral: " + Squad.instance.GetUnit(i).GetMoralString() , folderRelevantStyle);



                        // The medical history page draws nothing over its template image.
                        switch (modForDossier)
                        {
                            case 0:
                                GUI.Box(new Rect(Screen.width * 0.35f, Screen.height * 0.2625f, Screen.width * 0.52f, Screen.height * 0.538f), "Name: " + Squad.instance.GetUnit(i).GetName() + "\nClass: " + Squad.instance.GetUnit(i).GetClassString() + "\nCivil status: " + Squad.instance.GetUnit(i).GetCivilStatus() + "\nCivilian proffession: " + Squad.instance.GetUnit(i).GetProfession() + "\nMilitary History: " + Squad.instance.GetUnit(i).GetHistory(), folderRelevantStyle);
                                break;
                            case 1:

                                break;
                            case 2:
                                GUI.Box(new Rect(Screen.width * 0.35f, Screen.height * 0.2625f, Screen.width * 0.52f, Screen.height * 0.538f), "Background: \n" + Squad.instance.GetUnit(i).GetBackground(), folderRelevantStyle);
                                break;
                        }
                        
                        // Closing clears the open flag and resets the page to the overview, so the
                        // next dossier opens on page 0.
                        if (GUI.Button(new Rect(Screen.width * 0.9f, Screen.height * 0.1f, boxSizeX * 0.5f, boxSizeX * 0.5f), "X") || Input.GetKeyDown(KeyCode.Escape))
                        {
                            _activeMoreInfo[i] = false;
                            _moreInfo = false;
                            modForDossier = 0;
                            SoundHandler.instance.PlaySound(buttonClick);
                            buttonSoundHasPlayed = false;
                        }

                        if (GUI.Button(new Rect(Screen.width * 0.9f - boxSizeX * 0.8f, Screen.height * 0.9f - boxSizeY * 0.03f, boxSizeX * 0.8f, boxSizeY * 0.03f), "Next>") || Input.GetKeyDown(KeyCode.RightArrow))
                        {
                            // Wraps around: with four units, Next from index 3 sets index 0. The
                            // new flag is set before the current one is cleared.
                            if (i < _activeMoreInfo.Length - 1)
                            {
                                _activeMoreInfo[i + 1] = true; // set next one
                            }
                            else
                            {
                                _activeMoreInfo[0] = true;

                            }
                            _activeMoreInfo[i] = false; // disable now
                            SoundHandler.instance.PlaySound(buttonClick);
                            // one step a press: the loop must not reach the unit just opened
                            break;
                        }

                        if (GUI.Button(new Rect(Screen.width * 0.1f, Screen.height * 0.9f - boxSizeY * 0.03f, boxSizeX * 0.8f, boxSizeY * 0.03f), "<Previous") || Input.GetKeyDown(KeyCode.LeftArrow))
                        {
                            // Previous from index 0 wraps to the last unit, e.g. index 3 in a
                            // squad of four.
                            if (i > 0)
                            {
                                _activeMoreInfo[i - 1] = true; // set previous one
                            }
                            else
                            {
                                _activeMoreInfo[_activeMoreInfo.Length - 1] = true;

                            }
                            _activeMoreInfo[i] = false; // disable now
                            SoundHandler.instance.PlaySound(buttonClick);
                            break;
                        }
                    }
                }
            }
        }

        else
        {
            // The box is drawn in the same call that requests scene 0, and the flag is cleared
            // right after, so the reload is requested only once.
            GUI.Box(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 100, 200, 30), "Game Over");
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            _squadDeath = false;
        }
    }

    /// <summary>
    /// Opens the dossier of unit i, an index into Squad's list. Every flag is cleared first so
    /// exactly one dossier shows, and Init must already have sized the array to include i.
    /// </summary>
    public void displayDossier(int i)
    {
        _moreInfo = true;
        for (int j = 0; j < _activeMoreInfo.Length; j++)
        {
            _activeMoreInfo[j] = false;
        }
        _activeMoreInfo[i] = true;
    }
}

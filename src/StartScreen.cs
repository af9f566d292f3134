/*
 * Drives the front-end flow through an integer status. Start finds the scene's panels and hides
 * them, Update glides the main camera toward one of three marker objects each frame, and status
 * changes trigger the game's setup steps. SetStatus is the entry point for transitions: status 1
 * switches to the resume state when a game is marked as playing, status 2 builds a new map through
 * StartGame, and status 5 clears the playing flag and shows the game-over screen. LoadGame resumes
 * a saved run, while Reset and newLevel clear saved data.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScreen : MonoBehaviour
{
    // 0 = start room, 1 = squad select, 2 = in game, 4 = resume game, 5 = game over
    public int status;
    private GameObject[] cPos;
    private GameObject mButton;
    private GameObject game;
    private GameObject squadPicker;
    private GameObject mainC;
    private GameObject GUI;
    private GameObject sidePanel;
    private GameObject[] soldierDisplays;
    public GameObject compass;
    public GameObject eventPanel;
    public Texture radioSprite;
    private GameObject loadScreen;
    private GameObject deathScreen;

    void Start()
    {
        deathScreen = GameObject.Find("GameOverScreen");
        compass = GameObject.Find("Compass");
        // cameraposition array
        cPos = new GameObject[3];
        // Indices match statuses 0 to 2, so Update can use the status itself as the array index
        // for those states.
        cPos[0] = GameObject.Find("CameraStartPosition");
        cPos[1] = GameObject.Find("SquadSelectScreen");
        cPos[2] = GameObject.Find("CameraIngame");
        
        mButton = GameObject.Find("MonitorButton");
        loadScreen = GameObject.Find("LoadScreen");
        game = GameObject.Find("Game");
        GUI = GameObject.Find("GUI");
        squadPicker = GameObject.Find("SquadSelect");
        // Everything except the start room is hidden at launch; later transitions enable these
        // objects again.
        squadPicker.SetActive(false);
        GUI.SetActive(false);
        mainC = Camera.main.gameObject;
        soldierDisplays = GameObject.FindGameObjectsWithTag("SoldierDisplay");
        sidePanel = GameObject.Find("SidePanel");
        sidePanel.SetActive(false);
        compass.SetActive(false);
        loadScreen.SetActive(false);
        deathScreen.SetActive(false);
    }

    void Update()
    {
        // The monitor button shows only while status is 0.
        mButton.SetActive(status == 0);

        // update screen active state
        if (status == 1)
            squadPicker.SetActive(Vector3.Distance(mainC.transform.position, cPos[status].transform.position) < 0.05f);

        // movement the main camera to the right position
        if (status == 0 || status == 1)
            mainC.transform.position = Vector3.Lerp(mainC.transform.position, cPos[status].transform.position, 0.1f);
        else
            compass.SetActive(!eventPanel.active && status != 4);

        // rotatte camera
        if(status >= 3)
        {
            // cPos has three entries, so statuses 3 and above cannot index it and instead send the
            // camera back to the squad select marker, easing position and rotation together by a
            // tenth of the gap each frame.
            mainC.transform.position = Vector3.Lerp(mainC.transform.position, cPos[1].transform.position, 0.1f);
            mainC.transform.rotation = Quaternion.Lerp(mainC.transform.rotation, cPos[1].transform.rotation, 0.1f);
        }
        else
            mainC.transform.rotation = Quaternion.Lerp(mainC.transform.rotation, cPos[status].transform.rotation, 0.1f);

        // temp code, to delete units.
        if (Input.GetKeyDown(KeyCode.G))
            foreach (Unit u in Singleton<Squad>.instance.units.ToArray())
                u.ChangeHealth(-100);
    }

    /// <summary>
    /// Plain increment with none of SetStatus's side effects, so reaching 2 this way does not start
    /// a game.
    /// </summary>
    public void IncrementStatus()
    {
        status++;
    }

    /// <summary>
    /// Example: SetStatus(1) while the Playing preference is 1 hides the load screen, then the
    /// nested call sets status to 4 and the load screen is shown again, so the call ends in the
    /// resume state.
    /// </summary>
    public void SetStatus(int i)
    {
        status = i;

        if(i==1)
        {
            loadScreen.SetActive(false);
            if(PlayerPrefs.GetInt("Playing") == 1)
            {
                SetStatus(4);
                loadScreen.SetActive(true);
            }
        }

        if(i == 2)
            StartGame();

        if (i == 5)
        {
            // Clearing the flag means the next SetStatus(1) goes to squad select instead of
            // resume.
            PlayerPrefs.SetInt("Playing", 0);
            deathScreen.SetActive(true);
        }
    }

    /// <summary>
    /// Generate runs first so the tiles exist before the game and GUI objects are enabled. Each
    /// squad unit is bound to the display at the same index, so there must be at least as many
    /// SoldierDisplay-tagged objects as units.
    /// </summary>
    private void StartGame()
    {
        Singleton<SceneGenerator>.instance.Generate();
        game.SetActive(true);
        GUI.SetActive(true);
        GUI.SendMessage("Init");
        Singleton<Squad>.instance.playing = true;
        Singleton<Hint>.instance.active = true;
        sidePanel.SetActive(true);

        for (int i=0;i<Singleton<Squad>.instance.units.Count;i++)
        {
            // set all the soldiers
            soldierDisplays[i].GetComponent<unitPanel>().SetUnit(Singleton<Squad>.instance.units[i]);
        }

        // hide squadpicker
        squadPicker.SetActive(false);
    }

    public void LoadGame()
    {
        // When Playing is 1, Generate reuses the stored seed and rebuilds the same map before Load
        // is called.
        Singleton<SceneGenerator>.instance.Generate();
        Singleton<SaveLoad>.instance.Load();
        game.SetActive(true);
        GUI.SetActive(true);
        GUI.SendMessage("Init");
        Singleton<Squad>.instance.playing = true;
        Singleton<Hint>.instance.active = true;
        sidePanel.SetActive(true);

        for (int i = 0; i < Singleton<Squad>.instance.units.Count; i++)
        {
            // set all the soldiers
            soldierDisplays[i].GetComponent<unitPanel>().SetUnit(Singleton<Squad>.instance.units[i]);
        }
        loadScreen.SetActive(false);
        // Status is assigned directly rather than through SetStatus(2), which would call StartGame
        // and generate the map a second time.
        status = 2;
    }

    public void Reset()
    {
        // The scene keeps its head tile, and the saved data is wiped before returning to the start
        // room.
        Singleton<SceneGenerator>.instance.Reset();
        Singleton<SaveLoad>.instance.ResetSaveData();
        SetStatus(0);
    }

    public void newLevel()
    {
        Singleton<SaveLoad>.instance.ResetSaveData();
        Singleton<Squad>.instance.Reset();
        // Save data and squad are cleared before the reload, so the new scene starts without the
        // previous run.
        SceneManager.LoadScene(0);
    }
}

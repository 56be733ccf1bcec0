/*
 * Sets up and runs a PvP match scene. Awake picks one of the first two music clips and plays it,
 * muted or not according to GameManager.key_sound, which Update re-checks every frame. Start
 * resets the match state in GameManager and DataController and places a random background under
 * posInstanceBG. Win and Lose exclude each other: the first one called sets its flag, hides the
 * joystick and Huong, and opens its panel, and the other call is then ignored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIPVP : MonoBehaviour {

    public GameObject systemPause, systemWin, systemLose, systemJoytick, Huong;

    private bool checkWin, checkLose;

    private int currentStage;

    public Transform posInstanceBG;

    //Music
    private int randomMusic;
    public AudioClip[] AudioClipClip;
    public AudioSource BGMusic_GamePlay;

    /// <summary>
    /// Only indices 0–5 are ever drawn, so the entries after the first BG6 are not reached.
    /// </summary>
    string[] nambg = new string[] { "BG1", "BG2", "BG3", "BG4", "BG5", "BG6", "BG1", "BG2", "BG3", "BG4", "BG5", "BG6", "BG4", "BG5", "BG6"};

    public GameObject itemdropPVP;

    void Awake()
    {
        GameManager.isMSGamePlay = true;
        AdsVideoController.LoadAdVideoRewardFull();

        //Music
        randomMusic = Random.Range(0, 2);
        BGMusic_GamePlay.clip = AudioClipClip[randomMusic];
        if (GameManager.key_sound == 0)
        {
            BGMusic_GamePlay.mute = true;
        }
        else
        {
            BGMusic_GamePlay.mute = false;
        }

        BGMusic_GamePlay.Play();
    }
	// Use this for initialization
	void Start () {

        // timeScale persists across scene loads, and OnclickPause sets it to 0 before Shop can be
        // loaded, so it is restored here.
        Time.timeScale = 1;
        GameManager.AllEnemy.Clear();

        GameManager.Stop = false;
        GameManager.isCrit = false;
        GameManager.numberCombo = 0;

        GameManager.isWin = false;

        GameManager.coinDropfollowStage = 0;
        GameManager.Gift = 1;
        GameManager.CountItemDrop = 0;

        DataController.ItemDropsInGamePlay.Clear();
        DataController.JewelDropsInGamePlay.Clear();


        InstaceBackground();

    }

    void InstaceBackground() {
        // Gives an index from 0 to 5 inclusive, picking BG1 through BG6 once each.
        int index = Random.Range(0, 6);

        GameObject background = Instantiate(Resources.Load(nambg[index]), posInstanceBG.position, Quaternion.identity) as GameObject;
        background.transform.parent = posInstanceBG;
        background.transform.localPosition = Vector3.zero;

    }

    void InstanceItemDrop()
    {
        // Spawns a drop at a random whole x from 0 to 19, then schedules itself again in 5
        // seconds, so once started it repeats until the Invoke is cancelled or the object is
        // destroyed.
        Instantiate(itemdropPVP, new Vector3(Random.Range(0, 20), 0.5f, 0f), Quaternion.identity);

        Invoke("InstanceItemDrop",5f);
    }

	void Update () {
        //Music
        if (GameManager.key_sound == 0)
        {
            BGMusic_GamePlay.mute = true;
        }
        else
        {
            BGMusic_GamePlay.mute = false;

        }

    }

    public void Win()
    {
        if (checkLose == false)
        {
            checkWin = true;
            systemJoytick.SetActive(false);
            Huong.SetActive(false);

            systemWin.SetActive(true);
        }
    }

    public void Lose()
    {
        if (checkWin == false)
        {
            checkLose = true;
            systemJoytick.SetActive(false);
            Huong.SetActive(false);
            systemLose.SetActive(true);
        }
    }

    void OnclickPause()
    {
        AudioController.Instance.SoundbuttonAll();
        systemPause.SetActive(true);
        // A timeScale of 0 also stops Invoke timers and other scaled-time updates until something
        // sets it back.
        Time.timeScale = 0;
    }

    public void OnclickMenu()
    {
        AudioController.Instance.SoundbuttonAll();
        SceneManager.LoadScene("Shop");
    }
        
}

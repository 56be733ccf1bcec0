/*
 * Runs one gameplay stage from setup to win or loss. Start resets shared GameManager state,
 * preloads each distinct enemy prefab of the stage into the SpawnPool, fills the labels, adds a
 * background and schedules InstanceEnemy two seconds later. GameManager.DataInstace[stage] holds
 * the waves, each an array of enemy indices; InstanceEnemy starts the next wave through SinhCon
 * only while GameManager.AllEnemy is empty. Every spawned enemy's EnemyKilled event feeds OnDeath
 * for experience, and checkWin and checkLose keep CheckWinStage and Lose from both taking effect.
 */
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InstanceEnemyController : MonoBehaviour
{
  public GameObject systemPause;
  public GameObject systemWin;
  public GameObject systemLose;
  public GameObject systemJoytick;
  public GameObject Huong;

  GameObject enemy;
  int countEnemyofTurn;
  /// <summary>
  /// Counts waves whose last enemy has been spawned and doubles as the index of the wave being
  /// spawned; with three waves it reaches 3 only after the final spawn, which Update needs for a
  /// win.
  /// </summary>
  int countWave;
  int Enemy;

  //Pool Manager
  SpawnPool pool;
  Vector3 PosInstance;

  bool checkWin = false;
  bool checkLose = false;
  int currentExp;
  int ExpStage;

  public GameObject Player;
  /// <summary>
  /// Captured in Start and left unchanged when CheckWinStage advances GameManager.stage, so the
  /// replay and next-stage buttons use it.
  /// </summary>
  int currentStage;
  public GameObject systemExp;

  /// <summary>
  /// Indexed by stage / 10 for normal stages (0 to 19 for stages 0 to 199, matching the 20 entries)
  /// and by a random 0 to 5 for boss stages.
  /// </summary>
  string[] nambg = { "BG1", "BG2", "BG3", "BG4", "BG5", "BG6", "BG1", "BG2", "BG3", "BG4", "BG5", "BG6", "BG1", "BG2", "BG3", "BG4", "BG5", "BG6", "BG5", "BG6" };

  public Transform posInstanceBG;

  public GameObject btnMenu;
  public GameObject Tutorial;

  public GameObject btnPause;
  /// <summary>
  /// The code shifts its ClipRect x by the fraction of the level's experience gained, sets it to -1
  /// on level-up and to 0 at level 90 or above.
  /// </summary>
  public tk2dClippedSprite ExpOfPlayer;
  public Transform pointIntanceMAnTuto;
  public GameObject manTutorial;

  public tk2dTextMesh textMeshStage;
  public tk2dTextMesh textMeshWave;

  public GameObject Notifice;
  public Transform pointIntanceNotifice;

  private void Awake()
  {
    pool = gameObject.GetComponent<SpawnPool>();
    GameManager.isMSGamePlay = true;
    AdsVideoController.LoadAdVideoRewardFull();
    UniRate.Instance.OnUserAttemptToRate += OnUserAttemptToRate;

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
  void Start()
  {
    // Time.timeScale survives scene loads and OnclickPause sets it to 0, so it is reset before
    // play starts.
    Time.timeScale = 1f;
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
    for (int i = 0; i < 3; i++)
    {
      if (GameManager.levelPets[i] > 0)
      {
        pets[i].SetActive(true);
      }
      else
      {
        pets[i].SetActive(false);
      }
    }

    Invoke("InstanceEnemy", 2);

    // Example: stage 5 gives 10 + 85 = 95; with BonusExp 20, ExpStage = 95 + 1900 / 100 = 114,
    // integer division dropping any fraction.
    currentExp = 10 + GameManager.stage * 17;
    ExpStage = currentExp + (currentExp * GameManager.BonusExp / 100);
    currentStage = GameManager.stage;

    if (currentStage < 200)
    {
      // Stages below 200 are shown as chapter-level in groups of ten, so stage 23 reads "Stage
      // 3-4". Stages 200-214 are the big bosses, numbered 1-15 from stage 200.
      textMeshStage.text = "Stage " + (currentStage / 10 + 1).ToString() + "-" + (currentStage % 10 + 1).ToString();
      textMeshStage.Commit();
    }
    else
    {
      textMeshStage.text = "Boss -" + (currentStage - 200 + 1).ToString();
      textMeshStage.Commit();
    }

    textMeshWave.text = "Wave: 1 / " + GameManager.DataInstace[GameManager.stage].Length.ToString();
    textMeshWave.Commit();

    // ExpMaxlvPlayer is read at lvPlayer - 1; with expPlayer 50 and a cap of 200 the bar shifts by
    // 0.25.
    if (GameManager.lvPlayer < 90)
    {
      ExpOfPlayer.ClipRect = new Rect(ExpOfPlayer.ClipRect.x + ((float)GameManager.expPlayer / GameManager.ExpMaxlvPlayer[GameManager.lvPlayer - 1]), 0, 1, 1);
    }
    else
    {
      ExpOfPlayer.ClipRect = new Rect(0, 0, 1, 1);
    }
    checkIndexEnemy();
    InstaceBackground();
    if (GameManager.Tutorial == 0)
    {
      btnPause.GetComponent<Collider>().enabled = false;
    }
  }
  public List<int> listTam = new List<int>();
  /// <summary>
  /// Walks every index of every wave of currentStage and, the first time an index appears, loads
  /// "Enemy/&lt;index&gt;", spawns and at once despawns it so the pool holds an instance before
  /// waves begin; waves {1,1},{1,2} load 1 and 2 once each.
  /// </summary>
  void checkIndexEnemy()
  {
    listTam.Clear();
    for (int i = 0; i < GameManager.DataInstace[currentStage].Length; i++)
    {
      for (int j = 0; j < GameManager.DataInstace[currentStage][i].Length; j++)
      {
        IndexEnemy = GameManager.DataInstace[currentStage][i][j];
        if (listTam.Contains(IndexEnemy) == false)
        {
          GameObject Obj = Resources.Load("Enemy/" + IndexEnemy) as GameObject;
          enemy = pool.Spawn(Obj, new Vector3(0.0f, -2.05f, 0), Quaternion.identity).gameObject;
          pool.Despawn(enemy.transform);
          listTam.Add(IndexEnemy);
        }
      }

    }

  }
  void OnUserAttemptToRate()
  {
    GameManager.rate = 1;
  }

  void InstaceBackground()
  {
    int j;
    if (GameManager.stage < 200)
    {
      j = GameManager.stage / 10;
    }
    else
    {
      j = Random.Range(0, 6);
    }
    GameObject Background = (GameObject)Instantiate(Resources.Load(nambg[j]), posInstanceBG.position, Quaternion.identity);
    Background.transform.parent = posInstanceBG;
    Background.transform.localPosition = Vector3.zero;
  }

  /// <summary>
  /// Mute is refreshed every frame, so the sound toggle in PauseGameController takes effect while
  /// the stage runs.
  /// </summary>
  void Update()
  {
    if (GameManager.stage < 215)
    {
      if (checkListEnemyDie() == true && checkWin == false)
      {
        // Between waves the list can be empty while countWave is still short of the total, so no
        // early win; a stage with no waves meets this on the first frame.
        if (countWave == GameManager.DataInstace[GameManager.stage].Length)
        {
          CheckWinStage();
        }
      }
    }
    if (GameManager.key_sound == 0)
    {
      BGMusic_GamePlay.mute = true;
    }
    else
    {
      BGMusic_GamePlay.mute = false;
    }
  }
  public AudioClip[] AudioClipClip;
  public AudioSource BGMusic_GamePlay;

  /// <summary>
  /// Ignored after a loss; setting checkWin stops both the Update check and further InstanceEnemy
  /// scheduling.
  /// </summary>
  void CheckWinStage()
  {
    if (checkLose == false)
    {
      checkWin = true;
      systemJoytick.SetActive(false);
      Huong.SetActive(false);
      systemWin.SetActive(true);
      systemWin.GetComponent<SystemWin>().currentstage = currentStage;
      GameManager.MaxClipDaily[1]++;

      // Boss stages leave GameManager.stage unchanged, which is why OnclickNext relies on
      // currentStage.
      if (GameManager.stage < 200)
      {
        GameManager.stage++;
      }

      if (GameManager.stage > GameManager.key_stage)
      {
        if (currentStage < 200)
        {
          GameManager.key_stage = GameManager.stage;
        }
      }

      if (GameManager.Tutorial == 1)
      {
        GameObject Tutorial1 = Instantiate(Tutorial, btnMenu.transform.position, Quaternion.identity);
        Tutorial1.transform.parent = btnMenu.transform;
        Tutorial1.transform.localPosition = Vector3.zero;
        GameObject pointIntanceManTut = Instantiate(manTutorial, pointIntanceMAnTuto.position, Quaternion.identity);
        pointIntanceManTut.transform.parent = pointIntanceMAnTuto;
        pointIntanceManTut.transform.localPosition = new Vector3(0, 1.5f, 0);
      }
      // The rating prompt and the ad are exclusive. GameManager.stage is already the next stage
      // here. Example: countAds 6, stage 7, rate 0 prompts; countAds 8 with key_VIP 0 shows an ad.
      if (GameManager.countAds % 6 == 0 && GameManager.stage >= 6 && GameManager.rate == 0)
      {
        UniRate.Instance.PromptIfNetworkAvailable();
      }
      else
      {
        if (GameManager.stage > 6)
        {
          if (GameManager.countAds % 2 == 0 && (int)GameManager.key_VIP == 0)
          {
            AdsVideoController.ShowAdFull();
          }
        }
      }
      GameManager.countAds++;
    }
  }
  /// <summary>
  /// Ignored once the stage is won; uses the same ad rule as a win but never the rating prompt, and
  /// sets checkLose so CheckWinStage can no longer run.
  /// </summary>
  public void Lose()
  {
    if (checkWin == false)
    {
      if (GameManager.stage > 6)
      {
        if (GameManager.countAds % 2 == 0 && (int)GameManager.key_VIP == 0)
        {
          AdsVideoController.ShowAdFull();
        }
      }
      GameManager.countAds++;
      checkLose = true;
      systemJoytick.SetActive(false);
      Huong.SetActive(false);
      systemLose.SetActive(true);
    }

  }

  bool checkListEnemyDie()
  {
    bool check = false;
    if (GameManager.AllEnemy.Count == 0)
    {
      check = true;
    }
    else
    {
      check = false;
    }
    return check;
  }

  /// <summary>
  /// Reschedules itself before the empty check, so polling continues every 2.5 seconds while
  /// enemies live and ends once countWave reaches the wave total or the stage is won.
  /// </summary>
  void InstanceEnemy()
  {
    if (countWave < GameManager.DataInstace[GameManager.stage].Length)
    {
      if (checkWin == false)
      {
        Invoke("InstanceEnemy", 2.5f);
        if (checkListEnemyDie() == true)
        {
          SinhCon();
          textMeshWave.text = "Wave: " + (countWave + 1).ToString() + " / " + GameManager.DataInstace[GameManager.stage].Length.ToString();
          textMeshWave.Commit();
        }
      }
    }

  }

  /// <summary>
  /// Chains itself every 0.02 seconds until the wave is done, so a wave of three spawns at 0, 0.02
  /// and 0.04 seconds and then advances countWave. Adding each enemy to AllEnemy at once keeps
  /// InstanceEnemy from starting another wave meanwhile.
  /// </summary>
  void SinhCon()
  {
    Enemy = GameManager.DataInstace[GameManager.stage][countWave][countEnemyofTurn];

    PosInstance = new Vector3(Random.Range(-11f, 24f), -2.05f, 0);
    switch (Enemy)
    {

      case 33:
        enemy = pool.Spawn(Resources.Load("Enemy/33") as GameObject, PosInstance - new Vector3(0, 1.05f, 0), Quaternion.identity).gameObject;
        enemy.gameObject.GetComponent<BossController>().EnemyKilled += new System.EventHandler(OnDeath);
        GameManager.AllEnemy.Add(enemy);
        break;

      default:
        enemy = pool.Spawn(Resources.Load("Enemy/" + Enemy) as GameObject, PosInstance, Quaternion.identity).gameObject;
        if (enemy.gameObject.GetComponent<EnemyController>() != null)
        {
          enemy.gameObject.GetComponent<EnemyController>().EnemyKilled += new System.EventHandler(OnDeath);
        }
        else if (enemy.gameObject.GetComponent<BossController>() != null)
        {
          enemy.gameObject.GetComponent<BossController>().EnemyKilled += new System.EventHandler(OnDeath);
        }
        GameManager.AllEnemy.Add(enemy);
        break;
    }
    countEnemyofTurn++;
    if (countEnemyofTurn < GameManager.DataInstace[GameManager.stage][countWave].Length)
    {
      Invoke("SinhCon", 0.02f);
    }
    else
    {
      countWave++;
      countEnemyofTurn = 0;
    }
  }

  /// <summary>
  /// Example: ExpStage 114, cap 200, expPlayer 150 becomes 264, so the level rises, expPlayer
  /// resets to 0 and the 64 above the cap is not carried over.
  /// </summary>
  public void OnDeath(System.Object sender, System.EventArgs e)
  {
    GameManager.MaxClip[0]++;
    GameManager.MaxClipDaily[4]++;
    if (GameManager.lvPlayer < 90)
    {
      GameManager.expPlayer += ExpStage;
      ExpOfPlayer.ClipRect = new Rect(ExpOfPlayer.ClipRect.x + ((float)ExpStage / GameManager.ExpMaxlvPlayer[GameManager.lvPlayer - 1]), 0, 1, 1);
      GameObject Exp = Instantiate(systemExp, Player.transform.position + new Vector3(0, 1.5f, 0), Quaternion.identity);
      Exp.GetComponent<TextmeshBlood>().Blood = ExpStage;
      if (GameManager.expPlayer >= GameManager.ExpMaxlvPlayer[GameManager.lvPlayer - 1])
      {
        AudioController.Instance.SoundPlayerlevelUp();
        GameManager.expPlayer = 0;
        ExpOfPlayer.ClipRect = new Rect(-1, 0, 1, 1);
        GameManager.lvPlayer++;
        Player.GetComponent<PlayerController>().UpLevel();
      }
    }
    else
    {
      ExpOfPlayer.ClipRect = new Rect(0, 0, 1, 1);
    }
  }

  void OnclickPause()
  {
    AudioController.Instance.SoundbuttonAll();
    systemPause.SetActive(true);
    Time.timeScale = 0;
  }


  /// <summary>
  /// Boss stages do not advance GameManager.stage, so after boss stage 200 this loads 201; after
  /// stage 23 it gives 24 either way.
  /// </summary>
  void OnclickNext()
  {
    AudioController.Instance.SoundbuttonAll();
    GameManager.stage = currentStage + 1;
    SceneManager.LoadScene("GamePlay");
  }

  public void OnclickMenu()
  {
    AudioController.Instance.SoundbuttonAll();
    SceneManager.LoadScene("Shop");
  }

  /// <summary>
  /// Undoes the advance CheckWinStage made on a win.
  /// </summary>
  void OnclickRePlay()
  {
    AudioController.Instance.SoundbuttonAll();
    GameManager.stage = currentStage;
    SceneManager.LoadScene("GamePlay");
  }

  int randomMusic;
  int IndexEnemy;
  public GameObject[] pets;
  public void NotificeFullItem()
  {
    GameObject Noti = Instantiate(Notifice, pointIntanceNotifice.position, Quaternion.identity);
    Noti.transform.parent = pointIntanceNotifice;
    Noti.transform.localPosition = new Vector3(0, 1f, 0);
  }
}

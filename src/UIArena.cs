/*
 * Runs the client side of a networked arena match. At scene start it picks music and a mirrored
 * background and resets shared GameManager and DataController state. Joystick, skill and emote
 * input goes to the local PlayerPVP registered through SetDataPlayer. The match clock is a start
 * time sent by buffered RPC from the room creator and resent by any new master. Each frame the
 * remaining time is derived from PhotonNetwork.time, and when it runs out the win screen shows
 * unless a loss came first.
 */
using UnityEngine;
using Photon;
using UnityEngine.SceneManagement;
using com.mansion.optMobPixel;
using ExitGames.Client.Photon;

public class UIArena  : Photon.PunBehaviour,IPunObservable
{
	public GameObject systemPause;
	public GameObject systemWin;
	public GameObject systemLose;
	/// <summary>
	/// checkWin and checkLose are set once a result screen shows, and each blocks the other result,
	/// so a match ends with only one of them.
	/// </summary>
	private bool checkWin;
	private bool checkLose;

	private int currentStage; 

	public Transform posInstanceBG;
	/// <summary>
	/// Only the first six names can be picked, since InstaceBackground takes its index from
	/// Random.Range(0,6).
	/// </summary>
	string[] nambg = { "BG1", "BG2", "BG3", "BG4", "BG5", "BG6", "BG1", "BG2", "BG3", "BG4", "BG5", "BG6", "BG4", "BG5", "BG6" };
	private int randomMusic;
	public AudioClip[] AudioClipClip;
	public AudioSource BGMusic_GamePlay;

	// Use this for initialization
	void Awake ()
	{
		GameManager.isMSGamePlay = true;
		AdsVideoController.LoadAdVideoRewardFull ();

		// Integer Random.Range excludes the upper bound, so only clips 0 and 1 are used and
		// AudioClipClip needs at least two entries.
		randomMusic = Random.Range (0, 2);
		BGMusic_GamePlay.clip = AudioClipClip [randomMusic];

		if (GameManager.key_sound == 0) {
			BGMusic_GamePlay.mute = true;
		} else {
			BGMusic_GamePlay.mute = false;
		}

		BGMusic_GamePlay.Play();
	}

	void Start ()
	{
		Time.timeScale = 1;

		GameManager.AllEnemy.Clear ();
		GameManager.Stop = false;
		GameManager.isCrit = false;
		GameManager.numberCombo = 0;

		GameManager.isWin = false;

		GameManager.coinDropfollowStage = 0;
		GameManager.Gift = 1;
		GameManager.CountItemDrop = 0;

		DataController.ItemDropsInGamePlay.Clear ();
		DataController.JewelDropsInGamePlay.Clear ();

		InstaceBackground();
	}

	public void ShowEmo()
	{
		if (_player != null) {
			// Each call flips every emotion between shown and hidden. Nothing happens before a
			// player is set.
			isShowEmo = !isShowEmo;
			for (int i = 0; i < emotions.Length; i++) {
				if (isShowEmo) {
					emotions [i].ShowEmo ();
				} else {
					emotions [i].HideEmo ();
				}
			}
		}
	}
	public void ChoiceEmo(int id)
	{
		if (_player != null) {
			_player.SetEmoLocal (id);
		}
	}

	private const string TimeToStartProp="timeStartProp";
	private const string TimeToInstanceItem="timeInstanceItem";
	/// <summary>
	/// Last second the master acted on, so the item drop and the timeout flag run once per second
	/// instead of once per frame.
	/// </summary>
	private int _timeLocal = 0;
	/// <summary>
	/// Whole-second PhotonNetwork.time at which the match began. It is set only through
	/// SetTimeServer.
	/// </summary>
	private int _timeStart = 0;
	/// <summary>
	/// Receiving the start time starts the countdown. Because it is sent buffered, clients joining
	/// later also get it and compute the same remaining time.
	/// </summary>
	[PunRPC]
	void SetTimeServer(int TimeServer)
	{		
		isCount = true;
		_timeStart = TimeServer;
	}

	public tk2dTextMesh _txtTime;
	bool isReadyIntance = false;
	bool isStart = false;

	public GameObject _itemDrop;
	bool isCount = false;
	void Update ()
	{
		// Ping is the round-trip time in milliseconds. For example, 350 ms is not under 200 but is
		// under 500, so the bar sprite is "3".
		if (PhotonNetwork.GetPing () < 200) {
			SpritePing.SetSprite ("4");
		} else if (PhotonNetwork.GetPing () < 500) {
			SpritePing.SetSprite ("3");
		} else if (PhotonNetwork.GetPing () < 1000) {
			SpritePing.SetSprite ("2");
		} else {
			SpritePing.SetSprite ("1");
		}

		#region Time
		if (isCount) {
			// Example: a start of 1000 and a network time of 1125 give 600 - 125 = 475 seconds
			// left, shown as 07:55.
			int secondsLeft = (maxTinme - ((int)PhotonNetwork.time - _timeStart));
			if (secondsLeft < 0) {
				// This runs once, since CheckWinStage sets checkWin, and an earlier Lose also
				// keeps it from running.
				if (!checkLose && !checkWin) {
					CheckWinStage ();
				}
			} else {
				int valueMin = secondsLeft / 60;
				int valueSec = secondsLeft % 60;
				string secondsText;
				if (valueSec < 10) {
					secondsText = "0" + valueSec;
				} else {
					secondsText = "" + valueSec;
				}
				// A leading "0" below ten minutes; the very start shows 10:00.
				_txtTime.text = (valueMin < 10 ? "0" : "") + valueMin + ":" + secondsText;
				if (PhotonNetwork.isMasterClient) {
					// Zero is skipped and each second is handled once, so drops spawn at 600, 590
					// and so on down to 10.
					if ((secondsLeft != 0) && (secondsLeft != _timeLocal)) {
						_timeLocal = secondsLeft;
						if (secondsLeft % 10 == 0) {
							InstanceItemDrop ();
						}
						// From 99 seconds left onward, the room's TimeOut property is set to 1
						// again every second.
						if (secondsLeft < timeJoin) {
							Hashtable hash = new Hashtable ();
							hash.Add ("TimeOut", 1);
							PhotonNetwork.room.SetCustomProperties (hash);
						}
					}
				}
			}
		}
		#endregion

		// The mute state is rechecked every frame, so a change to key_sound during play takes
		// effect.
		if (GameManager.key_sound == 0) {
			BGMusic_GamePlay.mute = true;
		} else {
			BGMusic_GamePlay.mute = false;
		}
	}

	void InstanceItemDrop ()
	{
		ItemDropPVP itempDrop = _itemDrop.GetComponent<ItemDropPVP> ();
	

		//Type
		int type = Random.Range (0, 4);
		//Choice random normal or hp...
		int kind = Random.Range (0, 5);
		int id = 0;
		// Kinds 1 to 4 draw an id from 0 to 14, and kind 0 draws one from 0 to 10.
		if (kind > 0 && kind < 5) {
			id = Random.Range (0, 15);
		} else if (kind == 0) {
			id = Random.Range (0, 11);
		}
		// A scene object belongs to the room, not to the master. Its x is a whole number from 0 to
		// 49 because the integer overload is used.
		GameObject itemDrop = PhotonNetwork.InstantiateSceneObject ("Network/GamePlay/ItemDropPVP", new Vector3 (Random.Range (0, 50), 4.5f, 0), Quaternion.identity, 0, null);

		// StartItem runs while the object is inactive, and it is reactivated only once kind, type
		// and id are set.
		itemDrop.SetActive (false);
		itemDrop.GetComponent<ItemDropPVP> ().StartItem (kind, type, id);
		itemDrop.SetActive (true);
	}


	/// <summary>
	/// MovePlayer, Jump and the skill relays call _player without a null check, so they depend on
	/// this having run first.
	/// </summary>
	public void SetDataPlayer(PlayerPVP player)
	{
		player.Boxskill = BoxSkill;
		player.layerMaskBlack = _layerMaskBlack;
		player.NumberCD = _numberCD;
		player.texhMeshNumberCountdown = _textMeshCD; 
		player.CMR = _camera;
		player.lightThumb = _lightThumb;
		player.btnAtk = _btnAttack;
		player.pointIntanceCombo = pointInstanceCombo;
		player.systemJoytick = _joytick;
		player._UIArena = this.gameObject;
		_player = player;
	}


	public override void OnCreatedRoom ()
	{
		// Only the room's creator sends the start time. It goes to everyone buffered, so later
		// joiners receive it too.
		photonView.RPC ("SetTimeServer", PhotonTargets.AllBuffered, (int)PhotonNetwork.time);
	}

	private void InstaceBackground()
	{
		// Both halves use the same prefab. The second is shifted 38.38 units right and flipped on
		// x, forming a mirrored pair.
		int ranBG = Random.Range(0,6);
		GameObject _smokeBG1 = (GameObject)Instantiate(Resources.Load(nambg[ranBG]),posInstanceBG.position,Quaternion.identity);
		GameObject _smokeBG2 = (GameObject)Instantiate(Resources.Load(nambg[ranBG]),posInstanceBG.position,Quaternion.identity);
		_smokeBG1.transform.parent = posInstanceBG;
		_smokeBG1.transform.localPosition = Vector3.zero;
		_smokeBG2.transform.parent = posInstanceBG;
		_smokeBG2.transform.localPosition = new Vector3(38.38f,0,0);
		_smokeBG2.transform.localScale = new Vector3(-1,1,1);
	}

    void CheckWinStage()
    {
        if (!checkLose)
        {
            _joytick.SetActive(false);
            systemWin.SetActive(true);
            checkWin = true;
        }
    }

   
    public void Lose()
    {
		if (!checkWin) {
			// The object is spawned over the network at the local player's position, which
			// requires _player to be set.
			PhotonNetwork.Instantiate ("Network/GamePlay/Mo", _player.gameObject.transform.position, transform.rotation, 0);
			checkLose = true;
			_joytick.SetActive (false);
			systemLose.SetActive (true);
		}
    }

    bool checkListEnemyDie()
    {
        bool _val;

        if (GameManager.AllEnemy.Count == 0)
        {
            _val = true;
        }
        else
        {
            _val = false;
        }
        return _val;
    }

    void OnclickPause()
    {
        AudioController.Instance.SoundbuttonAll();
        systemPause.SetActive(true);
        // A timeScale of 0 freezes scaled time, and Start sets it back to 1 when a scene loads.
        Time.timeScale = 0;
    }

    void OnclickNext()
    {
        AudioController.Instance.SoundbuttonAll();
        GameManager.stage = currentStage + 1;
        SceneManager.LoadScene("GamePlay");
    }

    public void OnclickMenu()
    {
		AudioController.Instance.SoundbuttonAll ();
		SceneManager.LoadScene ("Shop");  
	}

    void OnclickRePlay()
    {
        AudioController.Instance.SoundbuttonAll();
        GameManager.stage = currentStage;
        SceneManager.LoadScene("GamePlay");
    }

    public PlayerPVP _player;
	// qua trinh dang nhap
	public override void OnJoinedRoom()
	{
		// Each joining client spawns its own networked player at a fixed start point.
		PhotonNetwork.Instantiate("Network/GamePlay/Player",new Vector3(-3.87f,-1.91f,0),transform.rotation,0);
	}

	public GameObject _joytick;

	public void MovePlayer(Vector2 _dir)
	{
		_player.OnMoveJoy(_dir);
	}

	public void ClickThumb()
	{
		_player.OnClickThumb ();
	}

	public GameObject _btnAttack;

	public void StopPlayer()
	{
		_player.OnStopPlayer ();
	}

	public void Jump()
	{
		_player.OnclickJump ();
	}

	public GameObject[] BoxSkill;
	public GameObject[] _layerMaskBlack;
	public GameObject[] _numberCD;
	public tk2dTextMesh[] _textMeshCD;
	public GameObject _camera;
	public GameObject _lightThumb;
	public Transform pointInstanceCombo;
	public void OnClickSkill1()
	{
		_player.OnclickSkill1 ();
	}
	public void OnClickSkill2()
	{
		_player.OnclickSkill2 ();
	}
	public void OnClickSkill3()
	{
		_player.OnclickSkill3 ();
	}

	public override void OnMasterClientSwitched (PhotonPlayer newMasterClient)
	{
		if (PhotonNetwork.isMasterClient) {
			// The new master resends the start time it already holds rather than the current time,
			// so the countdown carries on unchanged.
			photonView.RPC ("SetTimeServer", PhotonTargets.AllBufferedViaServer, _timeStart);
		}
		base.OnMasterClientSwitched (newMasterClient);
	}
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo infor)
	{

	}
	public override void OnDisconnectedFromPhoton ()
	{
		// Losing the connection sends the client back to the menu scene.
		SceneManager.LoadScene ("Menu");
	}

	public tk2dSprite SpritePing;
	private bool isShowEmo=false;
	/// <summary>
	/// Match length in seconds: 600 is ten minutes.
	/// </summary>
	private const int maxTinme = 600;
	/// <summary>
	/// Remaining seconds below which the master marks the room as timed out.
	/// </summary>
	private const int timeJoin = 100;
	public EmotionControll[] emotions;
}

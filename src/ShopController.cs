/*
 * Drives the main menu screen: on load it starts background music, sets the gift button from the
 * rewarded-video state, signs in to the social platform, rebuilds the player's combat stats from
 * equipped items, and resumes whichever tutorial step GameManager records. Start calls
 * SetInfoPlayer, which sums item stats, jewel and special percentages, set bonuses from Tinh and
 * pet percentages, then writes the totals and a power score into GameManager fields. On the first
 * visit after the tutorial, GetTimeServer fetches a server time value and SetTimeServer uses it to
 * reset daily missions and open the daily rewards popup. Button handlers open panels and, while a
 * tutorial step is active, move the pointer through Movetutorial and replace the guide figure held
 * in mantuto. Update refreshes the reward badge, pet visibility and currency text every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GooglePlayGames;

public class ShopController : MonoBehaviour
{
	public GameObject btnBag, btnUpgrade, btnCraft, btnRate, btnPlay, btnRank, btnGift, Sound, btnGiftCode, Player, btnSettingBottom, SystemShop, SystemMisson, SystemBag, SystemGift, systemUpgrade;

	/// <summary>
	/// Its parity picks the bottom-menu direction in OnclickSettingBottom: even gathers the
	/// buttons, odd spreads them. It is incremented on every click.
	/// </summary>
	int countSettingBottom;
	/// <summary>
	/// For each set index 0 to 16, counts how many of GameManager.wear[1] to wear[4] equal that
	/// index, so each entry ends between 0 and 4. SetInfoPlayer fills it and Tinh reads it.
	/// </summary>
	int[] dem = new int[17];
	float hpPlayer, critPlayer;
	int attackPlayer, armorPlayer;
	/// <summary>
	/// Per-item scratch buffers for the three jewel sockets. They are overwritten for each equipped
	/// item before being read.
	/// </summary>
	int[] IncreaseItemJewel = new int[3];
	int[] typeItemJewel = new int[3];
	int[] ItemJewel = new int[3];

	ItemController itemAll;
	public tk2dTextMesh texhMeshCoin, texhMeshGem;
	/// <summary>
	/// Flat set bonuses (Increase...) and summed percentages. They start at zero and are only ever
	/// added to, so their totals depend on SetInfoPlayer running once per instance.
	/// </summary>
	int currentattackPlayer, IncreaseattackPlayer, percentAttack;
	float currenthpPlayer, IncreasehpPlayer;
	int percentHp;
	int currentarmorPlayer, IncreasearmorPlayer, percentArmor;
	int percentCrit, percentlifeSteal, percentcoinDrop, percentreturndame, percentEXP;
	GameObject _tuto;
	public GameObject Tutorial, Box1, Equip, CloseBag, Box1Upgrade, btnUpgradeIN, btnCraftINON, btnCraftIN, HandTutorial, box1Jewel, BoxJewel1, CloseUpgrade,
	manTutorial;
	public Transform[] pointInstanceMan;
	GameObject mantuto, handTutorial;
	public GameObject pointRed;
	/// <summary>
	/// Thresholds for eight achievement missions with five tiers each. Update compares
	/// GameManager.MaxClip[i] with the tier at index receive[i]; for example, mission 0 with
	/// receive 2 needs 2000.
	/// </summary>
	int[][] maxOfMax = new int[8][] { new int[5] { 100, 500, 2000, 5000, 20000 }, new int[5] { 5, 10, 15, 25, 35 }, new int[5] { 1, 10, 25, 50, 100 }, new int[5] { 5, 10, 30, 60, 90 }, new int[5] { 10, 20, 50, 100, 500 }, new int[5] { 5, 20, 100, 500, 1000 }, new int[5] { 20000, 50000, 100000, 250000, 500000 }, new int[5] { 2, 7, 30, 70, 120 } };
	/// <summary>
	/// One threshold per daily mission, checked only while GameManager.receiveDaily[i] is 0.
	/// </summary>
	int[] maxOfMaxDaily = new int[8] { 3, 5, 10, 2, 200, 5, 5, 7 };
	/// <summary>
	/// Set in Start to true when any daily reward entry is -1 or 0. It gates the daily rewards
	/// popup in SetTimeServer.
	/// </summary>
	bool isGetAll;
	GameObject AudioC;
	int randomMusic;
	public AudioClip[] AudioClipClip; 
	public GameObject SystemGiftCode;
	public GameObject[] arrButtonAdd;
	public GameObject[] _pets;
	public GameObject _systemPet;
	/// <summary>
	/// Static, so it survives scene reloads and sign-in is attempted on each menu load only until
	/// one succeeds.
	/// </summary>
	public static bool isLoginSuccess;
	GameObject Loading;
	int _powerPlayer;
	/// <summary>
	/// Server time value parsed in GetTimeServer and compared with GameManager._saveDay.
	/// </summary>
	int _timeNetwork;
	public GameObject _effectSet;

	void Awake()
	{
		AudioC = GameObject.FindGameObjectWithTag("Audio");
		GameManager.isMSGamePlay = false;
		// The integer overload excludes the upper bound, so this yields 0 or 1 and AudioClipClip
		// needs at least two clips.
		randomMusic = UnityEngine.Random.Range(0, 2);
		AudioC.GetComponent<AudioSource>().clip = AudioClipClip[randomMusic];
		AudioC.GetComponent<AudioSource>().Play();

		// The gift button appears only when a rewarded video is already loaded. Otherwise a load
		// is requested and the button stays hidden until a later menu load.
		if (AdsVideoController.rewardBasedVideo != null && AdsVideoController.rewardBasedVideo.IsLoaded())
		{
			btnGift.SetActive(true);
		}
		else
		{
			btnGift.SetActive(false);
			AdsVideoController.LoadAdVideoRewardFull();
		}
	}
	void Start()
	{
		if (!isLoginSuccess)
		{
			Social.localUser.Authenticate((bool success) =>
		  {
			  if (success)
			  {
				  isLoginSuccess = true;
				  Debug.Log("You've successfully logged in");
			  }
			  else
			  {
				  Debug.Log("Login failed for some reason");
			  }
		  });
		}

		// Players above level 2 skip the tutorial by jumping to stage 10.
		if (GameManager.lvPlayer > 2)
		{
			GameManager.Tutorial = 10;
		}
		// Grants one starter jewel once; JewelStart is raised afterwards so the block never
		// repeats.
		if (GameManager.JewelStart == 0)
		{
			GameManager.CountListJewels++;
			DataController.JewelBags.Add(InfoJewel.Create(GameManager.CountListJewels, 0, 0, 8, 5, "Ruby", DataController.JewelBags.Count, 1));
			GameManager.JewelStart++;
		}
		// Restores normal time, since a paused game may have left timeScale at 0.
		Time.timeScale = 1;
		SetInfoPlayer();
		// MaxClip holds mission progress read by Update; index 6 uses CoinMission, which this
		// keeps at least as high as the current coin total, a high-water mark.
		GameManager.MaxClip[3] = (int)GameManager.key_stage;
		GameManager.MaxClip[1] = (int)GameManager.lvPlayer;
		if (GameManager.CoinMission < GameManager.totalCoin)
		{
			GameManager.CoinMission = GameManager.totalCoin;
		}
		GameManager.MaxClip[6] = GameManager.CoinMission;
		// Tutorial stages 0 to 3 each lock the add buttons and spawn the guide figure. Stages 1 to
		// 3 also place the pointer on the bag, upgrade or craft button respectively.
		if (GameManager.Tutorial == 0)
		{
			LockButtonAdd();
			GameManager.TutorialNoSave = 0;
			mantuto = Instantiate(manTutorial, pointInstanceMan[0].position, Quaternion.identity);
			mantuto.transform.parent = pointInstanceMan[0];
			StartCoroutine(Tutorial1());

		}
		else if (GameManager.Tutorial == 1)
		{
			LockButtonAdd();
			GameManager.TutorialNoSave = 0;
			mantuto = Instantiate(manTutorial, pointInstanceMan[0].position, Quaternion.identity);
			mantuto.transform.parent = pointInstanceMan[0];
			mantuto.transform.localPosition = new Vector3(0, 1.5f, 0);
			_tuto = GameObject.Instantiate(Tutorial, btnBag.transform.position, Quaternion.identity);
		}
		else if (GameManager.Tutorial == 2)
		{
			LockButtonAdd();
			GameManager.TutorialNoSave = 0;
			mantuto = Instantiate(manTutorial, pointInstanceMan[0].position, Quaternion.identity);
			mantuto.transform.parent = pointInstanceMan[0];
			mantuto.transform.localPosition = new Vector3(0, 1.5f, 0);
			_tuto = GameObject.Instantiate(Tutorial, btnUpgrade.transform.position, Quaternion.identity);
		}
		else if (GameManager.Tutorial == 3)
		{
			LockButtonAdd();
			GameManager.TutorialNoSave = 0;
			mantuto = Instantiate(manTutorial, pointInstanceMan[0].position, Quaternion.identity);
			mantuto.transform.parent = pointInstanceMan[0];
			mantuto.transform.localPosition = new Vector3(0, 1.5f, 0);
			_tuto = GameObject.Instantiate(Tutorial, btnCraft.transform.position, Quaternion.identity);
		}
		isGetAll = false;
		// isGetAll becomes true as soon as any entry is -1 or 0, not only when every entry is.
		for (int i = 0; i < GameManager.BonusDailyRewards.Length; i++)
		{
			if (GameManager.BonusDailyRewards[i] == -1 || GameManager.BonusDailyRewards[i] == 0)
			{
				isGetAll = true;
			}
		}
		// The server time fetch runs once per session, once the tutorial is past stage 3.
		// Otherwise, if the last mode was PVP, the PVP selection reopens.
		if (GameManager.countSetTime == 0 && GameManager.Tutorial > 3)
		{
			Loading = Instantiate(Resources.Load("UI/LoadingPVP"), new Vector3(0, 0, -2), Quaternion.identity) as GameObject;
			StartCoroutine(GetTimeServer());
			GameManager.countSetTime++;
		}
		else if (GameManager.IsPVP == 1)
		{
			Instantiate(Resources.Load("UI/SelectPVP"), Vector3.zero, Quaternion.identity);
		}

	}

	IEnumerator GetTimeServer()
	{
		string uploadUrl = "http://pvp-server.example/PvPBattle.php?time";
		WWW w = new WWW(uploadUrl);
		yield return w;
		// On a request error the player sees notification type 2 and the loading overlay is
		// removed. Stats and daily state stay untouched.
		if (w.error != null)
		{
			Notifice(2);
			if (Loading != null)
			{
				Destroy(Loading);
			}
		}
		else
		{
			if (Loading != null)
			{
				Destroy(Loading);
			}
			// The response body is parsed as an integer, so any non-numeric text throws here.
			_timeNetwork = int.Parse(w.text);
			SetTimeServer();
		}
	}

	void SetTimeServer()
	{
		// A server value different from the saved one starts a new daily period: the daily
		// missions are cleared and the new value is stored.
		if (_timeNetwork != GameManager._saveDay)
		{
			RefreshMisionDaily();
			GameManager._saveDay = _timeNetwork;
		}
		// The daily rewards popup opens at most once while CountDailyRewards is 0, after the
		// tutorial, and only when some reward entry is still -1 or 0.
		if (GameManager.CountDailyRewards == 0 && GameManager.Tutorial > 3 && isGetAll)
		{
			GameObject obj = Instantiate(Resources.Load("UI/DailyRewards"), Vector3.zero, Quaternion.identity) as GameObject;
			obj.GetComponent<DailyRewards>()._time = _timeNetwork;
			if (GameManager._saveDay == 0)
			{
				GameManager._saveDay = _timeNetwork;
			}
			if (_timeNetwork != GameManager._saveDay)
			{
				RefreshMisionDaily();
				GameManager._saveDay = _timeNetwork;
			}
			GameManager.CountDailyRewards++;
		}
	}

	/// <summary>
	/// Spawns the shared notification popup; typeNoti selects the message inside
	/// NotificeController.
	/// </summary>
	void Notifice(int typeNoti)
	{
		GameObject obj = Instantiate(Resources.Load("UI/Notifice"), new Vector3(0, 1, -2), Quaternion.identity) as GameObject;
		obj.GetComponent<NotificeController>().type = typeNoti;
	}
	void ProcessAuthentication(bool success)
	{
		if (success)
		{
			Debug.Log("Authenticated, checking achievements");
		}
		else
		{
			Debug.Log("Failed to authenticate");
		}
	}
	private void OnApplicationPause(bool statusPause)
	{
	}

	/// <summary>
	/// Disables the colliders on every add button so they cannot be tapped during tutorial stages.
	/// </summary>
	public void LockButtonAdd()
	{
		for (int i = 0; i < arrButtonAdd.Length; i++)
		{
			arrButtonAdd[i].GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// Starts from the fields' default zeros. It walks six equipment slots in
	/// GameManager.indexItem, where -1 means an empty slot, and sums each item's base hp, attack,
	/// armor and crit.
	/// </summary>
	void SetInfoPlayer()
	{
		for (int i = 0; i < 6; i++)
		{
			if (GameManager.indexItem[i] != -1)
			{
				itemAll = DataController.GetListItemByID(GameManager.indexItem[i]);
				hpPlayer += itemAll.Information.hp;
				attackPlayer += itemAll.Information.attack;
				armorPlayer += itemAll.Information.armor;
				critPlayer += itemAll.Information.crit;


				IncreaseItemJewel[0] = itemAll.Information.Increase1;
				IncreaseItemJewel[1] = itemAll.Information.Increase2;
				IncreaseItemJewel[2] = itemAll.Information.Increase3;
				typeItemJewel[0] = itemAll.Information.typejewel1;
				typeItemJewel[1] = itemAll.Information.typejewel2;
				typeItemJewel[2] = itemAll.Information.typejewel3;
				ItemJewel[0] = itemAll.Information.jewel1;
				ItemJewel[1] = itemAll.Information.jewel2;
				ItemJewel[2] = itemAll.Information.jewel3;
				for (int j = 0; j < 3; j++)
				{
					// A jewel id of 0 means an empty socket. Types 0 to 3 add to hp, attack, armor
					// and crit percent; other types add nothing.
					if (ItemJewel[j] != 0)
					{
						switch (typeItemJewel[j])
						{
							case 0:
								percentHp += IncreaseItemJewel[j];
								break;
							case 1:
								percentAttack += IncreaseItemJewel[j];
								break;
							case 2:
								percentArmor += IncreaseItemJewel[j];
								break;
							case 3:
								percentCrit += IncreaseItemJewel[j];
								break;
						}
					}
				}

				// The special-stat mapping differs from the jewel one: here 2 is crit and 3 is
				// armor. Values above 7 add nothing.
				switch (itemAll.Information.numberSpecial)
				{
					case 0:
						percentHp += itemAll.Information.percentSpecial;
						break;
					case 1:
						percentAttack += itemAll.Information.percentSpecial;
						break;
					case 2:
						percentCrit += itemAll.Information.percentSpecial;
						break;
					case 3:
						percentArmor += itemAll.Information.percentSpecial;
						break;
					case 4:
						percentreturndame += itemAll.Information.percentSpecial;
						break;
					case 5:
						percentcoinDrop += itemAll.Information.percentSpecial;
						break;
					case 6:
						percentEXP += itemAll.Information.percentSpecial;
						break;
					case 7:
						percentlifeSteal += itemAll.Information.percentSpecial;
						break;
				}
			}
		}
		// Only wear slots 1 to 4 are counted. With two pieces of set 5 and two of set 7, dem[5]
		// and dem[7] both become 2.
		for (int j = 0; j < 17; j++)
		{
			if (j == GameManager.wear[1])
			{
				dem[j]++;
			}
			if (j == GameManager.wear[2])
			{
				dem[j]++;
			}
			if (j == GameManager.wear[3])
			{
				dem[j]++;

			}
			if (j == GameManager.wear[4])
			{
				dem[j]++;
			}
		}
		SystemBagController._isFull = false;
		for (int j = 0; j < 17; j++)
		{
			// A count above 3 means all four worn pieces share one set, which turns on the set
			// effect.
			if (dem[j] > 3)
			{
				SystemBagController._isFull = true;
				break;
			}

		}
		if (SystemBagController._isFull)
		{
			_effectSet.SetActive(true);
		}
		else
		{
			_effectSet.SetActive(false);
		}
		Tinh();
		// Level scaling: at level 10 with 300 item hp, base hp is 300 + 5420 + 1576 = 7296.
		// arraydamagePlayer is indexed by level minus 1, so the level must be at least 1.
		currenthpPlayer = hpPlayer + GameManager.lvPlayer * 542 + 1576;
		currentattackPlayer = attackPlayer + (int)GameManager.arraydamagePlayer[(int)GameManager.lvPlayer - 1];
		currentarmorPlayer = armorPlayer + 11 + 4 * (int)GameManager.lvPlayer;

		int IncreaseattackPlayerNoPet;
		float IncreasehpPlayerNoPet;
		// The no-pet totals are taken before the pet percentages are added below, so HpPlayerNoPet
		// and DamagePlayerNoPet exclude pets. Both include the flat set bonuses from Tinh.
		IncreaseattackPlayerNoPet = IncreaseattackPlayer + currentattackPlayer * percentAttack / 100;
		IncreasehpPlayerNoPet = IncreasehpPlayer + (int)(currenthpPlayer * percentHp / 100);
		if (GameManager.levelPets[0] > 0)
			percentHp += GameManager.IncreasePet[0][GameManager.levelPets[0]];
		if (GameManager.levelPets[1] > 0)
			percentAttack += GameManager.IncreasePet[1][GameManager.levelPets[1]];

		// Attack percent uses integer division: 250 attack at 13% gives 3250 / 100 = 32. Hp is
		// computed in float and truncated, so 7296 at 5% gives 364.8, which becomes 364.
		IncreaseattackPlayer = IncreaseattackPlayer + currentattackPlayer * percentAttack / 100;
		IncreasehpPlayer = IncreasehpPlayer + (int)(currenthpPlayer * percentHp / 100);
		IncreasearmorPlayer = IncreasearmorPlayer + currentarmorPlayer * percentArmor / 100;


		GameManager.HpPlayer = currenthpPlayer + IncreasehpPlayer;
		GameManager.HpPlayerNoPet = currenthpPlayer + IncreasehpPlayerNoPet;
		GameManager.DamagePlayer = currentattackPlayer + IncreaseattackPlayer;
		GameManager.DamagePlayerNoPet = currentattackPlayer + IncreaseattackPlayerNoPet;
		GameManager.ArmorPlayer = currentarmorPlayer + IncreasearmorPlayer;
		GameManager.CritPlayer = critPlayer + percentCrit;
		GameManager.BonusCoinDrop = percentcoinDrop;
		GameManager.BonusExp = percentEXP;
		GameManager.BonusReturnDame = percentreturndame;
		GameManager.BonusLifesteal = percentlifeSteal;
		// Power score: 7660 hp, 300 damage, 60 armor and 5 crit give 766 + 900 + 60 + 500 = 2226.
		// It is uploaded when a SaveServerManager exists and is passed to the PVP screen.
		_powerPlayer = (int)((int)(GameManager.HpPlayer / 10) + GameManager.DamagePlayer * 3 + GameManager.ArmorPlayer + GameManager.CritPlayer * 100);
		if (FindObjectOfType<SaveServerManager>() != null)
		{
			FindObjectOfType<SaveServerManager>().GetComponent<SaveServerManager>().UploadPowerAndLevelPlayer(_powerPlayer);
		}
	}
	public void OnclickUpgrade()
	{
		AudioController.Instance.SoundbuttonAll();
		systemUpgrade.SetActive(true);
		systemUpgrade.GetComponent<SystemUpgradeController>().OnClickTapUpandCraft(0);
		GameManager.IdtabUpgrade = 0;

		// During tutorial stage 2, after the pointer step is active, the pointer moves to the
		// first upgrade box and the guide figure is removed.
		if (GameManager.Tutorial == 2 && GameManager.TutorialNoSave == 1)
		{
			Movetutorial(3);
			Destroy(mantuto);
		}
	}
	public void OnclickCraft()
	{
		AudioController.Instance.SoundbuttonAll();
		systemUpgrade.SetActive(true);
		systemUpgrade.GetComponent<SystemUpgradeController>().OnClickTapUpandCraft(1);
		GameManager.IdtabUpgrade = 1;

		if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 1)
		{
			Movetutorial(3);
			Destroy(mantuto);
		}
	}
	/// <summary>
	/// Adds flat set bonuses by piece count. Each case lists the full bonus for that count, not an
	/// increment over the lower one: set 0 with 3 pieces gives +200 hp and +15 armor in total. A
	/// count of 0 or 1 adds nothing.
	/// </summary>
	void Tinh()
	{
		for (int j = 0; j < 17; j++)
		{
			switch (j)
			{
				case 0:
					switch (dem[0])
					{
						case 2:
							IncreasehpPlayer += 200;
							break;
						case 3:
							IncreasehpPlayer += 200;
							IncreasearmorPlayer += 15;
							break;
						case 4:
							IncreasearmorPlayer += 15;
							IncreasehpPlayer += 500;
							break;
					}
					break;
				case 1:
					switch (dem[1])
					{
						case 2:
							IncreasehpPlayer += 500;
							break;
						case 3:
							IncreasehpPlayer += 500;
							IncreasearmorPlayer += 20;
							break;
						case 4:
							IncreasehpPlayer += 500;
							IncreasearmorPlayer += 45;
							break;
					}
					break;
				case 2:
					switch (dem[2])
					{
						case 2:
							IncreaseattackPlayer += 100;
							break;
						case 3:
							IncreaseattackPlayer += 100;
							IncreasehpPlayer += 500;
							break;
						case 4:
							IncreaseattackPlayer += 100;
							IncreasehpPlayer += 1500;
							break;
					}
					break;
				case 3:
					switch (dem[3])
					{
						case 2:
							IncreaseattackPlayer += 150;
							break;
						case 3:
							IncreaseattackPlayer += 150;
							IncreasehpPlayer += 1500;
							break;
						case 4:
							IncreaseattackPlayer += 150;
							IncreasehpPlayer += 1500;
							percentcoinDrop += 20;
							break;
					}
					break;
				case 4:
					switch (dem[4])
					{
						case 2:
							IncreasearmorPlayer += 30;
							break;
						case 3:
							IncreasearmorPlayer += 80;
							break;
						case 4:
							IncreasearmorPlayer += 80;
							IncreasehpPlayer += 2500;
							break;
					}
					break;
				case 5:
					switch (dem[5])
					{
						case 2:
							IncreaseattackPlayer += 200;
							break;
						case 3:
							IncreaseattackPlayer += 500;
							break;
						case 4:
							IncreaseattackPlayer += 500;
							percentCrit += 5;
							break;
					}
					break;
				case 6:
					switch (dem[6])
					{
						case 2:
							IncreasehpPlayer += 3000;
							break;
						case 3:
							IncreasehpPlayer += 3000;
							IncreaseattackPlayer += 400;
							break;
						case 4:
							IncreasehpPlayer += 3000;
							IncreaseattackPlayer += 400;
							percentlifeSteal += 2;
							break;
					}
					break;
				case 7:
					switch (dem[7])
					{
						case 2:
							IncreaseattackPlayer += 500;
							break;
						case 3:
							IncreaseattackPlayer += 500;
							percentCrit += 5;
							break;
						case 4:
							IncreaseattackPlayer += 500;
							percentCrit += 13;
							break;
					}
					break;
				case 8:
					switch (dem[8])
					{
						case 2:
							IncreasearmorPlayer += 100;
							break;
						case 3:
							IncreasearmorPlayer += 100;
							IncreaseattackPlayer += 600;
							break;
						case 4:
							IncreasearmorPlayer += 100;
							IncreaseattackPlayer += 600;
							IncreasehpPlayer += 5000;
							break;
					}
					break;
				case 9:
					switch (dem[9])
					{
						case 2:
							IncreasehpPlayer += 6000;
							break;
						case 3:
							IncreasehpPlayer += 6000;
							IncreasearmorPlayer += 150;
							break;
						case 4:
							IncreasehpPlayer += 6000;
							IncreasearmorPlayer += 150;
							percentcoinDrop += 50;
							break;
					}
					break;
				case 10:
					switch (dem[10])
					{
						case 2:
							IncreaseattackPlayer += 800;
							break;
						case 3:
							IncreaseattackPlayer += 1800;
							break;
						case 4:
							IncreaseattackPlayer += 3300;
							break;
					}
					break;
				case 11:
					switch (dem[11])
					{
						case 2:
							IncreasearmorPlayer += 250;
							break;
						case 3:
							IncreasearmorPlayer += 250;
							IncreasehpPlayer += 9000;
							break;
						case 4:
							IncreasearmorPlayer += 250;
							IncreasehpPlayer += 9000;
							percentlifeSteal += 3;
							break;
					}
					break;
				case 12:
					switch (dem[12])
					{
						case 2:
							IncreaseattackPlayer += 4000;
							break;
						case 3:
							IncreaseattackPlayer += 4000;
							IncreasehpPlayer += 15000;
							break;
						case 4:
							IncreaseattackPlayer += 4000;
							IncreasehpPlayer += 15000;
							percentlifeSteal += 4;
							break;
					}
					break;
				case 13:
					switch (dem[13])
					{
						case 2:
							IncreasehpPlayer += 20000;
							break;
						case 3:
							IncreasehpPlayer += 45000;
							break;
						case 4:
							IncreasehpPlayer += 45000;
							percentlifeSteal += 5;
							break;
					}
					break;
				case 14:
					switch (dem[14])
					{
						case 2:
							IncreaseattackPlayer += 10000;
							break;
						case 3:
							IncreaseattackPlayer += 10000;
							IncreasehpPlayer += 40000;
							break;
						case 4:
							IncreaseattackPlayer += 10000;
							IncreasehpPlayer += 40000;
							percentlifeSteal += 5;
							break;
					}
					break;
				case 15:
					switch (dem[15])
					{
						case 2:
							IncreasearmorPlayer += 1000;
							break;
						case 3:
							IncreasearmorPlayer += 1000;
							IncreaseattackPlayer += 20000;
							break;
						case 4:
							IncreasearmorPlayer += 1000;
							IncreaseattackPlayer += 20000;
							percentlifeSteal += 6;
							break;
					}
					break;
				case 16:
					switch (dem[16])
					{
						case 2:
							IncreasehpPlayer += 100000;
							break;
						case 3:
							IncreasehpPlayer += 100000;
							IncreaseattackPlayer += 30000;
							break;
						case 4:
							IncreasehpPlayer += 100000;
							IncreaseattackPlayer += 30000;
							percentlifeSteal += 6;
							break;
					}
					break;
			}
		}
	}


	/// <summary>
	/// Animates the tutorial pointer in _tuto to one of ten targets over 0.5 s; any other index
	/// does nothing. _tuto must already exist.
	/// </summary>
	public void Movetutorial(int a)
	{
		switch (a)
		{
			case 0:
				// Only this target flattens z to 0; the others use the target's full position.
				_tuto.transform.DOMove(new Vector3(Equip.transform.position.x, Equip.transform.position.y, 0), 0.5f).SetEase(Ease.Linear);
				break;
			case 1:
				_tuto.transform.DOMove(CloseBag.transform.position, 0.5f).SetEase(Ease.Linear);
				break;
			case 2:
				_tuto.transform.DOMove(btnUpgrade.transform.position, 0.5f).SetEase(Ease.Linear);
				break;
			case 3:
				_tuto.transform.DOMove(Box1Upgrade.transform.position, 0.5f).SetEase(Ease.Linear);
				break;
			case 4:
				_tuto.transform.DOMove(btnUpgradeIN.transform.position, 0.5f).SetEase(Ease.Linear);
				break;
			case 5:
				_tuto.transform.DOMove(btnCraftINON.transform.position, 0.5f).SetEase(Ease.Linear);
				break;
			case 6:
				_tuto.transform.DOMove(btnCraftIN.transform.position, 0.5f).SetEase(Ease.Linear);
				break;
			case 7:
				_tuto.transform.DOMove(CloseUpgrade.transform.position, 0.5f).SetEase(Ease.Linear);
				break;
			case 8:
				_tuto.transform.DOMove(btnPlay.transform.position, 0.5f).SetEase(Ease.Linear);
				break;
			case 9:
				_tuto.transform.DOMove(Box1.transform.position, 0.5f).SetEase(Ease.Linear);
				break;
		}

	}
	public void Instancemantutorialupgrade()
	{
		mantuto = Instantiate(manTutorial, pointInstanceMan[0].position, Quaternion.identity);
		mantuto.transform.parent = pointInstanceMan[0];
	}
	/// <summary>
	/// Spawns a new guide figure and sends the pointer to the upgrade button on every close, not
	/// only during the tutorial. _tuto must exist.
	/// </summary>
	public void OnclickCloseBag()
	{
		AudioController.Instance.SoundbuttonAll();
		SystemBag.SetActive(false);
		mantuto = Instantiate(manTutorial, pointInstanceMan[0].position, Quaternion.identity);
		mantuto.transform.parent = pointInstanceMan[0];
		mantuto.transform.localPosition = new Vector3(0, 1.5f, 0);
		Movetutorial(2);
	}

	public void InstanceHandTutoMove()
	{
		handTutorial = Instantiate(HandTutorial, box1Jewel.transform.position, Quaternion.identity);
		// SetLoops(-1) repeats the move forever, restarting from box1Jewel each time, until
		// DeleteHandAndInstance destroys the hand.
		handTutorial.transform.DOMove(BoxJewel1.transform.position, 1f).SetEase(Ease.Linear).SetLoops(-1);
	}
	public void DeleteHandAndInstance()
	{
		Destroy(handTutorial);
		// The new pointer replaces the reference in _tuto, so later Movetutorial calls move this
		// one.
		_tuto = GameObject.Instantiate(Tutorial, btnCraftIN.transform.position, Quaternion.identity);
	}
	/// <summary>
	/// Moves the pointer to the play button as the next tutorial step and respawns the guide
	/// figure.
	/// </summary>
	public void OnclickCloseUpgrade()
	{
		AudioController.Instance.SoundbuttonAll();
		systemUpgrade.SetActive(false);
		mantuto = Instantiate(manTutorial, pointInstanceMan[0].position, Quaternion.identity);
		mantuto.transform.parent = pointInstanceMan[0];
		Movetutorial(8);
	}
	void OnClickAdd()
	{
		AudioController.Instance.SoundbuttonAll();
		SystemShop.SetActive(true);
		SystemBag.SetActive(false);
		systemUpgrade.SetActive(false);
		SystemShop.GetComponent<SystemShopController>().OpenTab(1);
	}
	public void ChangeColortextCoin()
	{
		AudioController.Instance.SoundError();
		StartCoroutine(ChangeCoin());
	}
	public void ChangeColortextGem()
	{
		AudioController.Instance.SoundError();
		StartCoroutine(ChangeGem());
	}
	/// <summary>
	/// Flashes the coin text red for 0.25 s, then sets it back to white, to signal a shortfall.
	/// </summary>
	IEnumerator ChangeCoin()
	{
		texhMeshCoin.color = new Color(1f, 0, 0, 1);
		yield return new WaitForSeconds(0.25f);
		texhMeshCoin.color = new Color(1f, 1, 1, 1);
	}
	IEnumerator ChangeGem()
	{
		texhMeshGem.color = new Color(1f, 0, 0, 1);
		yield return new WaitForSeconds(0.25f);
		texhMeshGem.color = new Color(1f, 1, 1, 1);
	}

	/// <summary>
	/// The red badge shows when any achievement mission has reached its next tier or any unclaimed
	/// daily mission has met its threshold. receive[i] of 5 or more means every tier is done and is
	/// skipped.
	/// </summary>
	void Update()
	{
		bool bonusReward = false;
		for (int i = 0; i < 8; i++)
		{
			if (GameManager.receive[i] < 5)
			{
				if (GameManager.MaxClip[i] >= maxOfMax[i][GameManager.receive[i]])
				{
					bonusReward = true;
					break;
				}
			}

		}
		for (int i = 0; i < 8; i++)
		{
			if (GameManager.receiveDaily[i] == 0)
			{
				if (GameManager.MaxClipDaily[i] >= maxOfMaxDaily[i])
				{
					bonusReward = true;
					break;
				}
			}

		}

		if (bonusReward)
		{
			pointRed.SetActive(true);
		}
		else
		{
			pointRed.SetActive(false);
		}
		// Each pet object is shown only while its level is above 0, so _pets must be at least as
		// long as levelPets.
		for (int i = 0; i < GameManager.levelPets.Length; i++)
		{
			if (GameManager.levelPets[i] > 0)
			{
				_pets[i].SetActive(true);
			}
			else
			{
				_pets[i].SetActive(false);
			}
		}

		texhMeshCoin.text = GameManager.totalCoin.ToString();
		texhMeshGem.text = GameManager.totalGem.ToString();
	}


	/// <summary>
	/// Points at the play button after a 2 s delay. This pointer is not stored in _tuto, so
	/// Movetutorial never moves it.
	/// </summary>
	IEnumerator Tutorial1()
	{
		yield return new WaitForSeconds(2f);
		Instantiate(Tutorial, btnPlay.transform.position, Quaternion.identity);
	}
	void OnclickPet()
	{
		AudioController.Instance.SoundbuttonAll();
		_systemPet.SetActive(true);
	}
	public void OnclickPlay()
	{
		AudioController.Instance.SoundbuttonAll();
		Player.GetComponent<PlayerMenu>().PlayerRun();
		// Clearing IsPVP keeps Start from reopening the PVP selection on the next menu load.
		GameManager.IsPVP = 0;
		if (_pets[2] != null)
		{
			if (_pets[2].activeSelf)
			{
				// If pet 2 is shown, it switches to the looping "move" animation so it runs along
				// with the player.
				_pets[2].GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "move", true);
			}
		}
	}
	public void OnclickPVP()
	{
		AudioController.Instance.SoundbuttonAll();
		// PVP opens only above level 15 and receives the power score from SetInfoPlayer. Lower
		// levels get notification type 9.
		if (GameManager.lvPlayer > 15)
		{
			GameObject obj = Instantiate(Resources.Load("UI/SelectPVP"), Vector3.zero, Quaternion.identity) as GameObject;
			obj.GetComponent<SystemPVP>()._power = _powerPlayer;
		}
		else
		{
			GameObject obj = Instantiate(Resources.Load("UI/Notifice"), new Vector3(0, 1, -2), Quaternion.identity) as GameObject;
			obj.GetComponent<NotificeController>().type = 9;
		}
	}
	void OnclickSettingBottom()
	{
		AudioController.Instance.SoundbuttonAll();
		// Even counts gather every button to local x 0 and spin the toggle forward. Odd counts
		// spread them 1 unit apart starting at 1.1 and spin it back.
		if (countSettingBottom % 2 == 0)
		{
			btnSettingBottom.transform.DORotate(new Vector3(0, 0, 360), 0.4f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
			btnBag.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.Linear);
			btnUpgrade.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.Linear);
			btnCraft.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.Linear);
			btnRank.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.Linear);
			btnRate.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.Linear);
			Sound.transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.Linear);
			btnGiftCode.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.Linear);
		}
		else
		{
			btnSettingBottom.transform.DORotate(new Vector3(0, 0, -360), 0.4f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
			btnBag.transform.DOLocalMoveX(1.1f, 0.5f).SetEase(Ease.Linear);
			btnUpgrade.transform.DOLocalMoveX(2.1f, 0.5f).SetEase(Ease.Linear);
			btnCraft.transform.DOLocalMoveX(3.1f, 0.5f).SetEase(Ease.Linear);
			btnRank.transform.DOLocalMoveX(4.1f, 0.5f).SetEase(Ease.Linear);
			btnRate.transform.DOLocalMoveX(5.1f, 0.5f).SetEase(Ease.Linear);
			Sound.transform.DOLocalMoveY(1.1f, 0.5f).SetEase(Ease.Linear);
			btnGiftCode.transform.DOLocalMoveX(6.1f, 0.5f).SetEase(Ease.Linear);
		}
		countSettingBottom++;
	}
	void OnclickShop()
	{
		AudioController.Instance.SoundbuttonAll();
		SystemShop.SetActive(true);
		SystemShop.GetComponent<SystemShopController>().OpenTab(0);
	}
	public void OnClickBag()
	{
		AudioController.Instance.SoundbuttonAll();
		SystemBag.SetActive(true);
		// In tutorial stage 1 the pointer moves to the first bag box and the guide figure is
		// removed.
		if (GameManager.Tutorial == 1 && GameManager.TutorialNoSave == 1)
		{
			Movetutorial(9);
			Destroy(mantuto);
		}
	}
	void OnclickMission()
	{
		AudioController.Instance.SoundbuttonAll();
		Instantiate(Resources.Load("UI/SystemMission"), Vector3.zero, Quaternion.identity);
	}
	void OnclickGift()
	{
		AudioController.Instance.SoundbuttonAll();
		// Resets the gift flag and hides the button. The popup is a new instance each time, not a
		// toggle of SystemGift.
		GameManager.Gift = 0;
		Instantiate(SystemGift, Vector3.zero, Quaternion.identity);
		btnGift.SetActive(false);
	}
	void OnclickGiftCode()
	{
		AudioController.Instance.SoundbuttonAll();
		SystemGiftCode.SetActive(true);
	}

	public void OpenRate()
	{
		UniRate.Instance.RateIfNetworkAvailable();
		// Marks the rate prompt as done.
		GameManager.rate = 1;
	}
	public void ShowRank()
	{
		((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
	}

	public void Restore()
	{
		InappController.RestorePurchases();
	}

	/// <summary>
	/// Clears claim flags and progress for every daily mission; receiveDaily must be at least as
	/// long as MaxClipDaily. Only the first -1 reward entry becomes 0: [1,1,-1,-1] turns into
	/// [1,1,0,-1].
	/// </summary>
	public void RefreshMisionDaily()
	{
		for (int i = 0; i < GameManager.MaxClipDaily.Length; i++)
		{
			GameManager.receiveDaily[i] = 0;
			GameManager.MaxClipDaily[i] = 0;
		}
		for (int i = 0; i < GameManager.BonusDailyRewards.Length; i++)
		{
			if (GameManager.BonusDailyRewards[i] == -1)
			{
				GameManager.BonusDailyRewards[i] = 0;
				break;
			}
		}
	}
}

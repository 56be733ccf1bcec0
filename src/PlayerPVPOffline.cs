/*
 * Drives one fighter in the offline PVP scene. Start builds the prefab for GameManager.idWeapon,
 * reads stats from GameManager and sets up the skill buttons. Update then turns the flags set by
 * the joystick and button handlers into Rigidbody2D motion and Spine animation requests. Damage is
 * not dealt on a button press but in ActiveSkill, which Spine calls for each animation event; it
 * either sweeps GameManager.AllEnemy through AttackNone, AttackNone2Phia, SkillNone or Day, or
 * spawns projectiles whose damage comes from damagePlayer. AnimationComplete and landing on a
 * Platform call CheckFinish, which clears every action flag so the next input can start, while
 * incoming hits go through get_HitPlayerPVP and can end in the ragdoll and LoseGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Registered in GameManager.AllEnemy when typeOFPlayer is 1, so sweeps run by another instance of
/// this class can reach it through its PlayerPVP tag and get_HitPlayerPVP.
/// </summary>
public class PlayerPVPOffline : MonoBehaviour
{
	/// <summary>
	/// Spine component found under the instantiated weapon prefab; every animation request and both
	/// event subscriptions go through it.
	/// </summary>
	private SkeletonAnimation skeletonAnimationHead;

	/// <summary>
	/// Joystick direction: 1 moves right, 0 moves left and -1 stands still. OnMoveJoy and
	/// OnStopPlayer set it, and Update reads it each frame.
	/// </summary>
	private int Run = -1;
	/// <summary>
	/// Action flags shared by the input handlers, Update and the Spine callbacks. The isSkill flags
	/// mark a skill in progress, and isSkill22 and isSkill33 also freeze movement and facing during
	/// skill 2 or 3. isComplete is false while an attack or jump request still waits to start,
	/// chuyen marks that a combo stage was reached, and isMove lets MovePlayer push only once per
	/// stage. CheckFinish clears all of them.
	/// </summary>
	private bool isright = true, isAttack = false, isAttacking = false, isDeath = false, chuyen = false, isComplete = true, isJump = false, isJumping = false, isMove = false, isRun = false,
			isSkill1 = false, isSkill2 = false, isSkill3 = false, isSkill22 = false, isSkill33 = false;
	/// <summary>
	/// Combo stage counter, raised by each chuyen event and reset by CheckFinish; Update maps 1, 2
	/// and 3 to attack2, attack3 and attack4.
	/// </summary>
	private int numberAttack = 0;
	/// <summary>
	/// Seconds shown on each slot's countdown label. The skill values restart at their table
	/// cooldown plus one because countdown1 to countdown3 decrement before displaying; the jump
	/// value restarts at 5.
	/// </summary>
	private int countdownJump = 5, countdownSkill1 = 5, countdownSkill2 = 5, countdownSkill3 = 5;
	/// <summary>
	/// Seconds spent moving in one direction; past 1 second Update switches from walk to run speed.
	/// OnStopPlayer and the run or jump attack events reset it.
	/// </summary>
	private float current_time = 0f;
	private int damagePlayer, a, typeOfWeapon;
	private RaycastHit2D hit2D;
	/// <summary>
	/// distance is scratch space reused by every sweep; the two speeds are set per weapon id in
	/// OnPlayerPVPOFF.
	/// </summary>
	private float distance, speedRunPlayer, speedWalkPlayer;
	/// <summary>
	/// Holds current health: hits subtract from it, LifeSteal adds to it, and reaching 0 or less
	/// triggers death.
	/// </summary>
	public float HealthMaxPlayer;
	/// <summary>
	/// Health cap. LifeSteal never raises health above it, and health bar offsets are fractions of
	/// it.
	/// </summary>
	private float currentHealthMaxPlayer;
    private int armor;
    /// <summary>
    /// rateArmor is the incoming damage multiplier 100 / (100 + armor), computed once in
    /// SetDataPlayer.
    /// </summary>
    private float crit,rateArmor;

	/// <summary>
	/// Melee reach per weapon id, used by AttackNone; the 13 entries cover ids 0 to 12.
	/// </summary>
	private float[] indexDistance = { 2.2f, 2.9f, 2.7f, 3.5f, 3.5f, 6f, 3.6f, 3f, 3.6f, 4.5f, 3.6f, 5.6f, 3.5f };
	/// <summary>
	/// Skill 1, 2 and 3 cooldowns in seconds per weapon id. The OnclickSkill handlers read them for
	/// the cooldown wait, and the countdown methods read them for the label start value.
	/// </summary>
	private float[] timeCDskill1 = { 8f, 8f, 18, 18f, 15, 15, 18, 18, 15, 8, 15, 15,15 },
									timeCDskill2 = { 18f, 18f, 30f, 12f, 24, 24, 8, 8, 35, 24, 30, 18,18 },
									timeCDskill3 = { 0f, 24, 30, 30, 35, 35, 30, 35, 24, 35, 24, 30, 40 };

	/// <summary>
	/// Button slots: index 0 is the jump button and 1 to 3 are the skills. A slot's collider is
	/// disabled while it cools down. NumberCD, texhMeshNumberCountdown and layerMaskBlack use the
	/// same index.
	/// </summary>
	public GameObject[] Boxskill;
	public GameObject[] NumberCD;
	public GameObject skillSword, Bow;
	public tk2dTextMesh[] texhMeshNumberCountdown;
	public tk2dClippedSprite HealthClipPlayer;
	/// <summary>
	/// Effect and projectile prefabs spawned by ActiveSkill and its helpers; after Instantiate
	/// their damage is set through ProjectileController.
	/// </summary>
	public GameObject EffBlade, skill1Mage, skill2Mage, skillHammer, S1Bow, S2Bow,S3Bow, BowSpecial,Tornado;
	/// <summary>
	/// Dark overlay per slot, shown while the slot cools down and during chaos mode.
	/// </summary>
	public GameObject[] layerMaskBlack;

	/// <summary>
	/// Reach for AttackNone, taken from indexDistance for the loaded weapon id.
	/// </summary>
	private float distanceCanAttackAll;
	/// <summary>
	/// Spawn points read from the prefab's BowPlayer. They are assigned only for weapon ids 4 and
	/// 5, and only those ids' code paths use them.
	/// </summary>
	private Transform attack, attackBow, skillBow;

	public GameObject CMR, lightright, lightleft, lightThumb, EffDualBlade,blood,systemBlood,Instan, LockSkill, HPBAR,EffOfLevelUp,btnAtk, _prefabcombo;
	/// <summary>
	/// Read from the prefab's BowPlayer, and assigned only for ids 2 and 12. It is hidden during
	/// the id 2 skill 2 and during chaos mode, then shown again afterwards.
	/// </summary>
	private GameObject Special;
	public Transform pointIntanceCombo;
	public GameObject systemJoytick;
    /// <summary>
    /// Base damage that stays fixed so changeDamage can reroll damagePlayer from it each time;
    /// UpLevel refreshes it.
    /// </summary>
    private float randomDamage;
    public GameObject Shield,_vip,_effectSet;
    private SkeletonDataAsset SDAWeapon;
	public GameObject _UIPVP;
	private GameObject lk;
	private int CurrentOfWeapon;
	private int ab;
	/// <summary>
	/// Last incoming hit after armour, defence, crit and the 50 floor.
	/// </summary>
	private int currentDmg;
	public int typeOFPlayer;

	/// <summary>
	/// True while the id 12 skill 3 chaos mode runs. Update then uses the Chaos animations, and
	/// countDownSkill leaves the slots masked.
	/// </summary>
	private bool isChaos;

	/// <summary>
	/// Combo popup currently on screen; InstanceCombo replaces it and DestroyCombo removes it.
	/// </summary>
	private GameObject cb;
	/// <summary>
	/// Divisor for incoming damage. The id 10 skill 2 sets it to 2 for 15 seconds through
	/// IncreaseDefense, which halves hits.
	/// </summary>
	private int NumberDef = 1;

	/// <summary>
	/// Whether the last incoming hit was critical; it is passed on to the damage text. increaseCrit
	/// adds 40 to the attacker's crit chance while GameManager.isCritPlayerEnemyPVP is set.
	/// </summary>
	private bool isCritttt;
	private int increaseCrit;

	// Use this for initialization
	void Start()
	{	
		// Joining AllEnemy lets the sweeps in this class find this object as a target.
		if (typeOFPlayer == 1) {
			GameManager.AllEnemy.Add (gameObject);
		}
		// OnPlayerPVPOFF replaces this with GameManager.idWeapon, so the countdown starts below
		// use the loaded weapon id.
		typeOfWeapon = 11;
		OnPlayerPVPOFF ();
		// Plus one because each countdown method decrements before showing: a 15-second cooldown
		// starts at 16 and displays 15 first.
		countdownSkill1 = (int)timeCDskill1 [typeOfWeapon] + 1;
		countdownSkill2 = (int)timeCDskill2 [typeOfWeapon] + 1;
		countdownSkill3 = (int)timeCDskill3 [typeOfWeapon] + 1;
		// key_VIP is cast to int before the comparison; any nonzero value shows the VIP badge.
		if((int)GameManager.key_VIP==0){
			_vip.SetActive(false);
		}else{
			_vip.SetActive(true);
		}
		// The set effect follows SystemBagController._isFull once at start and is not updated
		// later in this class.
		if(SystemBagController._isFull){
			_effectSet.SetActive(true);
		}else{
			_effectSet.SetActive(false);
		}
	}

	void OnPlayerPVPOFF(){
		typeOfWeapon = GameManager.idWeapon;
        // Loads the prefab named after the weapon id from the Resources Player folder, so id 5
        // loads Player/5. It is parented at this object's origin with unit scale.
        GameObject player = (GameObject)Instantiate(Resources.Load("Player/" + typeOfWeapon));
        player.transform.parent = transform;
		player.transform.localScale = Vector3.one;
        player.transform.localPosition = Vector3.zero;
		
		// Only these ids read extra transforms from the prefab's BowPlayer component; other ids
		// leave attack, attackBow, skillBow and Special unset.
		if (typeOfWeapon == 5) {
			attackBow = player.GetComponent<BowPlayer>().attackBow;
			skillBow = player.GetComponent<BowPlayer>().skillBow;
		} else if (typeOfWeapon == 4) {
			attack = player.GetComponent<BowPlayer>().attack;
		}else if (typeOfWeapon == 2) {
			Special = player.GetComponent<BowPlayer>().Special;

		}else if (typeOfWeapon == 12) {
			Special = player.GetComponent<BowPlayer>().Special;

		}


        // Weapon id 8 moves slower: 4.5 running and 3 walking, against 5 and 3.2 for every other
        // id.
        if (typeOfWeapon == 8) {
            speedRunPlayer = 4.5f;
            speedWalkPlayer = 3f;
		}else {
            speedRunPlayer = 5f;
            speedWalkPlayer = 3.2f;
		}
		// Must run after the prefab is parented, because the Spine component lives on that prefab.
		skeletonAnimationHead = GetComponentInChildren<SkeletonAnimation>();
		// Complete ends actions through AnimationComplete, and Event drives every hit through
		// ActiveSkill.
		skeletonAnimationHead.state.Complete += new Spine.AnimationState.CompleteDelegate (AnimationComplete);
		skeletonAnimationHead.state.Event += new Spine.AnimationState.EventDelegate(ActiveSkill);
		// SetDataPlayer needs typeOfWeapon already set, since it indexes indexDistance.
		SetDataPlayer();
        SetSkillPlayerOFF();	
	
	}
	void SetDataPlayer(){
		// Stats are cast from GameManager values; damage and health use the no-pet figures.
		damagePlayer = (int)GameManager.DamagePlayerNoPet;
		armor = (int)GameManager.ArmorPlayer;//Receive armor
		distanceCanAttackAll = indexDistance[typeOfWeapon];
		HealthMaxPlayer = (float)GameManager.HpPlayerNoPet;
		currentHealthMaxPlayer = HealthMaxPlayer;
        randomDamage =damagePlayer;
         // Example: armor 25 gives 100 / 125 = 0.8, so hits are cut to 80 percent before the other
         // factors in get_HitPlayerPVP. Armor 0 gives 1.
         rateArmor = 100f/((100 + armor));
		
	}

	/// <summary>
	/// Sets the three skill button sprites from GameManager.nameSkill for this weapon id and
	/// unlocks slots by grade. A locked slot gets its collider disabled and a LockSkill icon
	/// parented to it; slot 0 is left untouched.
	/// </summary>
	void SetSkillPlayerOFF(){
		
		Boxskill[1].GetComponent<tk2dSprite>().SetSprite(GameManager.nameSkill[typeOfWeapon][0]);
		Boxskill[2].GetComponent<tk2dSprite>().SetSprite(GameManager.nameSkill[typeOfWeapon][1]);
		Boxskill[3].GetComponent<tk2dSprite>().SetSprite(GameManager.nameSkill[typeOfWeapon][2]);
		// Global weapon id 0 unlocks skills 1 and 2 and locks skill 3 without dimming it.
		if (GameManager.idWeapon == 0) {
			Boxskill[1].GetComponent<Collider>().enabled = true;
			Boxskill[2].GetComponent<Collider>().enabled = true;
			Boxskill[3].GetComponent<Collider>().enabled = false;
			lk = Instantiate(LockSkill, Boxskill[3].transform.position, Quaternion.identity);
			lk.transform.parent = Boxskill[3].transform;
		}else {
			// colorWeapon 0 locks all three slots, 1 unlocks skill 1, 2 unlocks skills 1 and 2,
			// and 3 or 4 unlock all. Any other value leaves the colliders as they are.
			switch (GameManager.colorWeapon) {
			case 0:
				Boxskill[1].GetComponent<Collider>().enabled = false;
				Boxskill[2].GetComponent<Collider>().enabled = false;
				Boxskill[3].GetComponent<Collider>().enabled = false;

				// Alpha 0.7 dims a locked slot.
				Boxskill[1].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);
				Boxskill[2].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);
				Boxskill[3].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);

				lk = Instantiate(LockSkill, Boxskill[1].transform.position, Quaternion.identity);
				lk.transform.parent = Boxskill[1].transform;
				lk = Instantiate(LockSkill, Boxskill[2].transform.position, Quaternion.identity);
				lk.transform.parent = Boxskill[2].transform;
                lk = Instantiate(LockSkill, Boxskill[3].transform.position, Quaternion.identity);
                lk.transform.parent = Boxskill[3].transform;
				break;
			case 1:
				Boxskill[1].GetComponent<Collider>().enabled = true;
				Boxskill[2].GetComponent<Collider>().enabled = false;
				Boxskill[3].GetComponent<Collider>().enabled = false;

				Boxskill[2].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);
				Boxskill[3].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);

				lk = Instantiate(LockSkill, Boxskill[2].transform.position, Quaternion.identity);
				lk.transform.parent = Boxskill[2].transform;

                lk = Instantiate(LockSkill, Boxskill[3].transform.position, Quaternion.identity);
				lk.transform.parent = Boxskill[3].transform;
				break;
			case 2:
				Boxskill[1].GetComponent<Collider>().enabled = true;
				Boxskill[2].GetComponent<Collider>().enabled = true;
				Boxskill[3].GetComponent<Collider>().enabled = false;

				Boxskill[3].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);

				lk = Instantiate(LockSkill, Boxskill[3].transform.position, Quaternion.identity);
				lk.transform.parent = Boxskill[3].transform;
				break;
			case 3:
				Boxskill[1].GetComponent<Collider>().enabled = true;
				Boxskill[2].GetComponent<Collider>().enabled = true;
				Boxskill[3].GetComponent<Collider>().enabled = true;
				break;
			case 4:
				Boxskill[1].GetComponent<Collider>().enabled = true;
				Boxskill[2].GetComponent<Collider>().enabled = true;
				Boxskill[3].GetComponent<Collider>().enabled = true;
				break;

			}
		}

	}

	/// <summary>
	/// Chaos timer: masks and disables slots 0 to 2 for 15 seconds, then spawns SummonChaos again,
	/// clears isChaos, shows Special and restores those slots. Slot 3 stays on its own cooldown,
	/// started by OnclickSkill3.
	/// </summary>
	IEnumerator StartChaos()
	{
		for (int i = 2; i >= 0; i--) {
			layerMaskBlack [i].SetActive (true);
			Boxskill [i].GetComponent<Collider> ().enabled = false;
		}
		// Scaled time, so a changed Time.timeScale stretches or shortens chaos mode.
		yield return new WaitForSeconds (15f);
		Instantiate (Resources.Load ("UI/SummonChaos"), transform.position, Quaternion.identity);
		isChaos = false;
		// Special is assigned for id 12, which is the only id that starts this coroutine.
		Special.SetActive (true);
		for (int i = 2; i >= 0; i--) {
			Boxskill [i].GetComponent<Collider> ().enabled = true;
			layerMaskBlack [i].SetActive (false);
		}
	}
	// Update is called once per frame
	void Update()
	{
		// Nothing below runs once the player is dead or after a win.
		if (!isDeath && !GameManager.isWin ) {
            // Normal mode. The else branch handles chaos mode with its own animations and without
            // the walk phase or the skill checks.
            if (!isChaos)
            {
                // Run

                if (Run == 1 && !isSkill22 && !isSkill1 && !isSkill33)
                {
                    // Rightward movement is only driven while x is below 25.5; the left branch
                    // uses -12 as its limit.
                    if (transform.position.x < 25.5f)
                    {
                        skeletonAnimationHead.skeleton.flipX = false;
                        // An attack overrides walking; the attack code later in this method
                        // handles facing and motion.
                        if (!isAttack)
                        {
                            current_time += Time.deltaTime;
                            if (!isJump)
                            {
                                // Walk for the first second of holding a direction, then run.
                                // Example: at 60 frames per second current_time passes 1 after
                                // about 60 frames. From then on velocity is 5 units per second
                                // (4.5 for id 8), and isRun is set, which turns the next attack
                                // into runAtt.
                                if (current_time > 1f)
                                {
                                    GetComponent<Rigidbody2D>().velocity = Vector2.right * speedRunPlayer;
                                    // During skill 2 or 3 the player may still move, but the skill
                                    // animation keeps playing.
                                    if (!isSkill2 && !isSkill3  )
                                    {
                                        setAnim("run", true);
                                    }
                                    isRun = true;
                                }
                                else
                                {
                                    GetComponent<Rigidbody2D>().velocity = Vector2.right * speedWalkPlayer;
                                    if (!isSkill2 && !isSkill3  )
                                    {
                                        setAnim("walk", true);
                                    }
                                }
                            }
                            else {
                                // While jumping, input gives only a single sideways push of 250
                                // per action, guarded by isMove.
                                MovePlayer(250);
                            }
                        }

                    }

                }
                else if (Run == 0 && !isSkill22 && !isSkill1 && !isSkill33)
                {
                    if (transform.position.x > -12f)
                    {
                        skeletonAnimationHead.skeleton.flipX = true;
                        {
                            if (!isAttack)
                            {
                                current_time += Time.deltaTime;
                                if (!isJump)
                                {
                                    if (current_time > 1f)
                                    {
                                        GetComponent<Rigidbody2D>().velocity = -Vector2.right * speedRunPlayer;
                                        if (!isSkill2 && !isSkill3  )
                                        {
                                            setAnim("run", true);
                                        }
                                        isRun = true;
                                    }
                                    else
                                    {
                                        GetComponent<Rigidbody2D>().velocity = -Vector2.right * speedWalkPlayer;
                                        if (!isSkill2 && !isSkill3 )
                                        {
                                            setAnim("walk", true);
                                        }
                                    }
                                }
                                else {
                                    MovePlayer(250);
                                }
                            }
                        }

                    }
                }
                else if (Run == -1)
                {
                    // Idle also zeroes velocity, so releasing the joystick stops the player at
                    // once unless an action is playing.
                    if (!isAttack && !isJump && !isSkill2 && !isSkill1 && !isSkill3 )
                    {
                        setAnim ("idle", true);
                        GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
                    }

                }
                // isAttacking blocks re-entry while runAtt plays, and an active skill takes
                // precedence over an attack.
                if (isAttack && !isSkill1 && !isSkill2 && !isSkill3  && !isAttacking)
                {
                    // Attacks face the last joystick direction even if a skill flipped the
                    // skeleton.
                    if (isright)
                    {
                        skeletonAnimationHead.skeleton.flipX = false;
                    }
                    else
                    {
                        skeletonAnimationHead.skeleton.flipX = true;
                    }
                    // First press. The animation depends on movement state: standing plays attack,
                    // the jump window opened by CanAttackJump plays jumpAtt, and running plays
                    // runAtt.
                    if (numberAttack == 0 && !chuyen)
                    {
                        if (!isRun && !isJump && !isJumping)
                        {
                            // Ids 4 and 5 attack from range without the forward step.
                            if (typeOfWeapon != 5 && typeOfWeapon != 4)
                            {
                                MovePlayer(100);
                            }
                            setAnim("attack", false);

                        }
                        else if (isJump && !isRun && isJumping) {
                            // Zero velocity and zero gravity make the player hang in the air for
                            // the jump attack. The jumpAtt attack1 event and AnimationComplete
                            // restore gravity 3.
                            GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
                            GetComponent<Rigidbody2D>().gravityScale = 0f;
							setAnim("jumpAtt", false);
						}

                        else if (isRun && !isJump)
                        {
                            isAttacking = true;
                            MovePlayer (250f);
                            setAnim("runAtt", false);
                        }
                        // Marks the press as handled so the same press does not replay the
                        // animation.
                        isComplete = true;

                    }
                    else if (numberAttack == 1 && chuyen && !isComplete )
                    {
                        setAnim("attack2", false);
                        isComplete = true;

                    }
                    else if (numberAttack == 2 && chuyen && !isComplete  )
                    {
                        setAnim("attack3", false);
                        isComplete = true;

                    }
					else if (numberAttack == 3 && chuyen && !isComplete  )
					{
						setAnim("attack4", false);
						isComplete = true;

					}
                    else if (!isComplete)
                    {
                        setAnim("attack", false);
                    }

                }

            }
            else {
                // Chaos mode always moves at run speed, within the same x limits.
                if (Run == 1 && !isAttack )
                {
                    if (transform.position.x < 25.5f)
                    {
                        skeletonAnimationHead.skeleton.flipX = false;
                        GetComponent<Rigidbody2D> ().velocity = Vector2.right * speedRunPlayer;
                        setAnim ("Chaos_run", true);
						

                    }

                }
                else if (Run == 0 && !isAttack )
                { 
                    if (transform.position.x > -12f)
                    {
                        skeletonAnimationHead.skeleton.flipX = true;
                        GetComponent<Rigidbody2D> ().velocity = -Vector2.right * speedRunPlayer;
                        setAnim ("Chaos_run", true);
						
						
                    }
                }
                else if (Run == -1 && !isAttack )
                {
                    setAnim ("Chaos_idle", true);
                    GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
                }
                // Chaos attack; its attack1 event deals the hit through SkillNone.
                if (isAttack && !isSkill1 && !isSkill2 && !isSkill3 && !isAttacking)
                {
                    if (isright)
                    {
                        skeletonAnimationHead.skeleton.flipX = false;
                    }
                    else
                    {
                        skeletonAnimationHead.skeleton.flipX = true;
                    }
                    setAnim ("Chaos_attack1", false);
					

                }
            }

            // isComplete doubles as a one-shot guard. Clearing it makes the 500 upward force apply
            // on one frame only, until landing or an animation completion calls CheckFinish.
            if (isJump && !isSkill1 && !isSkill2 && !isSkill3 && !isAttack  && isComplete)
            {
                setAnim("jump", false);
				isComplete = false;
                GetComponent<Rigidbody2D>().AddForce(Vector2.up * 500f);
            }
            // Each skill animation plays only while it is the single active action; its damage
            // comes later from its Spine events.
            if (isSkill1 && !isSkill2 && !isSkill3 && !isAttack && !isJump)
            {
                setAnim("skill1", false);
            }
            if (isSkill2 && !isSkill1 && !isSkill3 && !isAttack && !isJump )
            {	
                setAnim("skill2", false);
            }
            if (isSkill3 && !isSkill2 && !isSkill1 && !isAttack && !isJump )
            {
                setAnim("skill3", false);
            }
        }
        else if (GameManager.isWin || GameManager.Stop)
        {
            setAnim("idle",true);
        }
		
	}


    /// <summary>
    /// Restarting the same animation every frame would reset it, so a request is ignored when that
    /// animation already plays.
    /// </summary>
    void setAnim(string nameAnim, bool loop)
	{
		if (skeletonAnimationHead.AnimationName != nameAnim) {
			skeletonAnimationHead.state.SetAnimation (0, nameAnim, loop);

		}
	}
	/// <summary>
	/// Gives one horizontal impulse of size a in the facing direction per action. Chuyen events and
	/// CheckFinish clear isMove, so each combo stage may push once.
	/// </summary>
	void MovePlayer(float a)
	{
		if (!isMove)
		{
			if (!isright)
			{
				GetComponent<Rigidbody2D>().AddForce(-Vector2.right * a);
			}
			else
			{
				GetComponent<Rigidbody2D>().AddForce(Vector2.right * a);
			}
			isMove = true;
		}
	}
	/// <summary>
	/// Joystick input: the sign of x picks the direction, and 0 counts as right. Direction changes
	/// are ignored during skill 1 and during a movement-freezing skill 2 or 3. The side lights only
	/// turn on at exactly -1 or 1.
	/// </summary>
	public void OnMoveJoy(Vector2 _vec)
	{
		lightThumb.SetActive(true);
		if (_vec.x < 0f && !isSkill1 && !isSkill22 && !isSkill33)
		{
			Run = 0;
			isright = false;
			skeletonAnimationHead.skeleton.flipX = true;
		}
		else if (_vec.x >= 0 && !isSkill1 && !isSkill22 && !isSkill33)
		{
			Run = 1;
			isright = true;
			skeletonAnimationHead.skeleton.flipX = false;
		}
		if (_vec.x == 1f)
		{
			lightleft.SetActive(false);
			lightright.SetActive(true);
		}
		else if (_vec.x == -1f)
		{
			lightleft.SetActive(true);
			lightright.SetActive(false);
		}
		else
		{
			lightleft.SetActive(false);
			lightright.SetActive(false);
		}

	}
	public void OnClickThumb()
	{
		lightThumb.SetActive(true);
	}
	/// <summary>
	/// Releasing the joystick resets current_time, so the next movement starts at walk speed.
	/// </summary>
	public void OnStopPlayer()
	{
		Run = -1;
		lightThumb.SetActive(false);
		lightleft.SetActive(false);
		lightright.SetActive(false);
		current_time = 0;
		isRun = false;
	}

    /// <summary>
    /// There is no guard here: a press during an attack clears isComplete, which Update reads as a
    /// request for the next combo stage.
    /// </summary>
    public void OnclickAttack()
    {
        
		
		isAttack = true;
		isComplete = false;
		
            
        
    }

    /// <summary>
    /// A jump needs no other action in progress. It opens the jump attack window and starts the
    /// 4-second cooldown on slot 0.
    /// </summary>
    public void OnclickJump()
    {
        if (!isAttack && !isSkill1 && !isSkill2 && !isSkill3 && !isJump)
        {
            isJump = true;
			isJumping = false;
			isRun = false;
            AudioController.Instance.SoundJump();
			StartCoroutine (CanAttackJump ());
            StartCoroutine(countDownSkill(0, 4f));
        }
    }
	

	/// <summary>
	/// Jump attack window: isJumping is true from 0.2 to 0.5 seconds after the jump press, and
	/// Update only starts jumpAtt inside it.
	/// </summary>
	IEnumerator CanAttackJump() {
		yield return new WaitForSeconds (0.2f);
		isJumping = true;
		yield return new WaitForSeconds (0.3f);
		isJumping = false;
	}
    /// <summary>
    /// Stops the player, flags the skill for Update to animate, and starts the slot 1 cooldown from
    /// timeCDskill1; id 11, for example, waits 15 seconds.
    /// </summary>
    public void OnclickSkill1()
    {
        if (!isAttack && !isSkill2 && !isSkill3 && !isJump)
        {
            checkSoundSkill1();
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            isSkill1 = true;
			
            StartCoroutine(countDownSkill(1, timeCDskill1[typeOfWeapon] ));
        }
    }

    /// <summary>
    /// The id 2 skill 2 leaves movement free and hides Special until CheckFinish; every other id
    /// freezes movement with isSkill22.
    /// </summary>
    public void OnclickSkill2()
    {
        if (!isAttack && !isSkill1 && !isSkill3 && !isJump)
        {
            checkSoundSkill2();
            isSkill2 = true;
            if (typeOfWeapon != 2)
            {
                isSkill22 = true;
            }
            else {
                isSkill22 = false;
                Special.SetActive(false);
            }
            StartCoroutine(countDownSkill(2, timeCDskill2[typeOfWeapon] ));
            
        }
    }

    /// <summary>
    /// Id 12 plays no skill 3 animation and enters chaos mode for 15 seconds instead, while id 9
    /// keeps movement free during skill 3. The slot 3 cooldown starts either way, for example 40
    /// seconds for id 12.
    /// </summary>
    public void OnclickSkill3(){
        if (!isAttack && !isSkill2 && !isSkill1 && !isJump)
        {
            checkSoundSkill3();
            if (typeOfWeapon != 12)
            {
                isSkill3 = true;
                if (typeOfWeapon != 9)
                {
                    isSkill33 = true;
                }
                else
                {
                    isSkill33 = false;
                }
            }
            else
            {
                Instantiate(Resources.Load("UI/SummonChaos"), transform.position, Quaternion.identity);
                isChaos = true;
                Special.SetActive(false);
                StartCoroutine(StartChaos());
            }
            StartCoroutine(countDownSkill(3, timeCDskill3[typeOfWeapon]));

        }
    }

	/// <summary>
	/// Only some ids have a dedicated sound at the press; the others play nothing here, and the
	/// same holds for the skill 2 and skill 3 sound methods.
	/// </summary>
	void checkSoundSkill1(){
		switch(typeOfWeapon){
			case 2:
				AudioController.Instance.SoundSkill1DualSword();
				break;
			case 4:
				AudioController.Instance.Soundskill1Mage();
				break;
			case 6:
				AudioController.Instance.SoundSkill1Katana();
				break;
		}
	}

	void checkSoundSkill2(){
		switch(typeOfWeapon){
			case 4:
				AudioController.Instance.Soundskill2Mage();
				break;
			case 6:
				AudioController.Instance.SoundSkill2Katana();
				break;
		}
	}

	void checkSoundSkill3(){
		switch(typeOfWeapon){
			case 2:
				AudioController.Instance.SoundSkill3DualSword();
				break;
			case 4:
				AudioController.Instance.Soundskill3Mage();
				break;
			case 6:
				AudioController.Instance.SoundSkill3Katana();
				break;
			case 8:
				AudioController.Instance.SoundSkill3Hammer();
				break;
		}
	}
    /// <summary>
    /// Spine raises Complete for every finished animation, including each loop of a looping one
    /// such as idle or run. After jumpAtt (except for id 5) only gravity is restored, so the jump
    /// flags survive until landing. Any other completion ends the action through CheckFinish.
    /// </summary>
    private void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        if (state.ToString() == "jumpAtt" && typeOfWeapon != 5) {
            GetComponent<Rigidbody2D>().gravityScale = 3f;
        } else
        {
			
            CheckFinish();
        }

    }


    /// <summary>
    /// Landing on a Platform restores gravity and clears all action flags, which also ends a jump.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Platform")
        {
            GetComponent<Rigidbody2D>().gravityScale = 3f;
            CheckFinish();
        }
    }

	/// <summary>
	/// Picking up an ItemPVP only plays a sound and removes the item here.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
        if (other.gameObject.tag == "ItemPVP") {
			AudioController.Instance.SoundTakeItem();
			Destroy (other.gameObject);
		}


	}
    /// <summary>
    /// Plays the basic attack sound for the weapon id. For id 8 the argument picks
    /// SoundPlayerHammer (0) or SoundPlayerHammer2 (any other value); ids above 8 play nothing.
    /// </summary>
    void CheckSound(int soundHammer)
    {
		switch(typeOfWeapon){
			case 0:
				AudioController.Instance.SoundPlayerNone();
				break;
			case 1:
				AudioController.Instance.SoundPlayerSword();
				break;
			case 2:
				AudioController.Instance.SoundPlayerDualSword();
				break;
			case 3:
				AudioController.Instance.SoundPlayerBlade();
				break;
			case 4:
				AudioController.Instance.SoundPlayerMage();
				break;
			case 5:
				AudioController.Instance.SoundPlayerBow();
				break;
			case 6:
				AudioController.Instance.SoundPlayerKatana();
				break;
			case 7:
				AudioController.Instance.SoundPlayerMace();
				break;
			case 8:
				if (soundHammer == 0)
                {
					AudioController.Instance.SoundPlayerHammer();
				}
                else {
					AudioController.Instance.SoundPlayerHammer2();
				}
				break;
		}
	}
    /// <summary>
    /// Spine event handler that deals the actual damage. It branches on the event name first, then
    /// on the animation currently playing and the weapon id. chuyen advances the combo, attackM,
    /// attack1 and attack deal hits or spawn projectiles, and move gives a push; events with other
    /// names do nothing.
    /// </summary>
    void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // chuyen opens the next combo stage and stops sliding, so that stage's MovePlayer push
        // starts from rest.
        if (e.ToString() == "chuyen")
        {
            numberAttack++;
            chuyen = true;
            isMove = false;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
        else if (e.ToString() == "attackM")
        {
			// With attackM, id 10 runs Day with reach 5; other ids only hit during attack2, with
			// way 3 and a 200 push.
			if(typeOfWeapon==10){
				Day (5);
			}else{
				if (state.ToString () == "attack2") {
					CheckSound(0);
					
					AttackNone (3,damagePlayer);
					MovePlayer (200f);
				}
			}
        }
        else if (e.ToString() == "attack1")
        {
            if (state.ToString() == "skill1")
            {
                if (typeOfWeapon == 0)
                {
					CheckSound(0);
					SkillNone(6f, 2,damagePlayer * 2);
                }
                else if (typeOfWeapon == 1)
                {
                    MovePlayer(800);
					SkillNone(6, 3,damagePlayer * 5 / 2);
                }
                else if (typeOfWeapon == 2)
                {
					SkillNone(4.5f, 2, damagePlayer);
                }
                else if (typeOfWeapon == 3)
                {
                    if (!isright)
                    {
                        StartCoroutine(InstanceEffBladeLeft());
                    }
                    else
                    {
                        StartCoroutine(InstanceEffBladeRight());
                    }
                }else if (typeOfWeapon == 4) {
					SkillNone(7, 3, damagePlayer / 2);
				}else if (typeOfWeapon == 5) {
					Skill1Bow();
				}else if (typeOfWeapon == 6) {
					AttackNone2Phia(3.5f,3,damagePlayer / 2);
				}else if (typeOfWeapon == 7) {
					// Id 7 skill 1 spawns a Tornado one unit ahead, pushed with 500 force and
					// carrying 3 times damagePlayer.
					if (!isright)
                    {
						GameObject tor = Instantiate (Tornado, transform.position + new Vector3 (-1f,0,0), Quaternion.identity);
						tor.GetComponent <Rigidbody2D>().AddForce(-Vector2.right * 500f);
						tor.GetComponent <ProjectileController> ().damage = damagePlayer * 3;
					}
					else
                    {
						GameObject tor = Instantiate (Tornado, transform.position + new Vector3 (1f,0,0), Quaternion.identity);
						tor.GetComponent <Rigidbody2D>().AddForce(Vector2.right * 500f);
						tor.GetComponent <ProjectileController> ().damage = damagePlayer * 3;
					}
				}else if (typeOfWeapon == 8) {
					AudioController.Instance.SoundPlayerHammer2();
					CMR.GetComponent<CameraFollow>().ShakeCamera();
					SkillNone(5, 3,damagePlayer * 4);
				}else if (typeOfWeapon == 9) {
					SkillNone(8, 3,damagePlayer * 2);
				} else if (typeOfWeapon == 10) {
					SkillNone(4, 2,damagePlayer * 2);
				}else if (typeOfWeapon == 11) {
					SkillNone(6, 2,damagePlayer * 3 / 2);
				}else if (typeOfWeapon == 12) {
					SkillNone(6, 2,damagePlayer );
				}
            }
            else if (state.ToString() == "skill2")
            {
                if (typeOfWeapon == 0)
                {
					CheckSound(0);
					SkillNone(8.8f, 3,damagePlayer * 3);
                }
                else if (typeOfWeapon == 1)
                {
                    Skill2Sword();
                }
                else if (typeOfWeapon == 2)
                {
					AttackNone2Phia(3.5f, 3, damagePlayer);
                }
                else if (typeOfWeapon == 3)
                {
					SkillNone(6f, 2, damagePlayer * 7 / 3);
					CMR.GetComponent<CameraFollow>().ShakeCamera();
                }
                else if (typeOfWeapon == 4)
                {
					AttackNone2Phia( 5, 2, damagePlayer);
                }
                else if (typeOfWeapon == 5)
                {
                    Skill2Bow();
                }
                else if (typeOfWeapon == 6)
                {
					SkillNone(4, 2, damagePlayer * 5 / 2);
                }
                else if (typeOfWeapon == 7)
                {
					MovePlayer(800);
					SkillNone(5.5f, 3,damagePlayer * 4);
                }
				else if (typeOfWeapon == 8) {
					AudioController.Instance.SoundPlayerHammer2();
					if(!isright){
						StartCoroutine(InstanceEffHammerLeft());
					}else{
						StartCoroutine(InstanceEffHammerRight());
					}
				}else if (typeOfWeapon == 9) {
					SkillNone(5.5f, 3, damagePlayer);
				}else if (typeOfWeapon == 10) {
					// The id 10 skill 2 halves incoming damage for 15 seconds through NumberDef.
					NumberDef = 2;
					StartCoroutine (IncreaseDefense());
				}else if (typeOfWeapon == 11) {
					// Loaded from the Resources UI folder rather than an inspector field; its
					// damage is set through the TonardoCard component.
					GameObject tor = Instantiate (Resources.Load ("UI/TonardoCard"),transform.position,Quaternion.identity) as GameObject;
					if(isright){
						tor.GetComponent <Rigidbody2D>().AddForce(Vector2.right * 500f);
					}else{
						tor.GetComponent <Rigidbody2D>().AddForce(-Vector2.right * 500f);
					}
					tor.GetComponent<TonardoCard>().damage = damagePlayer;
				}else if (typeOfWeapon == 12) {
					SkillNone(4, 3,damagePlayer );
				}
            }
            else if (state.ToString() == "skill3")
            {
                if (typeOfWeapon == 1)
                {
					SkillNone(8f, 2,damagePlayer * 3 / 2);
                }
                else if (typeOfWeapon == 2)
                {
                    // The id 2 skill 3 sets GameManager.isCrit for 15 seconds, and EndEffDual
                    // clears it.
                    EffDualBlade.SetActive(true);
                    GameManager.isCrit = true;
                    StartCoroutine(EndEffDual());
                }
                else if (typeOfWeapon == 3)
                {
					SkillNone(6f, 1,damagePlayer);
                }
                else if (typeOfWeapon == 4)
                {
					AttackNone2Phia(5.5f, 3,damagePlayer * 4);
                }
                else if (typeOfWeapon == 5)
                {
                    Skill3Bow();
                }
                else if (typeOfWeapon == 6)
                {
					SkillNone(8f, 3,damagePlayer * 2);
                }
                else if (typeOfWeapon == 7)
                {
					AttackNone2Phia(5f, 3, damagePlayer * 5 / 2);
                }else if (typeOfWeapon == 8) {
					SkillNone(7.5f, 3, damagePlayer * 10);
				}else if (typeOfWeapon == 10) {
					SkillNone(7, 1, damagePlayer * 4);
				}else if (typeOfWeapon == 11) {
					AttackNone2Phia(6, 2, damagePlayer * 2);
				}
            }
            else if (state.ToString() == "attack4")
            {
				if (typeOfWeapon == 0)
                {
					AudioController.Instance.SoundPlayerHammer2();
					AttackNone2Phia(4, 3, damagePlayer * 3 / 2);
                }
                else if (typeOfWeapon == 1)
                {
					AudioController.Instance.SoundPlayerHammer2();
					SkillNone(4, 2, damagePlayer * 3 / 2);
                }
                else if (typeOfWeapon == 2)
                {
					AudioController.Instance.SoundPlayerDualSword();
					SkillNone(4, 2, damagePlayer);
                }
                else if (typeOfWeapon == 3)
                {
					AudioController.Instance.SoundPlayerBlade();
					SkillNone(4, 2, damagePlayer * 3 / 2);
                }
                else if (typeOfWeapon == 4)
                {
					AudioController.Instance.SoundPhoenix();
					if (!isright)
                    {
                        // Spawns skill2Mage 1.5 units to the facing side, pushed with 500 force
                        // and carrying 2 times damagePlayer.
                        GameObject Ph = Instantiate(skill2Mage, transform.position - new Vector3(1.5f, 0, 0), Quaternion.identity);
                        Ph.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.flipX = false;
						Ph.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 500f);
						Ph.GetComponent <ProjectileController> ().damage = damagePlayer * 2;
						
                    }
                    else
                    {
                        GameObject Ph = Instantiate(skill2Mage, transform.position + new Vector3(1.5f, 0, 0), Quaternion.identity);
                        Ph.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.flipX = true;
						Ph.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 500f);
						Ph.GetComponent <ProjectileController> ().damage =damagePlayer * 2;
					}
                }
                else if (typeOfWeapon == 6)
                {
					AudioController.Instance.SoundPlayerKatana();
					SkillNone(8, 3, damagePlayer * 3 / 2);
                }
                else if (typeOfWeapon == 7)
                {
					AudioController.Instance.SoundPlayerMace();
                    SkillNone(4, 2, damagePlayer * 3 / 2);
                }
                else if (typeOfWeapon == 8)
                {
					AudioController.Instance.SoundPlayerHammer2();
					CMR.GetComponent<CameraFollow>().ShakeCamera1();
					SkillNone(5, 3,damagePlayer * 3);
                }else if (typeOfWeapon == 9) {
					SkillNone(5.2f, 2, damagePlayer * 3 / 2);
				}else if (typeOfWeapon == 10) {
					AudioController.Instance.SoundPlayerMace();
					SkillNone(5, 2, damagePlayer * 3 / 2);
				}else if (typeOfWeapon == 11) {
					AudioController.Instance.SoundPlayerMace();
					SkillNone(6, 2, damagePlayer * 3 / 2);
				}else if (typeOfWeapon == 12) {
					AudioController.Instance.SoundPlayerMace();
					SkillNone(4, 2, damagePlayer * 3 / 2);
				}
            }
			else if (state.ToString() == "attack3")
            {
				// The attack1 event during attack3 only does something for id 5.
				if (typeOfWeapon == 5)
                {
					AttackBowSpecial();  
				}
			}
            else if (state.ToString() == "runAtt")
            {
				CheckSound(1);
				if(typeOfWeapon == 8){
					CMR.GetComponent<CameraFollow>().ShakeCamera1();
				}
                current_time = 0f;
				SkillNone(4, 3, damagePlayer * 3 / 2);
            }
            else if (state.ToString() == "jumpAtt")
            {
				CheckSound(0);
				if (typeOfWeapon != 5)
                {
					SkillNone(3.5f, 3, damagePlayer * 3 / 2);
					
                }
                else
                {
					AttackBowJump();

				}
				
				current_time = 0f;
				isJumping = false;
                GetComponent<Rigidbody2D>().gravityScale = 3f;
				GetComponent<Rigidbody2D>().AddForce(-Vector2.up * 200f);
            }else if (state.ToString() == "Chaos_attack1"  ) {

				SkillNone(6, 1, damagePlayer * 3 / 2);
			}
        }
        else if (e.ToString() == "attack")
        {
			if (typeOfWeapon == 0)
            {
				AudioController.Instance.SoundPlayerNone();
				AttackNone (1,damagePlayer);
            }
            else if (typeOfWeapon == 1)
            {
				if(state.ToString () == "skill3"){
					SkillNone(6, 2,damagePlayer * 3 / 2);
				}else{
					AudioController.Instance.SoundPlayerSword();
					AttackNone (1,damagePlayer);
				}
            }
            else if (typeOfWeapon == 2)
            {
				if(state.ToString () == "skill2"){
					AudioController.Instance.SoundSkill2DualSword();
					AttackNone2Phia(3.5f, 1,damagePlayer);
				}else if(state.ToString () == "skill1"){
					SkillNone(4.5f, 2,damagePlayer / 2);
				}else{
					AudioController.Instance.SoundPlayerDualSword();
					AttackNone (1,damagePlayer);
				}
            }
            else if (typeOfWeapon == 3)
            {
				AudioController.Instance.SoundPlayerBlade();
				AttackNone (1,damagePlayer);

            }
            else if (typeOfWeapon == 4)
            {
				// The id 4 basic attack fires a skill1Mage projectile from the attack point and
				// removes it after 0.5 seconds.
				if (state.ToString () == "attack") {
					AudioController.Instance.SoundPlayerMage();
					if (!isright)
					{
                        GameObject sl = Instantiate(skill1Mage, attack.transform.position, Quaternion.identity);
                        sl.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.flipX = true;
                        sl.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 500f);
                        sl.GetComponent<ProjectileController>().damage = damagePlayer;
                        Destroy(sl, 0.5f);

                    }
					else
					{
                        GameObject sl = Instantiate(skill1Mage, attack.transform.position, Quaternion.identity);
                        sl.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.flipX = false;
                        sl.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 500f);
                        sl.GetComponent<ProjectileController>().damage = damagePlayer;
                        Destroy(sl, 0.5f);
                    }
				}else if(state.ToString () == "skill2"){
					AttackNone2Phia(3.5f, 1,damagePlayer);
				}else if(state.ToString () == "skill1"){
					SkillNone(5f, 1,damagePlayer / 2);
				}else if(state.ToString () == "attack3"){
					AudioController.Instance.SoundPlayerMage();
					AttackNone2Phia(3.5f, 3,damagePlayer * 3 / 2);
				}
				else {
					AudioController.Instance.SoundPlayerMage();
					AttackNone (1,damagePlayer);
				}
            }
            else if (typeOfWeapon == 5)
            {
                // The id 5 attack4 fires a Bow projectile and pushes the player 200 backwards,
                // opposite to the facing side.
                if (state.ToString() == "attack4")
                {
					
					AttackBowNone();
					if (!isright)
					{
						GetComponent<Rigidbody2D> ().AddForce(Vector2.right * 200f);

					}
					else
					{
						GetComponent<Rigidbody2D> ().AddForce(-Vector2.right * 200f);
					}
					
				}
				else if (state.ToString() == "skill3") {
					Skill3Bow();
				}
				else {
					AttackBowNone();
				}

			}
            else if (typeOfWeapon == 6)
            {
				if (state.ToString () == "skill1") {
					AttackNone2Phia(3.5f, 1,damagePlayer / 2);
				}else if(state.ToString () == "skill2"){
					SkillNone(4.5f, 1,damagePlayer);

				}else{
					AudioController.Instance.SoundPlayerKatana();
					AttackNone (1,damagePlayer);

				}
            }
            else if (typeOfWeapon == 7)
            {
				if (state.ToString () == "attack2") {
					AudioController.Instance.SoundPlayerMace();
					SkillNone(4, 1, damagePlayer);
				}else if(state.ToString () == "skill3"){
					AttackNone2Phia(4.5f, 1,damagePlayer * 3 / 2);

				}else{
					AudioController.Instance.SoundPlayerMace();
					AttackNone (1,damagePlayer);
				}

            }
            else if (typeOfWeapon == 8)
            {
                if (state.ToString() == "attack2")
                {
					AudioController.Instance.SoundPlayerHammer2();
					AttackNone (1,damagePlayer);
                }
                else if (state.ToString() == "runAtt")
                {
					CheckSound(1);
					CMR.GetComponent<CameraFollow>().ShakeCamera1();
                    current_time = 0f;
					SkillNone(4, 3, damagePlayer * 3);

                }
                else
                {
					AudioController.Instance.SoundPlayerHammer();
					AttackNone (1,damagePlayer);
                }

            }
			else if (typeOfWeapon == 9)
            {
				if (state.ToString () == "skill3") {
					AudioController.Instance.SoundSkill2DualSword();
					AttackNone2Phia(4, 1,damagePlayer);
				}else if(state.ToString () == "skill2"){
					AudioController.Instance.SoundSkill2DualSword();
					SkillNone(5.5f, 1,damagePlayer);

				}else{
					AttackNone (1,damagePlayer);
				}
            }
			else if (typeOfWeapon == 10)
            {
				if (state.ToString () == "attack2") {
					MovePlayer(400);
					AttackNone (3,damagePlayer);
				}else{
					AudioController.Instance.SoundPlayerHammer();
					AttackNone (1,damagePlayer);
				}
            }else if (typeOfWeapon == 11) {
				if (state.ToString () == "skill3") {
					AttackNone2Phia(6, 1,damagePlayer);
				}else if (state.ToString () == "skill1") {
					SkillNone(6, 1,damagePlayer);
				}else{
					AudioController.Instance.SoundSkill2DualSword();
					AttackNone (1,damagePlayer);
				}
			}else if (typeOfWeapon == 12) {
				if (state.ToString () == "skill1") {
					SkillNone(6, 1,damagePlayer);
				}else if (state.ToString () == "skill2") {
					AttackNone2Phia(4.5f, 1,damagePlayer);
				}else{
					AttackNone (1,damagePlayer);
				}
			}
        }
        else if (e.ToString() == "move")
        {
			if(typeOfWeapon==10){
				Day (5.5f);
				MovePlayer(400);
			}else{
				MovePlayer(400);
			}
        }

    }

	/// <summary>
	/// The 0.5 death slow motion plays for a second; then timeScale is set back to 1 and the lose
	/// screen shows.
	/// </summary>
	IEnumerator LoseGame() {
		// Stop makes Update request idle during the wait. WaitForSeconds uses scaled time, so at
		// the 0.5 death time scale this wait lasts about two real seconds.
		GameManager.Stop = true;
		yield return new WaitForSeconds(1);
		Time.timeScale = 1;
		_UIPVP.GetComponent<UIPVP> ().Lose ();
	}
    /// <summary>
    /// Melee sweep over GameManager.AllEnemy. Damage is first rolled between 80 and 100 percent
    /// (100 gives 80 to 100, truncated), then every live entry within distanceCanAttackAll on the
    /// facing side is hit once. Tag dispatch: Enemy gets wayattack, PlayerEnemyPVP gets 1,
    /// PlayerPVP gets get_HitPlayerPVP with no source object, and any other tag is treated as
    /// BossController with 1. Destroyed entries test false and are skipped.
    /// </summary>
    void AttackNone(int wayattack,int damage)
    {
		float j = damage;

		float k = Random.Range (0.8f * j, j);
		damage = (int)k;

		for (var i = 0; i < GameManager.AllEnemy.Count; i++) {

			if (GameManager.AllEnemy [i]) {
				distance = Vector3.Distance (transform.position, GameManager.AllEnemy [i].transform.position);
				// An entry at the same x counts as in front only when facing right.
				if (distance < distanceCanAttackAll && (GameManager.AllEnemy [i].transform.position.x < transform.position.x && !isright)) {
					if (GameManager.AllEnemy [i].gameObject.tag == "Enemy") {
                        GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(damage,wayattack);
                    } else if (GameManager.AllEnemy [i].gameObject.tag == "PlayerEnemyPVP") {
						GameManager.AllEnemy [i].gameObject.GetComponent <EnemyPVP> ().Hit_Player (damage,1);
                    } else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerPVP")
                    {
                        GameManager.AllEnemy[i].gameObject.GetComponent<PlayerPVPOffline>().get_HitPlayerPVP(damage, null);
                    } else {
                        GameManager.AllEnemy[i].gameObject.GetComponent<BossController>().Hit_Player(damage,1);
                    }
                    // The two side tests exclude each other, so continue only skips the second
                    // test.
                    continue;
				}
                if (distance < distanceCanAttackAll && (GameManager.AllEnemy [i].transform.position.x >= transform.position.x && isright)) {
					if (GameManager.AllEnemy [i].gameObject.tag == "Enemy") {
                        GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(damage,wayattack);
                    } else if (GameManager.AllEnemy [i].gameObject.tag == "PlayerEnemyPVP") {
						GameManager.AllEnemy [i].gameObject.GetComponent <EnemyPVP> ().Hit_Player (damage,1);
                    } else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerPVP")
                    {
                        GameManager.AllEnemy[i].gameObject.GetComponent<PlayerPVPOffline>().get_HitPlayerPVP(damage, null);
                    } else {
                        GameManager.AllEnemy[i].gameObject.GetComponent<BossController>().Hit_Player(damage,1);
                    }
				}
				
				
			}
		}
			
    }
    /// <summary>
    /// Hits both sides within the given radius, with the same 80 to 100 percent roll; bosses always
    /// get way 2 here.
    /// </summary>
    void AttackNone2Phia(float distanceCanAttack,int way,int damage)
    {
		float j = damage;

		float k = Random.Range (0.8f * j, j);
		damage = (int)k;
		for (var i = 0; i < GameManager.AllEnemy.Count; i++) {
			if (GameManager.AllEnemy [i]) {
				distance = Vector3.Distance (transform.position, GameManager.AllEnemy [i].transform.position);
				if (distance < distanceCanAttack ) {
					if (GameManager.AllEnemy [i].gameObject.tag == "Enemy") {
                        GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(damage,way);
                    }else if(GameManager.AllEnemy[i].gameObject.tag == "PlayerEnemyPVP"){
						GameManager.AllEnemy[i].gameObject.GetComponent<EnemyPVP>().Hit_Player(damage,way);
                    } else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerPVP")
                    {
                        GameManager.AllEnemy[i].gameObject.GetComponent<PlayerPVPOffline>().get_HitPlayerPVP(damage, null);
                    } else {
                        GameManager.AllEnemy[i].gameObject.GetComponent<BossController>().Hit_Player(damage,2);
                    }
				}
			}
		}
    }
	/// <summary>
	/// Uses the same facing-side and radius test as AttackNone but deals no damage. Enemy and
	/// BossController targets receive Hit_Player(0, 4), and PVP fighters are tweened with DOTween
	/// over 0.5 seconds to this player's x plus or minus 5, on the facing side.
	/// </summary>
	void Day(float distanceCanAttack)
	{

		for (var i = 0; i < GameManager.AllEnemy.Count; i++) {

			if (GameManager.AllEnemy [i]) {
				distance = Vector3.Distance (transform.position, GameManager.AllEnemy [i].transform.position);
				if (distance < distanceCanAttack && (GameManager.AllEnemy [i].transform.position.x < transform.position.x && !isright)) {
					if (GameManager.AllEnemy [i].gameObject.tag == "Enemy") {
						GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(0,4);
					} else if (GameManager.AllEnemy [i].gameObject.tag == "PlayerEnemyPVP") {
						GameManager.AllEnemy [i].gameObject.GetComponent<EnemyPVP> ().transform.DOMoveX (transform.position.x - 5,0.5f).SetEase (Ease.Linear);
					} else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerPVP")
					{
						GameManager.AllEnemy[i].gameObject.GetComponent<PlayerPVPOffline>().transform.DOMoveX(transform.position.x - 5, 0.5f).SetEase(Ease.Linear);
					} else {
						GameManager.AllEnemy[i].gameObject.GetComponent<BossController>().Hit_Player(0,4);
					}
					continue;
				}
				if (distance < distanceCanAttack && (GameManager.AllEnemy [i].transform.position.x >= transform.position.x && isright)) {
					if (GameManager.AllEnemy [i].gameObject.tag == "Enemy") {
						GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(0,4);
					} else if (GameManager.AllEnemy [i].gameObject.tag == "PlayerEnemyPVP") {
						GameManager.AllEnemy [i].gameObject.GetComponent<EnemyPVP> ().transform.DOMoveX (transform.position.x + 5,0.5f).SetEase (Ease.Linear);
					} else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerPVP")
					{
						GameManager.AllEnemy[i].gameObject.GetComponent<PlayerPVPOffline>().transform.DOMoveX(transform.position.x + 5, 0.5f).SetEase(Ease.Linear);
					} else {
						GameManager.AllEnemy[i].gameObject.GetComponent<BossController>().Hit_Player(0,4);
					}
				}

			}
		}

	}
    /// <summary>
    /// Works like AttackNone but takes reach and way from the caller. PlayerEnemyPVP also receives
    /// way, and bosses get way 2.
    /// </summary>
    void SkillNone(float distanceCanAttack,int way,int damage)
    {
		float j = damage;

		float k = Random.Range (0.8f * j, j);
		damage = (int)k;
		for (var i = 0; i < GameManager.AllEnemy.Count; i++) {

			if (GameManager.AllEnemy [i]) {
				distance = Vector3.Distance (transform.position, GameManager.AllEnemy [i].transform.position);
				if (distance < distanceCanAttack && (GameManager.AllEnemy [i].transform.position.x < transform.position.x && !isright)) {
					if (GameManager.AllEnemy [i].gameObject.tag == "Enemy") {
                        GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(damage,way);
                    } else if (GameManager.AllEnemy [i].gameObject.tag == "PlayerEnemyPVP") {
						GameManager.AllEnemy [i].gameObject.GetComponent <EnemyPVP> ().Hit_Player (damage,way);
                    } else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerPVP")
                    {
                        GameManager.AllEnemy[i].gameObject.GetComponent<PlayerPVPOffline>().get_HitPlayerPVP(damage, null);
                    }else {
                        GameManager.AllEnemy[i].gameObject.GetComponent<BossController>().Hit_Player(damage,2);
                    }
                    continue;
				}
                if (distance < distanceCanAttack && (GameManager.AllEnemy [i].transform.position.x >= transform.position.x && isright)) {
					if (GameManager.AllEnemy [i].gameObject.tag == "Enemy") {
                        GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(damage,way);
                    } else if (GameManager.AllEnemy [i].gameObject.tag == "PlayerEnemyPVP") {
						GameManager.AllEnemy [i].gameObject.GetComponent <EnemyPVP> ().Hit_Player (damage,way);
                    } else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerPVP")
                    {
                        GameManager.AllEnemy[i].gameObject.GetComponent<PlayerPVPOffline>().get_HitPlayerPVP(damage, null);
                    } else {
                        GameManager.AllEnemy[i].gameObject.GetComponent<BossController>().Hit_Player(damage,2);
                    }
				}
			}
		}


    }

    /// <summary>
    /// Projectile skills reroll damagePlayer with changeDamage before multiplying it, so each cast
    /// varies between 80 and 100 percent of base. The rerolled value also stays in damagePlayer for
    /// later melee hits.
    /// </summary>
    void Skill2Sword()
    {
        if (!isright)
        {
            GameObject sl = Instantiate(skillSword, transform.position - new Vector3(1.5f, 0, 0), Quaternion.identity);
            sl.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.flipX = true;
			changeDamage ();
			sl.GetComponent <ProjectileController> ().damage = damagePlayer * 3;
            sl.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 400f);




        }
        else
        {
            GameObject sl = Instantiate(skillSword, transform.position + new Vector3(1.5f, 0, 0), Quaternion.identity);
            sl.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.flipX = false;
			changeDamage ();
			sl.GetComponent <ProjectileController> ().damage = damagePlayer * 3;
			sl.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 400f);




        }

    }
    /// <summary>
    /// Skill projectile from attackBow with 600 force and 2 times damagePlayer.
    /// </summary>
    void Skill1Bow()
    {
        if (!isright)
        {
            GameObject bw = Instantiate(S1Bow, attackBow.transform.position, Quaternion.identity);
            bw.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.flipX = false;
			bw.GetComponent <ProjectileController> ().damage = damagePlayer * 2;
			changeDamage ();
			bw.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 600f);  
        }
        else
        {
            GameObject bw = Instantiate(S1Bow, attackBow.transform.position, Quaternion.identity);
			bw.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.flipX = true;
			changeDamage ();
			bw.GetComponent <ProjectileController> ().damage = damagePlayer * 2;
			bw.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 600f); 
		}

    }

    /// <summary>
    /// S2Bow is placed 4.5 units ahead and 0.5 up, with no force applied; it carries 5 / 2 times
    /// damagePlayer.
    /// </summary>
    void Skill2Bow()
    {
        if (!isright)
        {
			GameObject bw = Instantiate(S2Bow, transform.position - new Vector3(4.5f, -0.5f, 0), Quaternion.identity);
			changeDamage ();
			bw.GetComponent <ProjectileController> ().damage = damagePlayer * 5 / 2;

        }
        else
        {
			GameObject bw = Instantiate(S2Bow, transform.position + new Vector3(4.5f, 0.5f, 0), Quaternion.identity);
			changeDamage ();
			bw.GetComponent <ProjectileController> ().damage = damagePlayer * 5 / 2;
        }
    }
    /// <summary>
    /// Fast projectile from skillBow with 1000 force and half of damagePlayer; an x scale of -1
    /// mirrors it for the right side.
    /// </summary>
    void Skill3Bow()
    {
        if (!isright)
        {
            GameObject bw = Instantiate(S3Bow, skillBow.position, Quaternion.identity);
            bw.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 1000f);
			changeDamage ();
			bw.GetComponent <ProjectileController> ().damage = damagePlayer / 2;
            bw.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            GameObject bw = Instantiate(S3Bow, skillBow.position, Quaternion.identity);
            bw.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 1000f);
			changeDamage ();
			bw.GetComponent <ProjectileController> ().damage = damagePlayer / 2;
            bw.transform.localScale = new Vector3(-1, 1, 1);
        }
    }
    /// <summary>
    /// Basic Bow projectile with 850 force, destroyed after 0.45 seconds, which bounds its range.
    /// </summary>
    void AttackBowNone()
    {
		AudioController.Instance.SoundPlayerBow();
		if (!isright)
        {

			GameObject bw = Instantiate(Bow, attackBow.transform.position, Quaternion.identity);
			bw.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 850f);
			changeDamage ();
			bw.GetComponent <ProjectileController> ().damage = damagePlayer;
			bw.transform.localScale = new Vector3(-1, 1, 1);
			Destroy(bw, 0.45f);
        }
        else
        {
			GameObject bw = Instantiate(Bow, attackBow.transform.position, Quaternion.identity);
            bw.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 850f);
			changeDamage ();
			bw.GetComponent <ProjectileController> ().damage = damagePlayer;
			Destroy(bw, 0.45f);
		}
    }

	/// <summary>
	/// Stronger projectile for the id 5 attack3, with 3 / 2 times damagePlayer. It lives 0.45
	/// seconds when fired left and 0.35 when fired right.
	/// </summary>
	void AttackBowSpecial()
	{
		AudioController.Instance.SoundPlayerBow();
		if (!isright)
		{

			GameObject bw = Instantiate(BowSpecial, attackBow.transform.position, Quaternion.identity);
			bw.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 850f);
			changeDamage ();
			bw.GetComponent <ProjectileController> ().damage = damagePlayer * 3/2;
			Destroy(bw, 0.45f);
		}
		else
		{
			GameObject bw = Instantiate(BowSpecial, attackBow.transform.position, Quaternion.identity);
			bw.transform.localScale = new Vector3(-1, 1, 1);
			bw.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 850f);
			changeDamage ();
			bw.GetComponent <ProjectileController> ().damage = damagePlayer * 3/2;
			Destroy(bw, 0.35f);
		}
	}
	/// <summary>
	/// Angled downward: the force direction is (1.7, -1) or (-1.7, -1) scaled by 350, with a
	/// matching 330 or -330 degree rotation.
	/// </summary>
	void AttackBowJump() {
		AudioController.Instance.SoundPlayerBow();
		if (!isright)
		{

			GameObject bw = Instantiate(S1Bow, attackBow.transform.position, Quaternion.Euler(new Vector3(0,0,-330)));
			bw.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1.7f, -1f) * 350f);
			changeDamage ();
			bw.GetComponent <ProjectileController> ().damage = damagePlayer * 3/2;
			Destroy(bw, 0.5f);
		}
		else
		{
			GameObject bw = Instantiate(S1Bow, attackBow.transform.position, Quaternion.Euler(new Vector3(0,0,330)));
			bw.transform.localScale = new Vector3(-1, 1, 1);
			bw.GetComponent<Rigidbody2D>().AddForce(new Vector2(1.7f, -1f) * 350f);
			changeDamage ();
			bw.GetComponent <ProjectileController> ().damage = damagePlayer * 3/2;
			Destroy(bw, 0.5f);
		}
		
	}

    /// <summary>
    /// Cooldown for one slot: masks it, starts its once-per-second label countdown, disables the
    /// button collider for timeCountDown seconds, then unmasks it. In chaos mode the unmask is
    /// skipped, because StartChaos restores slots 0 to 2 itself.
    /// </summary>
    IEnumerator countDownSkill(int count, float timeCountDown)
    {
        
		layerMaskBlack[count].SetActive(true);

		switch (count) {
		case 0:
			countdown ();
			break;
		case 1:
			countdown1 ();
			break;
		case 2:
			countdown2 ();
			break;
		case 3:
			countdown3 ();
			break;
		}

		NumberCD [count].SetActive (true);
		Boxskill[count].GetComponent<Collider>().enabled = false;
		yield return new WaitForSeconds(timeCountDown);
        NumberCD[count].SetActive(false);
		if (!isChaos) {
			layerMaskBlack [count].SetActive (false);
			Boxskill [count].GetComponent<Collider> ().enabled = true;
		}

	}

    /// <summary>
    /// Starts at 5, so the label shows 4, 3, 2, 1 and 0 at one-second steps; the call after 0
    /// resets the value to 5.
    /// </summary>
    void countdown()
    {
        countdownJump--;
        if (countdownJump >= 0)
        {
            Invoke("countdown", 1);
            texhMeshNumberCountdown[0].text = (countdownJump).ToString();
            texhMeshNumberCountdown[0].Commit();
        }
        else
        {
            countdownJump = 5;
            CancelInvoke("countdown");
        }
    }

    /// <summary>
    /// Re-invokes itself each second while the value is at least 1. Example: a 15-second cooldown
    /// starts at 16 and shows 15 down to 1, and the next call drops to 0 and resets to 16 for the
    /// next use. countdown2 and countdown3 follow the same pattern.
    /// </summary>
    void countdown1()
    {
        countdownSkill1--;
		if (countdownSkill1 >= 1)
        {
            Invoke("countdown1", 1);

            texhMeshNumberCountdown[1].text = (countdownSkill1).ToString();
            texhMeshNumberCountdown[1].Commit();
        }
        else
        {
			countdownSkill1 = (int)timeCDskill1 [typeOfWeapon] + 1;
            CancelInvoke("countdown1");
        }
    }

    void countdown2()
    {
        countdownSkill2--;
		if (countdownSkill2 >= 1)
        {
            Invoke("countdown2", 1);
            texhMeshNumberCountdown[2].text = (countdownSkill2).ToString();
            texhMeshNumberCountdown[2].Commit();
        }
        else
        {
			countdownSkill2 = (int)timeCDskill2 [typeOfWeapon] + 1;
            CancelInvoke("countdown2");
        }
    }

    void countdown3()
    {
        countdownSkill3--;
		if (countdownSkill3 >= 1)
        {
            Invoke("countdown3", 1);
            texhMeshNumberCountdown[3].text = (countdownSkill3).ToString();
            texhMeshNumberCountdown[3].Commit();
        }
        else
        {
			countdownSkill3 = (int)timeCDskill3 [typeOfWeapon] + 1;
            CancelInvoke("countdown3");
        }

    }

    /// <summary>
    /// Five EffBlade instances at 1.5, 2.5, 3.5, 4.5 and 5.5 units to the left, 0.1 seconds apart.
    /// Each carries 2 / 3 of a freshly rolled damagePlayer, so 90 gives 60.
    /// </summary>
    IEnumerator InstanceEffBladeLeft()
    {
        CMR.GetComponent<CameraFollow>().ShakeCamera();
        for (int i = 0; i < 5; i++)
        {
            AudioController.Instance.SoundSkill2Hammer();
            GameObject bl = Instantiate(EffBlade, transform.position - new Vector3(1.5f + i, 0, 0), Quaternion.identity);

			changeDamage ();
			bl.GetComponent <ProjectileController> ().damage = damagePlayer * 2/3;
            yield return new WaitForSeconds(0.1f);
        }
    }
    /// <summary>
    /// Mirror of InstanceEffBladeLeft, placed to the right.
    /// </summary>
    IEnumerator InstanceEffBladeRight()
    {
        CMR.GetComponent<CameraFollow>().ShakeCamera();
        for (int i = 0; i < 5; i++)
        {
            AudioController.Instance.SoundSkill2Hammer();
            GameObject bl = Instantiate(EffBlade, transform.position + new Vector3(1.5f + i, 0, 0), Quaternion.identity);

			changeDamage ();
			bl.GetComponent <ProjectileController> ().damage = damagePlayer * 2/3;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Three skillHammer effects at 2, 4.5 and 7 units, 0.15 seconds apart, each with 5 times
    /// damagePlayer and a camera shake.
    /// </summary>
    IEnumerator InstanceEffHammerLeft() {
		CMR.GetComponent<CameraFollow>().ShakeCamera();
        for (int i = 0; i < 3; i++) {
			AudioController.Instance.SoundSkill2Hammer();
			GameObject ham = Instantiate(skillHammer, transform.position - new Vector3(2f + 2.5f * i, 0, 0), Quaternion.identity);
			changeDamage ();
			ham.GetComponent <ProjectileController> ().damage = damagePlayer * 5;
			CMR.GetComponent<CameraFollow>().ShakeCamera1();
			yield return new WaitForSeconds(0.15f);

		}
	}
	IEnumerator InstanceEffHammerRight() {
       
        for (int i = 0; i < 3; i++)
        {
			AudioController.Instance.SoundSkill2Hammer();
			GameObject ham = Instantiate(skillHammer, transform.position + new Vector3(2f + 2.5f * i, 0, 0), Quaternion.identity);
			changeDamage ();
			ham.GetComponent <ProjectileController> ().damage = damagePlayer * 5;
			CMR.GetComponent<CameraFollow>().ShakeCamera1();
			yield return new WaitForSeconds(0.15f);

		}
	}

    /// <summary>
    /// Ends the id 2 skill 3 effect after 15 seconds.
    /// </summary>
    IEnumerator EndEffDual()
    {
        yield return new WaitForSeconds(15f);
        EffDualBlade.SetActive(false);
        GameManager.isCrit = false;
	}


    /// <summary>
    /// Ends any action. It clears every flag so the next input is accepted, shows Special again for
    /// id 2, and sets the time scale back to 1.
    /// </summary>
    void CheckFinish()
    {
        isAttack = false;
        isAttacking = false;
        numberAttack = 0;
        isComplete = true;
		isJumping = false;
        chuyen = false;
        isJump = false;
        isMove = false;
        isRun = false;
        isSkill1 = false;
        isSkill2 = false;
        isSkill3 = false;
        isSkill22 = false;
        isSkill33 = false;
        if (typeOfWeapon == 2)
        {
            Special.SetActive(true);
        }
		Time.timeScale = 1f;
    }

	/// <summary>
	/// Swaps the previous level's damage bonus for the new one and refills health to the old cap
	/// plus 542. For example, table values 100 then 130 raise damagePlayer by 30. It reads index
	/// lvPlayer - 2, so lvPlayer must be at least 2 when this is called.
	/// </summary>
	public void UpLevel() {
		GameObject ice = Instantiate (EffOfLevelUp, transform.position + new Vector3 (0f, 0.3f, 0f), EffOfLevelUp.transform.rotation);
		ice.transform.parent = transform;
		damagePlayer = damagePlayer - (int)(GameManager.arraydamagePlayer[(int)GameManager.lvPlayer - 2]) + (int)(GameManager.arraydamagePlayer[(int)GameManager.lvPlayer - 1]);
		HealthMaxPlayer = currentHealthMaxPlayer + 542f;
		currentHealthMaxPlayer = HealthMaxPlayer;
        randomDamage = damagePlayer;
		HealthClipPlayer.ClipRect = new Rect (0, 0, 1, 1);


	}

	/// <summary>
	/// The heal is recomputed from damagePlayer: damagePlayer times BonusLifesteal / 300 when no
	/// skill runs (300 and 10 give 10), otherwise 1. Healing only happens below the cap, is clamped
	/// to it, and moves the health bar offset right by heal / cap.
	/// </summary>
	public void LifeSteal(int damage) {
		if (!isSkill1 && !isSkill2 & !isSkill3) {
			damage = damagePlayer * (int)GameManager.BonusLifesteal / 300;
		} else {
			damage = 1;
		}
		if (HealthMaxPlayer < currentHealthMaxPlayer) {
			HealthMaxPlayer = HealthMaxPlayer + damage;
			if (HealthMaxPlayer > currentHealthMaxPlayer) {
				HealthMaxPlayer = currentHealthMaxPlayer;
				HealthClipPlayer.ClipRect = new Rect (0, 0, 1, 1);
			} else {
				HealthClipPlayer.ClipRect = new Rect (HealthClipPlayer.ClipRect.x + damage / (currentHealthMaxPlayer), 0, 1, 1);
			}
		}

	}
    /// <summary>
    /// These set GameManager.TutorialNoSave to the fixed steps 4 and 6.
    /// </summary>
    void IncreaseTuto()
    {
        GameManager.TutorialNoSave = 4;
    }
    void IncreaseTuto1()
    {
        GameManager.TutorialNoSave = 6;
    }

	/// <summary>
	/// Each call raises the global combo count, replaces the popup and restarts the 2-second
	/// DestroyCombo timer, so the count only resets to 0 after 2 seconds without a new call.
	/// </summary>
	public void InstanceCombo() {
		if (cb != null) {
			Destroy (cb);
		}
		GameManager.numberCombo++;
		cb = Instantiate (_prefabcombo,pointIntanceCombo.position,Quaternion.identity);
		cb.transform.parent = pointIntanceCombo;
		CancelInvoke ("DestroyCombo");
		Invoke ("DestroyCombo", 2f);
	}
	void DestroyCombo() {
		Destroy (cb);
		GameManager.numberCombo = 0;
		CancelInvoke ("DestroyCombo");
	}
    /// <summary>
    /// Rerolls damagePlayer between 80 and 100 percent of randomDamage; 200 gives 160 to 200,
    /// truncated.
    /// </summary>
    void changeDamage()
    {
        float j = randomDamage;

        float k = Random.Range(0.8f * j, j);
        damagePlayer = (int)k;
    }
    /// <summary>
    /// The shield lasts 15 seconds, then NumberDef goes back to 1.
    /// </summary>
    IEnumerator IncreaseDefense() {
        Shield.SetActive(true);
        yield return new WaitForSeconds(15f);
        Shield.SetActive(false);
        NumberDef = 1;
    }

    /// <summary>
    /// Applies an incoming hit. Example: 100 damage with armor 25 and no shield gives 100 x 0.8 x
    /// 10 / 1 = 800. Crit chance is the attacker's global chance, plus 40 while
    /// isCritPlayerEnemyPVP is set; at 20, an r of 80 to 99 doubles the hit. Results below 50
    /// become 50, and obj is the attacker.
    /// </summary>
    public void get_HitPlayerPVP(int currentdamage, GameObject obj)
    {
        int a = (int)(currentdamage * rateArmor * 10 / NumberDef);
        if (GameManager.isCritPlayerEnemyPVP)
        {
            increaseCrit = 40;
        }
        else {
            increaseCrit = 0;
        }
        if (GameManager.CritPlayerEnemyPVP +increaseCrit > 0)
        {
            int r = Random.Range(0, 100);
            if (r >= (100 - (GameManager.CritPlayerEnemyPVP + increaseCrit)))
            {
                currentDmg = a * 2;
                isCritttt = true;
            }
            else {
                currentDmg = a;
                isCritttt = false;
            }
        }
        else {
            currentDmg = a;
            isCritttt = false;
        }
        if (currentDmg < 50)
        {
            currentDmg = 50;
        }
        HealthMaxPlayer = HealthMaxPlayer - currentDmg;
        // The health bar offset moves left by the lost fraction of the cap, so 800 out of 4000
        // shifts it by 0.2.
        HealthClipPlayer.ClipRect = new Rect(HealthClipPlayer.ClipRect.x - currentDmg / (currentHealthMaxPlayer), 0, 1, 1);

        // Lifesteal and damage text only happen while alive, so the killing blow still shows its
        // number but later hits do not.
        if (!isDeath)
        {
            if ((int)GameManager.LifestealPlayerEnemyPVP > 0 && obj != null)
            {
                obj.GetComponent<EnemyPVP>().LifeSteal(currentDmg);
            }
            GameObject bf = Instantiate(systemBlood,transform.position + new Vector3(0,1.5f,0),Quaternion.identity);
            bf.GetComponent<TextmeshBlood>().Blood = - currentDmg;
            bf.GetComponent<TextmeshBlood>().isCrit = isCritttt;
        }
        // On death, physics and collision are turned off, the ragdoll is sent to a random side,
        // and LoseGame starts.
        if (HealthMaxPlayer <= 0f && !isDeath)
        {
            AudioController.Instance.SoundPlayerdie();
            HPBAR.SetActive(false);
            isDeath = true;
            // This slows the game while the ragdoll plays. LoseGame sets timeScale back to 1 a second later.
            Time.timeScale = 0.5f;
            GetComponent<Rigidbody2D>().isKinematic = true;
            GetComponent<Collider2D>().enabled = false;
            int random = Random.Range(0, 2);
            if (random == 0)
            {
                GetComponentInChildren<Spine.Unity.Modules.ExplosionRagdoll2D>().isLeft = true;
            }
            else
            {
                GetComponentInChildren<Spine.Unity.Modules.ExplosionRagdoll2D>().isLeft = false;
            }
            GetComponentInChildren<Spine.Unity.Modules.ExplosionRagdoll2D>().Apply();
            StartCoroutine(LoseGame());
        }
        // Return damage is a percentage of a, the armour-reduced value before crit; a of 800 with
        // a bonus of 10 returns 80.
        if (!isDeath && (int)GameManager.BonusReturnDame > 0 && obj != null)
        {
            obj.GetComponent<EnemyPVP>().returnDamage(a * (int)GameManager.BonusReturnDame / 100);
        }
    }
    /// <summary>
    /// Passes a null source, so a reflected hit triggers no lifesteal and no further reflection.
    /// </summary>
    public void returnDamage(int currentDamee)
    {
        get_HitPlayerPVP(currentDamee, null);
    }
}

/*
 * Drives the player character in a side-scrolling fight. It spawns the body prefab for the chosen
 * weapon id, turns joystick and button input into flags, and each frame turns those flags into
 * Rigidbody2D velocity or forces and Spine animations. Spine events fired by those animations
 * reach ActiveSkill, which picks an area hit, a projectile or an effect from the event name, the
 * current animation and the weapon id. Animation completion or landing on a platform calls
 * CheckFinish, which clears the action flags so new input is taken. Skill buttons go dark during a
 * counted cooldown, and incoming hits pass through armor and a defense divisor before reducing
 * health, with death ending in a ragdoll and a lost game.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerController : MonoBehaviour
{
    private SkeletonAnimation skeletonAnimationHead;
    /// <summary>
    /// numberAttack counts combo steps raised by the "chuyen" Spine event. Run holds the joystick
    /// direction, read by Update each frame: 1 is right, 0 is left and -1 is stopped, which is also
    /// its starting value.
    /// </summary>
    private int numberAttack, Run = -1;
    /// <summary>
    /// isAttack is set by the attack button and cleared only in CheckFinish. isAttacking blocks a
    /// new attack choice while a running attack plays. chuyen marks that the current attack reached
    /// its combo point. isright is the facing used by every directional hit, projectile and
    /// impulse.
    /// </summary>
    private bool isAttack, isAttacking, isDeath, chuyen, isright = true;
    /// <summary>
    /// isComplete has two uses: in the attack branch, false means a new attack press is pending,
    /// and for jumping, true means the jump force may still be applied. isJumping is true only
    /// inside the short air-attack window opened by CanAttackJump. isMove allows one MovePlayer
    /// impulse per action. isRun marks that walking has become running.
    /// </summary>
    private bool isJump, isJumping, isComplete = true, isMove, isRun;
    /// <summary>
    /// isSkill1 to isSkill3 mark a skill animation in progress. isSkill22 and isSkill33 also freeze
    /// joystick steering during skills 2 and 3; they stay false for weapon 2's skill 2 and weapon
    /// 9's skill 3, so those two skills can be steered.
    /// </summary>
    private bool isSkill1, isSkill2, isSkill3, isSkill22, isSkill33;
    /// <summary>
    /// Seconds of continuous held movement. Past 1 second Update switches from walk speed to run
    /// speed; OnStopPlayer and the running or jump attack hits reset it to 0.
    /// </summary>
    private float current_time;
    /// <summary>
    /// Numbers shown on the jump and skill cooldown counters. Start sets the skill counters to the
    /// cooldown plus 1 because each countdown call decrements before it displays.
    /// </summary>
    private int countdownJump = 5, countdownSkill1 = 5, countdownSkill2 = 5, countdownSkill3 = 5;
    private int damagePlayer, spareValue, typeOfWeapon;
    private RaycastHit2D hit2D;
    /// <summary>
    /// Scratch value written by every area-attack loop; it only ever holds the last distance
    /// measured.
    /// </summary>
    private float distance;
    private float speedRunPlayer, speedWalkPlayer;
    /// <summary>
    /// Reach of the basic attack, one entry for each weapon id from 0 to 12, copied into
    /// distanceCanAttackAll by SetDataPlayer.
    /// </summary>
    private float[] indexDistance =
    { 2.2f, 2.9f, 2.7f, 3.5f, 3.5f, 6f, 3.6f, 3f,3.6f,4.5f,3.6f,5.6f,3.5f };
    /// <summary>
    /// Cooldown seconds for skills 1, 2 and 3, one entry per weapon id from 0 to 12. typeOfWeapon
    /// indexes them both for the coroutine wait and for the counter shown on the button.
    /// </summary>
    private float[] timeCDskill1 =
    { 8f, 8f, 18f, 18f, 15f, 15f, 18f, 18f,15f,8f,15f,15f,15f };
    private float[] timeCDskill2 =
    { 18f, 18f, 30f, 12f, 24f, 24f, 8f, 8f,35f,24f,30f,18f,18f };
    /// <summary>
    /// Weapon 0 has a zero skill-3 cooldown; its skill-3 button is locked by SetSkillPlayer.
    /// </summary>
    private float[] timeCDskill3 =
    { 0f, 24f, 30f, 30f, 35f, 35f, 30f, 35f,24f,35f,24f,30f,40f };
    /// <summary>
    /// Despite the name this is current health: hits subtract from it, LifeSteal adds to it, and
    /// currentHealthMaxPlayer below holds the cap it is measured against.
    /// </summary>
    public float HealthMaxPlayer;
    private float currentHealthMaxPlayer;
    /// <summary>
    /// armor feeds rateArmor. NumberDef divides every incoming hit; only weapon 10's skill 2 raises
    /// it to 2, and IncreaseDefense sets it back to 1.
    /// </summary>
    private int armor, NumberDef = 1;
    private float crit;
    /// <summary>
    /// Incoming-damage multiplier 100 / (100 + armor). Armor 50 gives about 0.667, so a 90-point
    /// hit becomes 60.
    /// </summary>
    private float rateArmor;
    /// <summary>
    /// Index 0 of the skill box, black mask and countdown arrays is the jump button, and indices 1
    /// to 3 are the three skills. SetSkillPlayer, countDownSkill and StartChaos all depend on this
    /// order.
    /// </summary>
    public GameObject[] Boxskill, layerMaskBlack;
    public Image[] imageMask;
    public GameObject[] NumberCD;
    public GameObject skillSword, Bow;
    public tk2dTextMesh[] texhMeshNumberCountdown;
    public tk2dClippedSprite HealthClipPlayer;
    public GameObject EffBlade, skill1Mage, skill2Mage, skillHammer;
    public GameObject S1Bow, S2Bow, S3Bow, BowSpecial, Tornado;
    /// <summary>
    /// Reach used by AttackNone, taken from indexDistance for the current weapon.
    /// </summary>
    private float distanceCanAttackAll;
    private Transform attack, attackBow, skillBow;
    public GameObject CMR, lightright, lightleft, lightThumb;
    public GameObject EffDualBlade, blood, systemBlood;
    public GameObject Instan, LockSkill;
    public GameObject HPBAR;
    /// <summary>
    /// Weapon-specific object from the body prefab, set only for weapons 2 and 12. Weapon 2's skill
    /// 2 hides it until CheckFinish, and weapon 12's chaos mode hides it until StartChaos finishes.
    /// </summary>
    private GameObject Special;
    public GameObject EffOfLevelUp, Tutorial;
    /// <summary>
    /// numberCoin is what each coin pickup adds, derived in Start from stage, VIP state and coin
    /// bonus. currentCoin is the value before the bonus.
    /// </summary>
    private int numberCoin,currentCoin;
    private GameObject _tuto;
    public GameObject btnAtk;
    public GameObject _prefabcombo;
    public Transform pointIntanceCombo, pointIntanceMAnTuto;
    public GameObject manTutorial;
    private GameObject mantuto;
    public GameObject systemJoytick;
    private float randomDamage;
    public GameObject Shield;
    public GameObject _vip,_effectSet;
    /// <summary>
    /// True during the 15 seconds of weapon 12's chaos mode. Update then uses the Chaos_
    /// animations, and countDownSkill stops reopening buttons when its wait ends.
    /// </summary>
    private bool isChaos;
    /// <summary>
    /// The single combo counter object on screen; InstanceCombo replaces it and DestroyCombo
    /// removes it.
    /// </summary>
    private GameObject cb;

    // Use this for initialization
    void Start()
    {
        // The weapon id must be read first, because the body prefab, the per-weapon arrays and
        // most branches below depend on it.
        typeOfWeapon = GameManager.idWeapon;

        // Loads "Player/<id>" from Resources and parents it at this object's origin. The
        // SkeletonAnimation is looked up among children afterwards, so it has to come from this
        // prefab.
        GameObject player = Instantiate(Resources.Load("Player/" + typeOfWeapon.ToString())) as GameObject;
        player.transform.parent = transform;
        player.transform.localPosition = Vector3.zero;
        // Only these weapons read points or objects from the prefab's BowPlayer. attackBow,
        // skillBow, attack and Special stay unset for the other weapons, and the code that uses
        // each of them runs only for the matching weapon.
        if (typeOfWeapon == 5)
        {
            attackBow = player.GetComponent<BowPlayer>().attackBow;
            skillBow = player.GetComponent<BowPlayer>().skillBow;
        }
        else if (typeOfWeapon == 4)
        {
            attack = player.GetComponent<BowPlayer>().attack;
        }
        else if (typeOfWeapon == 2)
        {
            Special = player.GetComponent<BowPlayer>().Special;
        }
        else if (typeOfWeapon == 12)
        {
            Special = player.GetComponent<BowPlayer>().Special;
        }
        // Weapon 8 moves slower, walking at 3 and running at 4.5, against 3.2 and 5 for every
        // other weapon.
        if (typeOfWeapon == 8)
        {
            speedRunPlayer = 4.5f;
            speedWalkPlayer = 3f;
        }
        else
        {
            speedRunPlayer = 5f;
            speedWalkPlayer = 3.2f;
        }
        skeletonAnimationHead = GetComponentInChildren<SkeletonAnimation>();
        // Complete ends actions through AnimationComplete, and Event drives hits through
        // ActiveSkill.
        skeletonAnimationHead.state.Complete += AnimationComplete;
        skeletonAnimationHead.state.Event += ActiveSkill;
        // SetDataPlayer reads stats and may override them for the tutorial. SetSkillPlayer sets
        // the icons and locks skill buttons.
        SetDataPlayer();
        SetSkillPlayer();
        if (GameManager.key_VIP == 0)
        {
            // Coins per pickup grow by 10 every 10 stages. Stage 25 gives (1 + 2) * 10 = 30, and
            // VIP doubles that to 60. The cast binds to stage before the division, so 25 / 10 is
            // integer 2.
            currentCoin = (1 + (int)GameManager.stage/10) * 10;
            _vip.SetActive(false);
        }
        else
        {
            currentCoin = ((1 + (int)GameManager.stage/10) * 10) *2;
            _vip.SetActive(true);
        }
        // The bonus is a percentage added with integer math: 60 coins with a bonus of 20 give 60 +
        // 1200 / 100 = 72.
        numberCoin = currentCoin + currentCoin * (int)GameManager.BonusCoinDrop / 100;
        // An 8-second cooldown starts its counter at 9, so the first call of countdown1 shows 8.
        countdownSkill1 = (int)timeCDskill1[typeOfWeapon] + 1;
        countdownSkill2 = (int)timeCDskill2[typeOfWeapon] + 1;
        countdownSkill3 = (int)timeCDskill3[typeOfWeapon] + 1;
        // In the first-time tutorial a guide character is spawned, the attack-button pointer
        // follows after 2 seconds, and the joystick stays hidden until the jump step turns it back
        // on.
        if (GameManager.Tutorial == 0)
        {
            mantuto = Instantiate(manTutorial, pointIntanceMAnTuto.position, Quaternion.identity);
            mantuto.transform.parent = pointIntanceMAnTuto;
            StartCoroutine(Tutorial1());
            systemJoytick.SetActive(false);
        }
        // The set effect copies SystemBagController's full flag once, at start.
        if (SystemBagController._isFull == true)
        {
            _effectSet.SetActive(true);
        }
        else
        {
            _effectSet.SetActive(false);
        }
    }
    /// <summary>
    /// Waits 2 seconds, then attaches the tutorial pointer to the attack button. OnclickAttack and
    /// OnclickSkill1 later move this same object during their tutorial steps.
    /// </summary>
    IEnumerator Tutorial1()
    {
        yield return new WaitForSeconds(2f);
        _tuto = Instantiate(Tutorial, btnAtk.transform.position, Quaternion.identity);
        _tuto.transform.parent = btnAtk.transform;
        _tuto.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// Locks the jump, skill 1 and skill 2 buttons for the 15 seconds of chaos mode. It then spawns
    /// the summon effect again, leaves chaos mode, shows Special and reopens those three slots.
    /// Skill 3's slot is handled only by its own countDownSkill. Any countDownSkill wait that ends
    /// during chaos leaves its slot closed, so this coroutine is what reopens slots 0 to 2.
    /// </summary>
    IEnumerator StartChaos()
    {
        for(int i=0; i<3; i++)
        {
            layerMaskBlack[i].SetActive(true);
            Boxskill[i].GetComponent<Collider>().enabled = false;
        }
        yield return new WaitForSeconds(15f);
        Instantiate(Resources.Load("UI/SummonChaos"), transform.position, Quaternion.identity);
        isChaos = false;
        Special.SetActive(true);
        for (int i = 0; i < 3; i++)
        {
            Boxskill[i].GetComponent<Collider>().enabled = true;
            layerMaskBlack[i].SetActive(false);
        }
    }
    /// <summary>
    /// Copies damage, armor and health from GameManager and derives reach and armor rate from them.
    /// During the tutorial, health is overridden to 1,000,000 and damage to 100.
    /// </summary>
    void SetDataPlayer()
    {
        damagePlayer = (int)GameManager.DamagePlayer;
        armor = (int)GameManager.ArmorPlayer;
        distanceCanAttackAll = indexDistance[typeOfWeapon];
        HealthMaxPlayer = GameManager.HpPlayer;
        NumberDef = 1 ;
        if (GameManager.Tutorial == 0)
        {
            HealthMaxPlayer = 1000000f;
            damagePlayer = 100;
        }
        // currentHealthMaxPlayer keeps the cap, while HealthMaxPlayer then falls and rises as
        // current health.
        currentHealthMaxPlayer = HealthMaxPlayer;
        // randomDamage keeps the base damage that changeDamage rolls a projectile's damage from.
        randomDamage = damagePlayer;
        rateArmor = (100f / (100f + armor));
    }
    /// <summary>
    /// Sets the three skill icons from GameManager.nameSkill for this weapon, then decides which
    /// skill buttons respond. Weapon id 0 keeps skills 1 and 2 open and locks 3. Other weapons
    /// unlock by colorWeapon: 0 none, 1 skill 1, 2 skills 1 and 2, 3 or 4 all three. A locked
    /// button loses its collider and gets a LockSkill object parented on it; in the colorWeapon
    /// cases it is also faded to 0.7 alpha. Any other colorWeapon value leaves the colliders as set
    /// in the scene.
    /// </summary>
    void SetSkillPlayer()
    {
        Boxskill[1].GetComponent<tk2dSprite>().SetSprite(GameManager.nameSkill[typeOfWeapon][0]);
        Boxskill[2].GetComponent<tk2dSprite>().SetSprite(GameManager.nameSkill[typeOfWeapon][1]);
        Boxskill[3].GetComponent<tk2dSprite>().SetSprite(GameManager.nameSkill[typeOfWeapon][2]);
        if (GameManager.idWeapon == 0)
        {
            Boxskill[1].GetComponent<Collider>().enabled = true;
            Boxskill[2].GetComponent<Collider>().enabled = true;
            Boxskill[3].GetComponent<Collider>().enabled = false;
            GameObject dd = Instantiate(LockSkill, Boxskill[3].transform.position, Quaternion.identity);
            dd.transform.parent = Boxskill[3].transform;
        }
        else
            switch (GameManager.colorWeapon)
            {
                case (0):
                    Boxskill[1].GetComponent<Collider>().enabled = false;
                    Boxskill[2].GetComponent<Collider>().enabled = false;
                    Boxskill[3].GetComponent<Collider>().enabled = false;
                    Boxskill[1].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);
                    Boxskill[2].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);
                    Boxskill[3].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);
                    GameObject dd1 = Instantiate(LockSkill, Boxskill[1].transform.position, Quaternion.identity);
                    dd1.transform.parent = Boxskill[1].transform;
                    GameObject dd2 = Instantiate(LockSkill, Boxskill[2].transform.position, Quaternion.identity);
                    dd2.transform.parent = Boxskill[2].transform;
                    GameObject dd3 = Instantiate(LockSkill, Boxskill[3].transform.position, Quaternion.identity);
                    dd3.transform.parent = Boxskill[3].transform;
                    break;
                case (1):
                    Boxskill[1].GetComponent<Collider>().enabled = true;
                    Boxskill[2].GetComponent<Collider>().enabled = false;
                    Boxskill[3].GetComponent<Collider>().enabled = false;

                    Boxskill[2].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);
                    Boxskill[3].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);
                    GameObject dd4 = Instantiate(LockSkill, Boxskill[2].transform.position, Quaternion.identity);
                    dd4.transform.parent = Boxskill[2].transform;
                    GameObject dd5 = Instantiate(LockSkill, Boxskill[3].transform.position, Quaternion.identity);
                    dd5.transform.parent = Boxskill[3].transform;
                    break;
                case (2):
                    Boxskill[1].GetComponent<Collider>().enabled = true;
                    Boxskill[2].GetComponent<Collider>().enabled = true;
                    Boxskill[3].GetComponent<Collider>().enabled = false;
                    Boxskill[3].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);
                    GameObject dd6 = Instantiate(LockSkill, Boxskill[3].transform.position, Quaternion.identity);
                    dd6.transform.parent = Boxskill[3].transform;
                    break;
                case (3):
                    Boxskill[1].GetComponent<Collider>().enabled = true;
                    Boxskill[2].GetComponent<Collider>().enabled = true;
                    Boxskill[3].GetComponent<Collider>().enabled = true;
                    break;
                case (4):
                    Boxskill[1].GetComponent<Collider>().enabled = true;
                    Boxskill[2].GetComponent<Collider>().enabled = true;
                    Boxskill[3].GetComponent<Collider>().enabled = true;
                    break;
            }
    }
    // Update is called once per frame
    void Update()
    {
        // Nothing here runs after death or a win. Movement and attack choice come first, then jump
        // and skill animations. The guards let only one skill play at a time, and they keep jump
        // and skills out while an attack is set. SetAnim keeps the per-frame calls from restarting
        // an animation already playing.
        if (!isDeath && !GameManager.isWin)
        {
            if (isChaos == false)
            {
                // Moving right is allowed only below x 25.5, and not during skill 1 or a
                // steering-locked skill 2 or 3. During an attack the facing still flips, but
                // velocity is left alone.
                if (Run == 1 && isSkill22 == false && isSkill1 == false && isSkill33 == false)
                {
                    if (transform.position.x < 25.5f)
                    {
                        skeletonAnimationHead.skeleton.flipX = false;
                        if (isAttack == false)
                        {
                            // For example, after 1.2 seconds of held input the velocity becomes 5
                            // (4.5 for weapon 8) and isRun is set, which makes the next attack a
                            // running attack.
                            current_time += Time.deltaTime;
                            if (isJump == false)
                            {
                                if (current_time > 1f)
                                {
                                    GetComponent<Rigidbody2D>().velocity = Vector2.right * speedRunPlayer;
                                    // Skills 2 and 3 that allow steering keep their own animation
                                    // while the body moves.
                                    if (isSkill2 == false && isSkill3 == false)
                                    {
                                        SetAnim("run", true);
                                    }
                                    isRun = true;
                                }
                                else
                                {
                                    GetComponent<Rigidbody2D>().velocity = Vector2.right * speedWalkPlayer;
                                    if (isSkill2 == false && isSkill3 == false)
                                    {
                                        SetAnim("walk", true);
                                    }
                                }
                            }
                            else
                            {
                                // In the air, MovePlayer gives one horizontal push of 250 per jump
                                // instead of setting velocity; setting velocity here would
                                // overwrite the jump's vertical speed.
                                MovePlayer(250f);
                            }

                        }
                    }
                }
                else if (Run == 0 && isSkill22 == false && isSkill1 == false && isSkill33 == false)
                {
                    // Mirror of the right branch, with a left limit of x -12.
                    if (transform.position.x > -12f)
                    {
                        skeletonAnimationHead.skeleton.flipX = true;
                        if (isAttack == false)
                        {

                            current_time += Time.deltaTime;
                            if (isJump == false)
                            {
                                if (current_time > 1f)
                                {
                                    GetComponent<Rigidbody2D>().velocity = -Vector2.right * speedRunPlayer;
                                    if (isSkill2 == false && isSkill3 == false)
                                    {
                                        SetAnim("run", true);
                                    }
                                    isRun = true;
                                }
                                else
                                {
                                    GetComponent<Rigidbody2D>().velocity = -Vector2.right * speedWalkPlayer;
                                    if (isSkill2 == false && isSkill3 == false)
                                    {
                                        SetAnim("walk", true);
                                    }
                                }
                            }
                            else
                            {
                                MovePlayer(250f);
                            }

                        }
                    }
                }
                else if (Run == -1 && isAttack == false
                    && isJump == false && isSkill2 == false && isSkill1 == false && isSkill3 == false)
                {
                    // Idle is chosen only when no attack, jump or skill is set. Velocity is zeroed
                    // so the body stops as soon as the stick is released.
                    SetAnim("idle", true);
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                }
                // Attack choice. During a running attack isAttacking stays true, so this block
                // picks no other animation until CheckFinish.
                if (isAttack && isSkill1 == false && isSkill2 == false && isSkill3 == false && isAttacking == false)
                {
                    if (isright == true)
                    {
                        skeletonAnimationHead.skeleton.flipX = false;
                    }
                    else
                    {
                        skeletonAnimationHead.skeleton.flipX = true;
                    }

                    // First hit of a chain: a standing attack, a jump attack while the
                    // CanAttackJump window is open, or a running attack. Mage (4) and bow (5) do
                    // not lunge on the standing attack. A jump attack stops the body and removes
                    // gravity, so it hangs in the air until the attack event or completion sets
                    // gravity back to 3.
                    if (numberAttack == 0 && chuyen == false)
                    {
                        if (isRun == false && isJump == false && isJumping == false)
                        {
                            if (typeOfWeapon != 5 && typeOfWeapon != 4)
                            {
                                MovePlayer(100f);
                            }
                            SetAnim("attack", false);
                        }
                        else if (isJump == true && isRun == false && isJumping == true)
                        {
                            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                            GetComponent<Rigidbody2D>().gravityScale = 0f;
                            SetAnim("jumpAtt", false);
                        }
                        else if (isRun == true && isJump == false)
                        {
                            isAttacking = true;
                            MovePlayer(250f);
                            SetAnim("runAtt", false);
                        }


                        // Setting isComplete true marks that no press is pending. A new press sets
                        // it false, and once the "chuyen" event has raised numberAttack, the
                        // branches below play attack2, then attack3 and attack4.
                        isComplete = true;
                    }
                    else if (numberAttack == 1 && chuyen == true && isComplete == false)
                    {
                        SetAnim("attack2", false);

                        isComplete = true;
                    }
                    else if (numberAttack == 2 && chuyen == true && isComplete == false)
                    {
                        SetAnim("attack3", false);

                        isComplete = true;
                    }
                    else if (numberAttack == 3 && chuyen == true && isComplete == false)
                    {
                        SetAnim("attack4", false);

                        isComplete = true;
                    }
                    else
                    {
                        // A pending press with no matching combo step asks for the plain attack;
                        // SetAnim ignores the request while "attack" is still current.
                        if (isComplete == false)
                        {
                            SetAnim("attack", false);
                        }

                    }
                }
            }
            else
            {
                // Chaos mode moves only at run speed with the Chaos_ animations, and every attack
                // uses Chaos_attack1; the walk timer and the combo chain play no part here.
                if (Run == 1 && isAttack == false)
                {
                    if (transform.position.x < 25.5f)
                    {
                        skeletonAnimationHead.skeleton.flipX = false;
                        GetComponent<Rigidbody2D>().velocity = (Vector2.right * speedRunPlayer);
                        SetAnim("Chaos_run", true);
                    }
                }
                else if (Run == 0 && isAttack == false)
                {
                    if (transform.position.x > -12f)
                    {
                        skeletonAnimationHead.skeleton.flipX = true;
                        GetComponent<Rigidbody2D>().velocity = (-Vector2.right * speedRunPlayer);
                        SetAnim("Chaos_run", true);
                    }
                }
                else if (Run == -1 && isAttack == false)
                {
                    SetAnim("Chaos_idle", true);
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                }
                if (isAttack && isSkill1 == false && isSkill2 == false && isSkill3 == false && isAttacking == false)
                {
                    if (isright == true)
                    {
                        skeletonAnimationHead.skeleton.flipX = false;
                    }
                    else
                    {
                        skeletonAnimationHead.skeleton.flipX = true;
                    }

                    SetAnim("Chaos_attack1", false);


                }
            }
            // The jump force of 500 is applied once, because isComplete is set false here and only
            // CheckFinish, on landing or when an animation ends, sets it back.
            if (isJump && isSkill1 == false && isSkill2 == false && isSkill3 == false && isAttack == false && isComplete == true)
            {
                SetAnim("jump", false);
                isComplete = false;
                GetComponent<Rigidbody2D>().AddForce(Vector2.up * 500f);

            }

            // Skill animations play once. The Spine events they fire reach ActiveSkill for the
            // hits, and their completion calls CheckFinish.
            if (isSkill1 && isSkill2 == false && isSkill3 == false && isAttack == false && isJump == false)
            {
                SetAnim("skill1", false);
            }
            if (isSkill2 && isSkill1 == false && isSkill3 == false && isAttack == false && isJump == false)
            {

                SetAnim("skill2", false);

            }
            if (isSkill3 && isSkill2 == false && isSkill1 == false && isAttack == false && isJump == false)
            {

                SetAnim("skill3", false);

            }
        }
        else if (GameManager.isWin == true || GameManager.Stop == true)
        {
            // After a win, or once LoseGame has set Stop, the body idles.
            SetAnim("idle", true);
        }

    }

    /// <summary>
    /// Starts the animation on track 0 only when a different one is current, so Update can call it
    /// every frame. Asking for the animation that is already current does nothing, even if it has
    /// already ended.
    /// </summary>
    void SetAnim(string nameAnim, bool loop)
    {
        if (skeletonAnimationHead.AnimationName != nameAnim)
        {
            skeletonAnimationHead.state.SetAnimation(0, nameAnim, loop);
        }
    }
    /// <summary>
    /// Adds one horizontal impulse in the facing direction, so a force of 250 while facing left
    /// pushes with -250 on x. Further pushes are blocked until CheckFinish or the "chuyen" combo
    /// event clears isMove.
    /// </summary>
    void MovePlayer(float force)
    {
        if (isMove == false)
        {

            if (isright == false)
            {
                GetComponent<Rigidbody2D>().AddForce(-Vector2.right * force);
            }
            else
            {
                GetComponent<Rigidbody2D>().AddForce(Vector2.right * force);
            }
            isMove = true;
        }


    }
    /// <summary>
    /// Joystick handler. Direction comes from the sign of x, with 0 counting as right, and it is
    /// ignored while skill 1 or a steering-locked skill runs. The side lights turn on only at x
    /// exactly 1 or -1, so partial deflections light neither.
    /// </summary>
    public void OnMoveJoy(Vector2 _vec)
    {
        lightThumb.SetActive(true);
        if (_vec.x < 0 && isSkill1 == false && isSkill22 == false && isSkill33 == false)
        {
            Run = 0;
            isright = false;
            skeletonAnimationHead.skeleton.flipX = true;
        }
        else if (_vec.x >= 0 && isSkill1 == false && isSkill22 == false && isSkill33 == false)
        {
            Run = 1;
            isright = true;
            skeletonAnimationHead.skeleton.flipX = false;
        }

        if (_vec.x == 1)
        {
            lightleft.SetActive(false);
            lightright.SetActive(true);
        }
        else if (_vec.x == -1)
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
    /// Resets the walk timer and the run flag, so the next movement starts again with a 1-second
    /// walk.
    /// </summary>
    public void OnStopPlayer()
    {
        Run = -1;
        lightThumb.SetActive(false);
        lightleft.SetActive(false);
        lightright.SetActive(false);
        current_time = 0f;
        isRun = false;
    }

    /// <summary>
    /// Setting isComplete false marks a pending press, which Update uses to advance the combo. At
    /// tutorial step 3 the pointer slides to the skill 1 button, and IncreaseTuto sets step 4 when
    /// it arrives.
    /// </summary>
    public void OnclickAttack()
    {
        isAttack = true;
        isComplete = false;
        if (GameManager.Tutorial == 0)
        {
            if (GameManager.TutorialNoSave == 3)
            {
                _tuto.transform.DOMove(Boxskill[1].transform.position, 1f).SetEase(Ease.Linear).OnComplete(IncreaseTuto);
                _tuto.transform.parent = Boxskill[1].transform;
                mantuto.GetComponent<ManTutorialController>().Tutorial2();
            }
        }
    }
    /// <summary>
    /// A jump is accepted only when no attack, skill or jump is active. It opens the air-attack
    /// window, starts the 4-second cooldown on slot 0, and at tutorial step 10 turns the joystick
    /// back on and removes the guide.
    /// </summary>
    public void OnclickJump()
    {
        if (isAttack == false && isSkill1 == false && isSkill2 == false && isSkill3 == false && isJump == false)
        {
            isJump = true;
            isJumping = false;
            isRun = false;
            AudioController.Instance.SoundJump();
            StartCoroutine(CanAttackJump());
            StartCoroutine(countDownSkill(0, 4f));
            if (GameManager.Tutorial == 0)
            {
                if (GameManager.TutorialNoSave == 10)
                {
                    systemJoytick.SetActive(true);
                    Destroy(mantuto);
                }
            }
        }
    }
    /// <summary>
    /// Skill 1 stops the body and starts slot 1's cooldown from timeCDskill1. At tutorial step 5
    /// the pointer slides to the jump button, and IncreaseTuto1 sets step 6 when it arrives.
    /// </summary>
    public void OnclickSkill1()
    {
        if (isAttack == false && isSkill2 == false && isSkill3 == false && isJump == false)
        {
            checkSoundSkill1();
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            isSkill1 = true;
            StartCoroutine(countDownSkill(1, timeCDskill1[typeOfWeapon]));
            if (GameManager.Tutorial == 0)
            {
                if (GameManager.TutorialNoSave == 5)
                {
                    _tuto.transform.DOMove(Boxskill[0].transform.position, 1f).SetEase(Ease.Linear).OnComplete(IncreaseTuto1);
                    _tuto.transform.parent = Boxskill[0].transform;
                    mantuto.GetComponent<ManTutorialController>().Tutorial3();
                }
            }

        }
    }
    /// <summary>
    /// For weapon 2, skill 2 hides Special and leaves steering free; CheckFinish shows Special
    /// again when the action ends.
    /// </summary>
    public void OnclickSkill2()
    {
        if (isAttack == false && isSkill1 == false && isSkill3 == false && isJump == false)
        {
            checkSoundSkill2();
            isSkill2 = true;
            if (typeOfWeapon != 2)
            {
                isSkill22 = true;
            }
            else
            {
                isSkill22 = false;
                Special.SetActive(false);
            }
            StartCoroutine(countDownSkill(2, timeCDskill2[typeOfWeapon]));
        }
    }
    /// <summary>
    /// Weapon 12 does not play skill 3; instead it summons chaos mode for 15 seconds through
    /// StartChaos. Weapon 9's skill 3 leaves steering free. Every branch starts slot 3's cooldown.
    /// </summary>
    public void OnclickSkill3()
    {
        if (isAttack == false && isSkill2 == false && isSkill1 == false && isJump == false)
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
    /// Only the weapons listed have a sound when their skill starts; every other weapon stays
    /// silent here.
    /// </summary>
    void checkSoundSkill1()
    {
        switch (typeOfWeapon)
        {
            case (2):
                AudioController.Instance.SoundSkill1DualSword();
                break;
            case (4):
                AudioController.Instance.Soundskill1Mage();
                break;
            case (6):
                AudioController.Instance.SoundSkill1Katana();
                break;
        }
    }
   void checkSoundSkill2()
    {
        switch (typeOfWeapon)
        {
            case (4):
                AudioController.Instance.Soundskill2Mage();
                break;
            case (6):
                AudioController.Instance.SoundSkill2Katana();
                break;
        }
    }
    void checkSoundSkill3()
    {
        switch (typeOfWeapon)
        {
            case (2):
                AudioController.Instance.SoundSkill3DualSword();
                break;
            case (4):
                AudioController.Instance.Soundskill3Mage();
                break;
            case (6):
                AudioController.Instance.SoundSkill3Katana();
                break;
            case (8):
                AudioController.Instance.SoundSkill3Hammer();
                break;
        }
    }

    /// <summary>
    /// When the jump attack ends for a non-bow weapon, only gravity is restored. The flags stay set
    /// until the body lands on a Platform, which calls CheckFinish. Any other completion ends the
    /// action through CheckFinish. The check compares the AnimationState's string form with an
    /// animation name.
    /// </summary>
    void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        if (state.ToString() == "jumpAtt" && typeOfWeapon != 5)
        {
            GetComponent<Rigidbody2D>().gravityScale = 3f;
        }
        else
        {
            CheckFinish();
        }
    }
    /// <summary>
    /// Landing on an object tagged Platform restores gravity 3 and ends the current action, which
    /// also lets a new jump start.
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
    /// Handles pickups by tag. For coins, Unity's Destroy takes effect at the end of the frame, so
    /// the coin's CoinGamePlay can still be given the amount to show after removal is scheduled.
    /// numberCoin is added both to the total and to this stage's tally.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Item")
        {
            AudioController.Instance.SoundTakeItem();
            Destroy(other.gameObject);
        }
        else if (other.gameObject.tag == "Coin")
        {
            AudioController.Instance.SoundCoinDrop();
            Destroy(other.gameObject);
            GameManager.totalCoin += numberCoin;
            GameManager.coinDropfollowStage += numberCoin;
            other.gameObject.GetComponent<CoinGamePlay>().number_coin = numberCoin;
            other.gameObject.GetComponent<CoinGamePlay>().createTextMesh();
        }
        else if (other.gameObject.tag == "Jewel")
        {
            AudioController.Instance.SoundTakeJewel();
            Destroy(other.gameObject);
        }
    }
    /// <summary>
    /// Plays the basic hit sound for weapons 0 to 8, with weapon 8 taking its second sound when
    /// soundHammer is nonzero. Ids above 8 play nothing.
    /// </summary>
    void CheckSound(int soundHammer)
    {
        switch (typeOfWeapon)
        {
            case (0):
                AudioController.Instance.SoundPlayerNone();
                break;
            case (1):
                AudioController.Instance.SoundPlayerSword();
                break;
            case (2):
                AudioController.Instance.SoundPlayerDualSword();
                break;
            case (3):
                AudioController.Instance.SoundPlayerBlade();
                break;
            case (4):
                AudioController.Instance.SoundPlayerMage();
                break;
            case (5):
                AudioController.Instance.SoundPlayerBow();
                break;
            case (6):
                AudioController.Instance.SoundPlayerKatana();
                break;
            case (7):
                AudioController.Instance.SoundPlayerMace();
                break;
            case (8):
                if (soundHammer == 0)
                {
                    AudioController.Instance.SoundPlayerHammer();
                }
                else
                {
                    AudioController.Instance.SoundPlayerHammer2();
                }
                break;

        }
    }
    /// <summary>
    /// Spine event dispatcher. The event name picks the kind: "chuyen" opens the next combo step,
    /// "attackM", "attack1" and "attack" deal hits, and "move" lunges. Inside each kind, the
    /// current animation name and the weapon id choose range, way and multiplier. Multipliers use
    /// integer math, so damagePlayer 15 with * 5 / 2 gives 75 / 2 = 37.
    /// </summary>
    void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {

        // At the combo point, raising numberAttack and setting chuyen lets a pending press in
        // Update play the next attackN. Clearing isMove lets that step lunge again, and the body
        // is stopped.
        if (e.ToString() == "chuyen")
        {
            numberAttack++;
            chuyen = true;
            isMove = false;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        }
        else if (e.ToString() == "attackM")
        {
            // Weapon 10 calls Day here, which makes zero-damage way-4 calls to enemies on the
            // facing side within 5. For the other weapons, this event hits only during the attack2
            // animation.
            if (typeOfWeapon == 10)
            {
                Day(5f);
            }
            else if (state.ToString() == "attack2")
            {
                CheckSound(0);
                AttackNone(3, damagePlayer);
                MovePlayer(200f);
            }

        }
        else if (e.ToString() == "attack1")
        {
            // Skill 1 hits per weapon. Weapons 3 and 5 spawn projectiles with rolled damage, and
            // weapon 7 spawns a tornado with fixed triple damage. The rest hit the facing side
            // through SkillNone.
            if (state.ToString() == "skill1")
            {
                if (typeOfWeapon == 0)
                {
                    CheckSound(0);
                    SkillNone(6f, 2, damagePlayer * 2);

                }
                else if (typeOfWeapon == 1)
                {
                    MovePlayer(800f);
                    SkillNone(6f, 3, damagePlayer * 5 / 2);
                }
                else if (typeOfWeapon == 2)
                {
                    SkillNone(4.5f, 2, damagePlayer);
                }
                else if (typeOfWeapon == 3)
                {
                    if (isright == false)
                    {
                        StartCoroutine(InstanceEffBladeLeft());
                    }
                    else
                    {
                        StartCoroutine(InstanceEffBladeRight());
                    }
                }
                else if (typeOfWeapon == 4)
                {
                    SkillNone(7, 3, damagePlayer / 2);
                }
                else if (typeOfWeapon == 5)
                {
                    Skill1Bow();
                }
                else if (typeOfWeapon == 6)
                {
                    AttackNone2Phia(3.5f, 3, damagePlayer / 2);
                }
                else if (typeOfWeapon == 7)
                {
                    if (isright == false)
                    {
                        // The tornado spawns 1 unit ahead, is pushed with 500, and carries three
                        // times the base damage without a roll.
                        GameObject tor = Instantiate(Tornado, transform.position + new Vector3(-1, 0, 0), Quaternion.identity);
                        tor.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 500f);
                        tor.GetComponent<ProjectileController>().damage = damagePlayer * 3;
                    }
                    else
                    {
                        GameObject tor = Instantiate(Tornado, transform.position + new Vector3(1, 0, 0), Quaternion.identity);
                        tor.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 500f);
                        tor.GetComponent<ProjectileController>().damage = damagePlayer * 3;
                    }
                }
                else if (typeOfWeapon == 8)
                {
                    AudioController.Instance.SoundPlayerHammer2();
                    CMR.GetComponent<CameraFollow>().ShakeCamera();
                    SkillNone(5f, 3, damagePlayer * 4);
                }
                else if (typeOfWeapon == 9)
                {
                    SkillNone(8, 3, damagePlayer * 2);
                }
                else if(typeOfWeapon==10)
                {
                    SkillNone(4,2,damagePlayer*2);
                }
                else if(typeOfWeapon ==11)
                {
                    SkillNone(6, 2, damagePlayer * 3 / 2);
                }
                else if (typeOfWeapon == 12)
                {
                    SkillNone(6, 2, damagePlayer);
                }
            }
            else if (state.ToString() == "skill2")
            {
                if (typeOfWeapon == 0)
                {
                    CheckSound(0);
                    SkillNone(8.8f, 3, damagePlayer * 3);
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
                    AttackNone2Phia(5f, 2, damagePlayer);
                }
                else if (typeOfWeapon == 5)
                {
                    Skill2Bow();
                }
                else if (typeOfWeapon == 6)
                {
                    SkillNone(4f, 2, damagePlayer * 5 / 2);
                }
                else if (typeOfWeapon == 7)
                {
                    MovePlayer(800f);
                    SkillNone(5.5f, 3, damagePlayer * 4);
                }
                else if (typeOfWeapon == 8)
                {
                    AudioController.Instance.SoundPlayerHammer2();
                    if (isright == false)
                    {
                        StartCoroutine(InstanceEffHammerLeft());
                    }
                    else
                    {
                        StartCoroutine(InstanceEffHammerRight());
                    }

                }
                else if (typeOfWeapon == 9)
                {
                    SkillNone(5.5f, 3, damagePlayer);
                }
                else if (typeOfWeapon == 10)
                {
                    // Weapon 10's skill 2 halves incoming damage for 15 seconds: NumberDef 2
                    // divides each hit in get_HitEnemy until IncreaseDefense sets it back to 1.
                    NumberDef = 2;
                    StartCoroutine(IncreaseDefense());
                }
                else if (typeOfWeapon == 11)
                {
                    // Weapon 11 loads the card tornado from Resources, pushes it with 500 in the
                    // facing direction, and gives it the base damage without a roll.
                    GameObject flame = Instantiate(Resources.Load("UI/TonardoCard"), transform.position, Quaternion.identity) as GameObject;
                    if (isright == true)
                    {
                        flame.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 500f);
                    }
                    else
                    {
                        flame.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 500f);
                    }
                    flame.GetComponent<TonardoCard>().damage = damagePlayer;
                }
                else if(typeOfWeapon == 12)
                {
                    SkillNone(4, 3, damagePlayer);
                }
            }

            else if (state.ToString() == "skill3")
            {
                if (typeOfWeapon == 1)
                {
                    SkillNone(8f, 2, damagePlayer * 3 / 2);
                }
                else if (typeOfWeapon == 2)
                {
                    // Weapon 2's skill 3 raises GameManager's crit flag and shows its effect;
                    // EndEffDual clears both after 15 seconds.
                    EffDualBlade.SetActive(true);
                    GameManager.isCrit = true;
                    StartCoroutine(EndEffDual());
                }
                else if (typeOfWeapon == 3)
                {
                    SkillNone(6f, 1, damagePlayer);
                }
                else if (typeOfWeapon == 4)
                {
                    AttackNone2Phia(5.5f, 3, damagePlayer * 4);
                }
                else if (typeOfWeapon == 5)
                {
                    Skill3Bow();
                }
                else if (typeOfWeapon == 6)
                {
                    SkillNone(8, 3, damagePlayer * 2);
                }
                else if (typeOfWeapon == 7)
                {
                    AttackNone2Phia(5f, 3, damagePlayer * 5 / 2);
                }
                else if (typeOfWeapon == 8)
                {
                    SkillNone(7.5f, 3, damagePlayer * 10);
                }
                else if(typeOfWeapon==10)
                {
                    SkillNone(7f,1, damagePlayer * 4);
                }
                else if(typeOfWeapon==11)
                {
                    AttackNone2Phia(6f, 2, damagePlayer*2);
                }
            }

            else if (state.ToString() == "attack4")
            {
                if (typeOfWeapon == 0)
                {
                    AudioController.Instance.SoundPlayerHammer2();
                    AttackNone2Phia(4f, 3, damagePlayer * 3 / 2);
                }
                else if (typeOfWeapon == 1)
                {
                    AudioController.Instance.SoundPlayerHammer2();
                    SkillNone(4f, 2, damagePlayer * 3 / 2);
                }
                else if (typeOfWeapon == 2)
                {
                    AudioController.Instance.SoundPlayerDualSword();
                    SkillNone(4.0f, 2, damagePlayer); 
                }
                else if (typeOfWeapon == 3)
                {
                    AudioController.Instance.SoundPlayerBlade();
                    SkillNone(4f, 2, damagePlayer * 3 / 2);
                }
                else if (typeOfWeapon == 4)
                {
                    AudioController.Instance.SoundPhoenix();
                    // The mage's phoenix spawns 1.5 units ahead and 1.5 up, flipped to face where
                    // it travels, and carries twice the base damage without a roll.
                    if (isright == false)
                    {
                        GameObject phoenix = Instantiate(skill2Mage, transform.position - new Vector3(1.5f, -1.5f, 0), Quaternion.identity);
                        phoenix.GetComponent<SkeletonAnimation>().skeleton.flipX = true;
                        phoenix.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 500f);
                        phoenix.GetComponent<ProjectileController>().damage = damagePlayer * 2;
                    }
                    else
                    {
                        GameObject phoenix = Instantiate(skill2Mage, transform.position + new Vector3(1.5f, 1.5f, 0), Quaternion.identity);
                        phoenix.GetComponent<SkeletonAnimation>().skeleton.flipX = false;
                        phoenix.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 500f);
                        phoenix.GetComponent<ProjectileController>().damage = damagePlayer * 2;
                    }
                }
                else if (typeOfWeapon == 6)
                {
                    AudioController.Instance.SoundPlayerKatana();
                    SkillNone(8f, 3, damagePlayer * 3 / 2);
                }
                else if (typeOfWeapon == 7)
                {
                    AudioController.Instance.SoundPlayerMace();
                    SkillNone(4f, 2, damagePlayer * 3 / 2);
                }
                else if (typeOfWeapon == 8)
                {
                    AudioController.Instance.SoundPlayerHammer2();
                    CMR.GetComponent<CameraFollow>().ShakeCamera1();
                    SkillNone(5, 3, damagePlayer * 3);
                }
                else if(typeOfWeapon ==9)
                {
                    SkillNone(5.2f, 2, damagePlayer * 3 / 2);
                }
                else if(typeOfWeapon==10)
                {
                    AudioController.Instance.SoundPlayerMace();
                    SkillNone(5f, 2, damagePlayer*3/2);
                }
                else if (typeOfWeapon == 11)
                {
                    AudioController.Instance.SoundPlayerMace();
                    SkillNone(6f, 2, damagePlayer * 3 / 2);
                }
                else if (typeOfWeapon == 12)
                {
                    AudioController.Instance.SoundPlayerMace();
                    SkillNone(4f, 2, damagePlayer * 3 / 2);
                }
            }
            else if (state.ToString() == "attack3")
            {
                if (typeOfWeapon == 5)
                {
                    AttackBowSpecial();
                }
            }
            else if (state.ToString() == "runAtt")
            {
                CheckSound(1);
                if(typeOfWeapon == 8)
                {
                    CMR.GetComponent<CameraFollow>().ShakeCamera1();
                }
                // A running attack resets the walk timer, so if movement continues it walks for
                // another second before running.
                current_time = 0;
                SkillNone(4, 3, damagePlayer * 3 / 2);
            }
            else if (state.ToString() == "jumpAtt")
            {
                // Jump-attack hit: non-bow weapons strike the facing side, and the bow fires a
                // diagonal arrow. The window then closes, gravity returns to 3, and a downward
                // push of 200 brings the body back to the ground, where the Platform collision
                // ends the action.
                CheckSound(0);
                if (typeOfWeapon != 5)
                {
                    SkillNone(4, 3, damagePlayer * 3 / 2);
                }
                else
                {
                    AttackBowJump();
                }
                current_time = 0f;
                isJumping = false;
                GetComponent<Rigidbody2D>().gravityScale = 3f;
                GetComponent<Rigidbody2D>().AddForce(-Vector2.up * 200f);
            }
            else if(state.ToString()== "Chaos_attack1")
            {
                SkillNone(6,1, damagePlayer * 3 / 2);
            }
        }
        else if (e.ToString() == "attack")
        {
            // Normal hit events. For many weapons the same "attack" event also fires inside skill
            // animations, so the animation name decides between a skill hit and the plain
            // AttackNone within the weapon's reach.
            if (typeOfWeapon == 0)
            {
                AudioController.Instance.SoundPlayerNone();
                AttackNone(1, damagePlayer);

            }
            else if (typeOfWeapon == 1)
            {
                if (state.ToString() == "skill3")
                {
                    SkillNone(6f, 2, damagePlayer * 3 / 2);
                }
                else
                {
                    AudioController.Instance.SoundPlayerSword();
                    AttackNone(1, damagePlayer);
                }
            }
            else if (typeOfWeapon == 2)
            {
                if (state.ToString() == "skill2")
                {
                    AudioController.Instance.SoundSkill2DualSword();
                    AttackNone2Phia(3.5f, 1, damagePlayer);
                }
                else if (state.ToString() == "skill1")
                {
                    SkillNone(4.5f, 2, damagePlayer/2);
                }
                else
                {
                    AudioController.Instance.SoundPlayerDualSword();
                    AttackNone(1, damagePlayer);
                }
            }
            else if (typeOfWeapon == 3)
            {
                AudioController.Instance.SoundPlayerBlade();
                AttackNone(1, damagePlayer);
            }
            else if (typeOfWeapon == 4)
            {
                if (state.ToString() == "attack")
                {
                    AudioController.Instance.SoundPlayerMage();
                    if (isright == false)
                    {
                        // The mage bolt spawns at the prefab's attack point, is pushed with 500
                        // and destroyed after 0.5 seconds, and carries the base damage without a
                        // roll.
                        GameObject mage1 = Instantiate(skill1Mage, attack.transform.position, Quaternion.identity);
                        mage1.GetComponent<SkeletonAnimation>().skeleton.flipX = true;

                        mage1.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 500f);
                        mage1.GetComponent<ProjectileController>().damage = damagePlayer;
                        Destroy(mage1, 0.5f);

                    }
                    else
                    {
                        GameObject mage1 = Instantiate(skill1Mage, attack.transform.position, Quaternion.identity);
                        mage1.GetComponent<SkeletonAnimation>().skeleton.flipX = false;

                        mage1.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 500f);
                        mage1.GetComponent<ProjectileController>().damage = damagePlayer;
                        Destroy(mage1, 0.5f);
                    }
                }
                else if (state.ToString() == "skill2")
                {
                    AttackNone2Phia(3.5f, 1, damagePlayer);
                }
                else if (state.ToString() == "skill1")
                {
                    SkillNone(5f, 1, damagePlayer / 2);
                }
                else if (state.ToString() == "attack3")
                {
                    AudioController.Instance.SoundPlayerMage();
                    AttackNone2Phia(3.5f, 3, damagePlayer * 3 / 2);
                }
                else
                {
                    AudioController.Instance.SoundPlayerMage();
                    AttackNone(1, damagePlayer);
                }

            }
            else if (typeOfWeapon == 5)
            {
                if (state.ToString() == "attack4")
                {
                    // The bow's fourth attack fires an arrow and pushes the body 200 backwards,
                    // against the facing direction.
                    AttackBowNone();
                    if (isright == false)
                    {
                        GetComponent<Rigidbody2D>().AddForce(Vector2.right * 200);
                    }
                    else
                    {
                        GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 200);
                    }
                }
                else if (state.ToString() == "skill3")
                {
                    Skill3Bow();
                }
                else
                {
                    AttackBowNone();
                }
            }
            else if (typeOfWeapon == 6)
            {
                if (state.ToString() == "skill1")
                {
                    AttackNone2Phia(3.5f, 1, damagePlayer/2);
                }
                else if (state.ToString() == "skill2")
                {
                    SkillNone(4.5f, 1, damagePlayer);
                }
                else
                {
                    AudioController.Instance.SoundPlayerKatana();
                    AttackNone(1, damagePlayer);
                }
            }

            else if (typeOfWeapon == 7)
            {
                if (state.ToString() == "attack2")
                {

                    AudioController.Instance.SoundPlayerMace();
                    SkillNone(4, 1, damagePlayer);
                }
                else if (state.ToString() == "skill3")
                {
                    AttackNone2Phia(4.5f, 1, damagePlayer * 3 / 2);
                }
                else
                {
                    AudioController.Instance.SoundPlayerMace();
                    AttackNone(1, damagePlayer);
                }
            }
            else if (typeOfWeapon == 8)
            {
                if (state.ToString() == "attack2")
                {
                    AudioController.Instance.SoundPlayerHammer2();
                    AttackNone(1, damagePlayer);
                }
                else if (state.ToString() == "runAtt")
                {
                    CheckSound(1);
                    CMR.GetComponent<CameraFollow>().ShakeCamera1();
                    current_time = 0;
                    SkillNone(4, 3, damagePlayer * 3);

                }
                else
                {
                    AudioController.Instance.SoundPlayerHammer();
                    AttackNone(1, damagePlayer);
                }
            }

            else if (typeOfWeapon == 9)
            {
                if (state.ToString() == "skill3")
                {
                    AudioController.Instance.SoundSkill2DualSword();
                    AttackNone2Phia(4f, 1, damagePlayer);
                }
                else if (state.ToString() == "skill2")
                {
                    AudioController.Instance.SoundSkill2DualSword();
                    SkillNone(5.5f, 1, damagePlayer);
                }
                else
                {
                    AttackNone(1, damagePlayer);
                }
            }
            else if(typeOfWeapon==10)
            {
                if(state.ToString()=="attack2")
                {
                    MovePlayer(400f);
                    AttackNone(3, damagePlayer);
                }
                else
                {
                    AudioController.Instance.SoundPlayerHammer();
                    AttackNone(1,damagePlayer);
                }
            }
            else if(typeOfWeapon == 11)
            {
                if (state.ToString() == "skill3")
                {
                    AttackNone2Phia(6, 1, damagePlayer);
                }
                else if (state.ToString() == "skill1")
                {
                    SkillNone(6, 1, damagePlayer);
                }
                else
                {
                    AudioController.Instance.SoundSkill2DualSword();
                    AttackNone(1, damagePlayer);
                }

            }
            else if(typeOfWeapon == 12)
            {
                if(state.ToString() == "skill1")
                {
                    SkillNone(6, 1, damagePlayer);
                }
                else if(state.ToString() == "skill2")
                {
                    AttackNone2Phia(4.5f,1,damagePlayer);
                }
                else
                {
                    AttackNone(1, damagePlayer);
                }
            }
        }
        else if (e.ToString() == "move")
        {
            // Lunge event. Weapon 10 also makes its zero-damage way-4 call within 5.5 and lunges
            // harder, at 500 against 400. MovePlayer pushes only once until isMove is cleared.
            if(typeOfWeapon==10)
            {
                Day(5.5f);
                MovePlayer(500f);
            }
            else
            MovePlayer(400f);

        }
    }
    /// <summary>
    /// Applies an enemy hit as currentdamage * rateArmor / NumberDef, truncated and never below 5.
    /// For example, 90 with armor 50 gives 60, or 30 with the shield up. The health bar's clip rect
    /// moves left by damage over the cap, so 100 out of 1000 takes 0.1 off. The blood number shows
    /// for each hit taken while alive, including the killing one.
    /// </summary>
    public void get_HitEnemy(int currentdamage, GameObject obj, bool isBoss)
    {

        int damage = (int)((float)currentdamage * rateArmor/NumberDef);
        if (damage < 5)
        {
            damage = 5;
        }
        HealthMaxPlayer -= damage;
        HealthClipPlayer.ClipRect = new Rect(HealthClipPlayer.ClipRect.x - ((float)damage / currentHealthMaxPlayer), 0f, 1f, 1f);
        if ( isDeath == false)
        {
            GameObject blood = Instantiate(systemBlood, transform.position + new Vector3(0, 1.5f, 0), Quaternion.identity);
            blood.GetComponent<TextmeshBlood>().Blood = -damage;

        }
        // Death happens once: time runs at half speed, physics and the collider turn off, the
        // ragdoll is thrown to a random side, and LoseGame reports the loss.
        if (HealthMaxPlayer <= 0 & isDeath == false)
        {
            AudioController.Instance.SoundPlayerdie();
            HPBAR.SetActive(false);
            isDeath = true;
            Time.timeScale = 0.5f;
            GetComponent<Rigidbody2D>().isKinematic = true;
            GetComponent<Collider2D>().enabled = false;
            int side = UnityEngine.Random.Range(0, 2); if (side == 0)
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
        // While the player is still alive, an enemy of type 20 is passed the damage through its
        // LifeSteal. A return-damage bonus sends that percentage back, so 60 damage with bonus 25
        // returns 60 * 25 / 100 = 15. isBoss chooses BossController over EnemyController.
        if (isDeath == false)
        {
            EnemyController enemy = obj.GetComponent<EnemyController>();
            if (enemy != null && enemy.typeOfEnemy == 20)
            {
                enemy.LifeSteal(damage);
            }
            if (GameManager.BonusReturnDame > 0)
            {

                if (isBoss == true)
                {
                    obj.GetComponent<BossController>().returnDamage(damage * (int)GameManager.BonusReturnDame / 100);
                }
                else
                {
                    obj.GetComponent<EnemyController>().returnDamage(damage * (int)GameManager.BonusReturnDame / 100);
                }
            }


        }
    }
    /// <summary>
    /// Sets Stop at once so Update idles. It then waits 2 seconds of scaled time, which lasts 4
    /// real seconds at timeScale 0.5, restores normal time, and asks InstanceEnemyController to run
    /// the loss.
    /// </summary>
    IEnumerator LoseGame()
    {
        GameManager.Stop = true;
        yield return new WaitForSeconds(2f);
        Time.timeScale = 1;
        Instan.GetComponent<InstanceEnemyController>().Lose();
    }
    /// <summary>
    /// Basic area hit. Damage is rolled once per call between 80% and 100% of the value given,
    /// using Unity's inclusive float range, so 100 becomes 80 to 100 after truncation and every
    /// target in the call takes the same roll. Targets are the live GameManager.AllEnemy entries
    /// within distanceCanAttackAll on the facing side: facing left needs enemy x below the
    /// player's, facing right needs x at or above it.
    /// </summary>
    void AttackNone(int wayattack, int damage)
    {
        float currentdamage = damage;
        float randomValue = UnityEngine.Random.Range(0.8f * currentdamage, currentdamage);
        damage = (int)randomValue;
        for (int i = 0; i < GameManager.AllEnemy.Count; i++)
        {
            // Destroyed entries test false through Unity's object bool conversion and are skipped.
            if (GameManager.AllEnemy[i])
            {
                distance = Vector3.Distance(transform.position, GameManager.AllEnemy[i].transform.position);
                if (distance < distanceCanAttackAll)
                {

                    if (GameManager.AllEnemy[i].transform.position.x < transform.position.x && isright == false)
                    {
                        // Objects not tagged Enemy are treated as bosses and always receive way 1
                        // here.
                        if (GameManager.AllEnemy[i].gameObject.tag == "Enemy")
                        {
                            GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(damage, wayattack);
                        }
                        else
                        {

                            GameManager.AllEnemy[i].gameObject.GetComponent<BossController>().Hit_Player(damage, 1);
                        }

                    }
                }
                if (distance < distanceCanAttackAll)
                {
                    if (GameManager.AllEnemy[i].transform.position.x >= transform.position.x && isright == true)
                    {
                        if (GameManager.AllEnemy[i].gameObject.tag == "Enemy")
                        {
                            GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(damage, wayattack);
                        }
                        else
                        {

                            GameManager.AllEnemy[i].gameObject.GetComponent<BossController>().Hit_Player(damage, 1);
                        }


                    }
                }
            }
        }
    }
    /// <summary>
    /// Same roll as AttackNone, but it hits in both directions within the radius given. Bosses
    /// always receive way 2.
    /// </summary>
    void AttackNone2Phia(float distanceCanAttack, int way, int damage)
    {
        float currentdamage = damage;
        float randomValue = UnityEngine.Random.Range(0.8f * currentdamage, currentdamage);
        damage = (int)randomValue;
        for (int i = 0; i < GameManager.AllEnemy.Count; i++)
        {
            if (GameManager.AllEnemy[i])
            {
                distance = Vector3.Distance(transform.position, GameManager.AllEnemy[i].transform.position);
                if (distance < distanceCanAttack)
                {
                    if (GameManager.AllEnemy[i].gameObject.tag == "Enemy")
                    {
                        GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(damage, way);
                    }
                    else
                    {

                        GameManager.AllEnemy[i].gameObject.GetComponent<BossController>().Hit_Player(damage, 2);
                    }

                }
            }
        }
    }
    /// <summary>
    /// Makes a zero-damage way-4 call to everything on the facing side within the radius. Only
    /// weapon 10's events call it.
    /// </summary>
    void Day(float distanceCanAttack)
    {

        for (int i = 0; i < GameManager.AllEnemy.Count; i++)
        {
            if (GameManager.AllEnemy[i])
            {
                distance = Vector3.Distance(transform.position, GameManager.AllEnemy[i].transform.position);
                if (distance < distanceCanAttack)
                {

                    if (GameManager.AllEnemy[i].transform.position.x < transform.position.x && isright == false)
                    {
                        if (GameManager.AllEnemy[i].gameObject.tag == "Enemy")
                        {
                            GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(0, 4);
                        }
                        else
                        {

                            GameManager.AllEnemy[i].gameObject.GetComponent<BossController>().Hit_Player(0, 4);
                        }

                    }
                }
                if (distance < distanceCanAttack)
                {
                    if (GameManager.AllEnemy[i].transform.position.x >= transform.position.x && isright == true)
                    {
                        if (GameManager.AllEnemy[i].gameObject.tag == "Enemy")
                        {
                            GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(0, 4);
                        }
                        else
                        {

                            GameManager.AllEnemy[i].gameObject.GetComponent<BossController>().Hit_Player(0, 4);
                        }


                    }
                }
            }
        }
    }
    /// <summary>
    /// Facing-side area hit with a radius and way given by the caller. It uses the same roll and
    /// side rule as AttackNone, but bosses always receive way 2.
    /// </summary>
    void SkillNone(float distanceCanAttack, int way, int damage)
    {
        float currentdamage = damage;
        float randomValue = UnityEngine.Random.Range(0.8f * currentdamage, currentdamage);
        damage = (int)randomValue;
        for (int i = 0; i < GameManager.AllEnemy.Count; i++)
        {
            if (GameManager.AllEnemy[i])
            {

                distance = Vector3.Distance(transform.position, GameManager.AllEnemy[i].transform.position);
                if (distance < distanceCanAttack)
                {

                    if (GameManager.AllEnemy[i].transform.position.x < transform.position.x && isright == false)
                    {
                        if (GameManager.AllEnemy[i].gameObject.tag == "Enemy")
                        {
                            GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(damage, way);
                        }
                        else
                        {

                            GameManager.AllEnemy[i].gameObject.GetComponent<BossController>().Hit_Player(damage, 2);
                        }

                    }
                }
                if (distance < distanceCanAttack)
                {
                    if (GameManager.AllEnemy[i].transform.position.x >= transform.position.x && isright == true)
                    {
                        if (GameManager.AllEnemy[i].gameObject.tag == "Enemy")
                        {
                            GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(damage, way);
                        }
                        else
                        {

                            GameManager.AllEnemy[i].gameObject.GetComponent<BossController>().Hit_Player(damage, 2);
                        }

                    }

                }

            }
        }
    }
    /// <summary>
    /// Spawns the sword wave 1.5 units ahead, flipped to the facing side and pushed with 400, with
    /// three times a rolled base damage.
    /// </summary>
    void Skill2Sword()
    {
        if (isright == false)
        {
            GameObject swordSkill = Instantiate(skillSword, transform.position - new Vector3(1.5f, 0, 0), Quaternion.identity);
            swordSkill.GetComponent<SkeletonAnimation>().skeleton.flipX = true;
            // changeDamage gives a fresh roll for the projectile and leaves damagePlayer at the base,
            // so the next hit rolls again from the base and does not compound.
            swordSkill.GetComponent<ProjectileController>().damage = changeDamage() * 3;
            swordSkill.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 400f);
        }
        else
        {
            GameObject swordSkill = Instantiate(skillSword, transform.position + new Vector3(1.5f, 0, 0), Quaternion.identity);
            swordSkill.GetComponent<SkeletonAnimation>().skeleton.flipX = false;
            swordSkill.GetComponent<ProjectileController>().damage = changeDamage() * 3;
            swordSkill.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 400f);
        }

    }
    /// <summary>
    /// Fires skill 1's shot from the bow point with a force of 600 and twice a rolled damage.
    /// </summary>
    void Skill1Bow()
    {
        if (isright == false)
        {
            GameObject nam = Instantiate(S1Bow, attackBow.position, Quaternion.identity);
            nam.GetComponent<SkeletonAnimation>().skeleton.flipX = false;
            nam.GetComponent<ProjectileController>().damage = changeDamage() * 2;
            nam.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 600f);
        }
        else
        {
            GameObject nam = Instantiate(S1Bow, attackBow.position, Quaternion.identity);
            nam.GetComponent<SkeletonAnimation>().skeleton.flipX = true;
            nam.GetComponent<ProjectileController>().damage = changeDamage() * 2;
            nam.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 600f);
        }
    }
    /// <summary>
    /// Places the skill-2 object 4.5 units ahead without any force; its damage is a rolled base
    /// times 5 / 2.
    /// </summary>
    void Skill2Bow()
    {
        if (isright == false)
        {
            GameObject mua = Instantiate(S2Bow, transform.position - new Vector3(4.5f, 0, 0), Quaternion.identity);
            mua.GetComponent<ProjectileController>().damage = changeDamage() * 5 / 2;
        }
        else
        {
            GameObject mua = Instantiate(S2Bow, transform.position + new Vector3(4.5f, 0, 0), Quaternion.identity);
            mua.GetComponent<ProjectileController>().damage = changeDamage() * 5 / 2;
        }
    }
    /// <summary>
    /// Skill 3's projectile starts at skillBow, is pushed with 1000 and carries half a rolled
    /// damage; an x scale of -1 mirrors it for the right side.
    /// </summary>
    void Skill3Bow()
    {
        if (isright == false)
        {
            GameObject phong = Instantiate(S3Bow, skillBow.position, Quaternion.identity);
            phong.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 1000f);
            phong.GetComponent<ProjectileController>().damage = changeDamage() / 2;
            phong.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            GameObject phong = Instantiate(S3Bow, skillBow.position, Quaternion.identity);
            phong.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 1000f);
            phong.GetComponent<ProjectileController>().damage = changeDamage() / 2;
            phong.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
    }
    /// <summary>
    /// Basic arrow with a force of 850 and one rolled damage. It is removed after 0.45 seconds,
    /// which caps its range, and it is mirrored on x when facing left.
    /// </summary>
    void AttackBowNone()
    {
        AudioController.Instance.SoundPlayerBow();
        if (isright == false)
        {
            GameObject luoi = Instantiate(Bow, attackBow.position, Quaternion.identity);
            luoi.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 850);
            luoi.GetComponent<ProjectileController>().damage = changeDamage();
            luoi.transform.localScale = new Vector3(-1f, 1f, 1f);
            Destroy(luoi, 0.45f);

        }
        else
        {
            GameObject luoi = Instantiate(Bow, attackBow.position, Quaternion.identity);

            luoi.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 850f);
            luoi.GetComponent<ProjectileController>().damage = changeDamage();
            Destroy(luoi, 0.45f);

        }

    }
    /// <summary>
    /// Arrow for the bow's third attack, with 1.5 times a rolled damage. It lives 0.45 seconds
    /// facing left and 0.35 seconds facing right.
    /// </summary>
    void AttackBowSpecial()
    {
        AudioController.Instance.SoundPlayerBow();
        if (isright == false)
        {
            GameObject luoi = Instantiate(BowSpecial, attackBow.position, Quaternion.identity);
            luoi.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 850);
            luoi.GetComponent<ProjectileController>().damage = changeDamage() * 3 / 2;
            Destroy(luoi, 0.45f);
        }
        else
        {
            GameObject luoi = Instantiate(BowSpecial, attackBow.position, Quaternion.identity);
            luoi.transform.localScale = new Vector3(-1f, 1f, 1f);
            luoi.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 850);
            luoi.GetComponent<ProjectileController>().damage = changeDamage() * 3 / 2;
            Destroy(luoi, 0.35f);
        }
    }
    /// <summary>
    /// Air shot, spawned rotated 330 degrees around z (-330 facing left) and pushed along (±1.7,
    /// -1) * 350, so it angles down toward the ground ahead.
    /// </summary>
    void AttackBowJump()
    {
        AudioController.Instance.SoundPlayerBow();
        if (isright == false)
        {
            GameObject luoi = Instantiate(S1Bow, attackBow.position, Quaternion.Euler(new Vector3(0, 0, -330)));
            luoi.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1.7f, -1f) * 350);
            luoi.GetComponent<ProjectileController>().damage = changeDamage() * 3 / 2;
            Destroy(luoi, 0.5f);
        }
        else
        {
            GameObject luoi = Instantiate(S1Bow, attackBow.position, Quaternion.Euler(new Vector3(0, 0, 330)));
            luoi.transform.localScale = new Vector3(-1f, 1f, 1f);
            luoi.GetComponent<Rigidbody2D>().AddForce(new Vector2(1.7f, -1f) * 350f);
            luoi.GetComponent<ProjectileController>().damage = changeDamage() * 3 / 2;
            Destroy(luoi, 0.5f);
        }
    }
    /// <summary>
    /// Cooldown for button slot count, where 0 is jump and 1 to 3 are skills. It darkens the slot,
    /// starts the matching Invoke counter, shows it and disables the collider, then hides the
    /// number after timeCountDown seconds. The slot reopens only when chaos mode is off; otherwise
    /// it stays closed, and StartChaos reopens slots 0 to 2 when chaos ends.
    /// </summary>
    IEnumerator countDownSkill(int count, float timeCountDown)
    {
        layerMaskBlack[count].SetActive(true);
        switch (count)
        {
            case (0):
                countdown();
                break;
            case (1):
                countdown1();
                break;
            case (2):
                countdown2();
                break;
            case (3):
                countdown3();
                break;
        }
        NumberCD[count].SetActive(true);
        Boxskill[count].GetComponent<Collider>().enabled = false;

        yield return new WaitForSeconds(timeCountDown);
        NumberCD[count].SetActive(false);
        if (isChaos == false)
        {
            layerMaskBlack[count].SetActive(false);
            Boxskill[count].GetComponent<Collider>().enabled = true;
        }
    }
    /// <summary>
    /// The jump countdown runs from 4 down to 1 through Invoke, then resets to 5 for the next jump.
    /// </summary>
    void countdown()
    {
        countdownJump--;
        if (countdownJump >= 1)
        {
            Invoke("countdown", 1f);
            texhMeshNumberCountdown[0].text = countdownJump.ToString();
            texhMeshNumberCountdown[0].Commit();
        }
        else
        {
            countdownJump = 5;
            CancelInvoke("countdown");
        }
    }
    /// <summary>
    /// Each call lowers the counter, shows it and calls itself again after 1 second while it is 1
    /// or more. With an 8-second cooldown the counter starts at 9 and shows 8 down to 1, and the
    /// next call reaches 0 and resets it to 9 for the next use.
    /// </summary>
    void countdown1()
    {
        countdownSkill1--;
        if (countdownSkill1 >= 1)
        {
            Invoke("countdown1", 1f);
            texhMeshNumberCountdown[1].text = countdownSkill1.ToString();
            texhMeshNumberCountdown[1].Commit();
        }
        else
        {
            countdownSkill1 = (int)timeCDskill1[typeOfWeapon] + 1;
            CancelInvoke("countdown1");
        }
    }
    void countdown2()
    {
        countdownSkill2--;
        if (countdownSkill2 >= 1)
        {
            Invoke("countdown2", 1f);
            texhMeshNumberCountdown[2].text = countdownSkill2.ToString() + "";
            texhMeshNumberCountdown[2].Commit();
        }
        else
        {
            countdownSkill2 = (int)timeCDskill2[typeOfWeapon] + 1;
            CancelInvoke("countdown2");
        }
    }
    /// <summary>
    /// A zero cooldown starts this counter at 1, so the first call drops it to 0 and resets it
    /// without writing any text.
    /// </summary>
    void countdown3()
    {
        countdownSkill3--;
        if (countdownSkill3 >= 1)
        {
            Invoke("countdown3", 1f);
            texhMeshNumberCountdown[3].text = countdownSkill3.ToString() + "";
            texhMeshNumberCountdown[3].Commit();
        }
        else
        {
            countdownSkill3 = (int)timeCDskill3[typeOfWeapon] + 1;
            CancelInvoke("countdown3");
        }
    }
    /// <summary>
    /// Weapon 3's skill 1: after a camera shake, five blades appear 1.5, 2.5, 3.5, 4.5 and 5.5
    /// units to the left, one every 0.1 seconds, each with two-thirds of a fresh rolled damage.
    /// </summary>
    IEnumerator InstanceEffBladeLeft()
    {
        CMR.GetComponent<CameraFollow>().ShakeCamera();
        for (var i = 0; i < 5; i++)
        {
            AudioController.Instance.SoundSkill2Hammer();
            GameObject bl = Instantiate(EffBlade, transform.position - new Vector3((1.5f + i), 0, 0), Quaternion.identity);
            bl.GetComponent<ProjectileController>().damage = changeDamage() * 2 / 3;
            yield return new WaitForSeconds(0.1f);
        }

    }
    IEnumerator InstanceEffBladeRight()
    {
        CMR.GetComponent<CameraFollow>().ShakeCamera();
        for (var i = 0; i < 5; i++)
        {
            AudioController.Instance.SoundSkill2Hammer();
            GameObject bl = Instantiate(EffBlade, transform.position + new Vector3((1.5f + i), 0, 0), Quaternion.identity);
            bl.GetComponent<ProjectileController>().damage = changeDamage() * 2 / 3;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Air-attack window: isJumping is true from 0.2 to 0.5 seconds after the jump, and Update
    /// plays jumpAtt only inside it.
    /// </summary>
    IEnumerator CanAttackJump()
    {
        yield return new WaitForSeconds(0.2f);
        isJumping = true;
        yield return new WaitForSeconds(0.3f);
        isJumping = false;

    }
    /// <summary>
    /// Weapon 8's skill 2: three hammer strikes land 2, 4.5 and 7 units to the left, 0.15 seconds
    /// apart, each with five times a rolled damage and a small camera shake.
    /// </summary>
    IEnumerator InstanceEffHammerLeft()
    {
        CMR.GetComponent<CameraFollow>().ShakeCamera();
        for (var i = 0; i < 3; i++)
        {
            AudioController.Instance.SoundSkill2Hammer();
            GameObject ham = Instantiate(skillHammer, transform.position - new Vector3((2f + 2.5f * i), 0, 0), Quaternion.identity);
            ham.GetComponent<ProjectileController>().damage = changeDamage() * 5;
            CMR.GetComponent<CameraFollow>().ShakeCamera1();
            yield return new WaitForSeconds(0.15f);
        }
    }
    /// <summary>
    /// Right-side version, with the same offsets and timing but without the opening camera shake.
    /// </summary>
    IEnumerator InstanceEffHammerRight()
    {
        for (var i = 0; i < 3; i++)
        {
            AudioController.Instance.SoundSkill2Hammer();
            GameObject ham = Instantiate(skillHammer, transform.position + new Vector3((2f + 2.5f * i), 0, 0), Quaternion.identity);
            ham.GetComponent<ProjectileController>().damage = changeDamage() * 5;
            CMR.GetComponent<CameraFollow>().ShakeCamera1();
            yield return new WaitForSeconds(0.15f);
        }
    }
    IEnumerator EndEffDual()
    {
        yield return new WaitForSeconds(15f);
        EffDualBlade.SetActive(false);
        GameManager.isCrit = false;
    }
    /// <summary>
    /// Ends whatever action was running by clearing every action flag and the combo count, so input
    /// is accepted again. It also shows weapon 2's Special, which its skill 2 hid, and sets
    /// timeScale back to 1.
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
        Time.timeScale = 1;
    }
    /// <summary>
    /// On level-up, the previous level's entry in arraydamagePlayer is swapped for the new level's,
    /// so lvPlayer must be at least 2 for the index. For example, entries 10 and 14 turn damage 50
    /// into 54. The cap rises by 542, health refills to it, and the roll base follows the new
    /// damage.
    /// </summary>
    public void UpLevel()
    {
        GameObject efLevel = Instantiate(EffOfLevelUp, transform.position + new Vector3(0, 0.3f, 0), EffOfLevelUp.transform.rotation);
        efLevel.transform.parent = transform;
        damagePlayer = damagePlayer - (int)GameManager.arraydamagePlayer[(int)GameManager.lvPlayer - 2];
        damagePlayer = damagePlayer + (int)GameManager.arraydamagePlayer[(int)GameManager.lvPlayer - 1];
        HealthMaxPlayer = currentHealthMaxPlayer + 542f;
        currentHealthMaxPlayer = HealthMaxPlayer;
        randomDamage = damagePlayer;
        HealthClipPlayer.ClipRect = new Rect(0f, 0f, 1f, 1f);
    }

    /// <summary>
    /// Heals by damagePlayer * BonusLifesteal / 300 outside skills and by / 1200 during one, so
    /// damage 120 with bonus 10 heals 4, or 1 during a skill. Nothing happens at full health. Any
    /// overshoot is cut to the cap and the bar refilled; otherwise the bar moves right by heal over
    /// cap.
    /// </summary>
    public void LifeSteal()
    {

        int lifeSteal;
        if (isSkill1 == false && isSkill2 == false && isSkill3 == false)
        {
            lifeSteal = (damagePlayer * (int)GameManager.BonusLifesteal) / 300;
        }
        else
        {
            lifeSteal = (damagePlayer * (int)GameManager.BonusLifesteal) / 1200;
        }

        if (HealthMaxPlayer < currentHealthMaxPlayer)
        {
            HealthMaxPlayer = HealthMaxPlayer + lifeSteal;
            if (HealthMaxPlayer > currentHealthMaxPlayer)
            {
                HealthMaxPlayer = currentHealthMaxPlayer;
                HealthClipPlayer.ClipRect = new Rect(0f, 0f, 1f, 1f);
            }
            else
            {
                HealthClipPlayer.ClipRect = new Rect(HealthClipPlayer.ClipRect.x + ((float)lifeSteal / currentHealthMaxPlayer), 0f, 1f, 1f);
            }
        }

    }
    /// <summary>
    /// Runs when the tutorial pointer reaches the skill 1 button; IncreaseTuto1 below does the same
    /// when it reaches the jump button.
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
    /// Keeps one combo counter on screen: the old one is destroyed, GameManager.numberCombo rises,
    /// and a 2-second timer restarts. If no new call comes within that time, DestroyCombo removes
    /// the counter and sets the count back to 0.
    /// </summary>
    public void InstanceCombo()
    {

        if (cb != null)
        {
            Destroy(cb);
        }
        GameManager.numberCombo++;
        cb = Instantiate(_prefabcombo, pointIntanceCombo.position, Quaternion.identity);
        cb.transform.parent = pointIntanceCombo;
        CancelInvoke("DestroyCombo");
        Invoke("DestroyCombo", 2f);
    }
    void DestroyCombo()
    {
        Destroy(cb);
        GameManager.numberCombo = 0;
        CancelInvoke("DestroyCombo");
    }
    /// <summary>
    /// Returns a fresh roll from 80% to 100% of randomDamage, truncated, so a base of 100 gives 80
    /// to 100.
    /// </summary>
    int changeDamage()
    {
        return (int)UnityEngine.Random.Range(0.8f * randomDamage, randomDamage);
    }
    /// <summary>
    /// Shows the shield for weapon 10's skill 2 and sets NumberDef back to 1 after 15 seconds.
    /// </summary>
    IEnumerator IncreaseDefense()
    {
        Shield.SetActive(true);
        yield return new WaitForSeconds(15);
        Shield.SetActive(false);
        NumberDef = 1;
    }

}

/*
 * Runs one computer-controlled opponent in an offline PVP match: it builds a weapon-specific body,
 * walks to the player, alternates basic combos with randomly chosen skills, takes damage and dies.
 * SetPlayerEnemy must run before SetDataPlayerEnemyPVP, because the weapon index it reads picks
 * the attack reach. Update chooses which animation to play from a set of flags. Spine callbacks
 * then drive everything else: timed events in ActiveSkill apply hits, projectiles and knockback,
 * and AnimationComplete clears the flags and counts actions toward the next skill. Incoming hits
 * pass through Hit_Player, which shares the armor, defense and crit state with the health bar,
 * lifesteal and death sequence.
 */
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;
using Event = Spine.Event;

/// <summary>
/// All combat stats are read from static GameManager fields when the object starts. The player
/// reference, prefabs and UI objects are expected to be assigned on the component before Start
/// runs.
/// </summary>
public class EnemyPVP : MonoBehaviour
{
    /// <summary>
    /// Update sets this to the horizontal gap only, but the attack helpers overwrite it with the
    /// full Vector3 distance, so its meaning depends on the last method that wrote it.
    /// </summary>
    private float distance;
    public float speed;
    /// <summary>
    /// Reach that lets Update start an attack; this is the weapon's indexDistance entry plus 0.2,
    /// or 5.5 while chaos mode is active.
    /// </summary>
    private float distanceAttack;
    /// <summary>
    /// Reach beyond which pending attack and skill flags are cleared; it is always assigned
    /// together with distanceAttack, so the two hold the same value.
    /// </summary>
    private float distanceAttackNone;
    /// <summary>
    /// Despite the name, this is the current health: Hit_Player subtracts from it and LifeSteal
    /// adds to it, capped at currentHealthMax.
    /// </summary>
    public float HealthMaxPlayerEnemy;
    private float currentHealthMax;
    /// <summary>
    /// Base damage that changeDamage rerolls from; damagePlayerEnemy itself is overwritten by each
    /// reroll, so this field keeps the unrolled value.
    /// </summary>
    private float randomDamage;
    /// <summary>
    /// Set while the enemy is in reach and committed to a basic attack; it blocks walking and keeps
    /// the skill branches in Update from running.
    /// </summary>
    private bool isattack;
    private bool isdeath;
    private bool isSkill1;
    private bool isSkill2;
    private bool isSkill3;
    /// <summary>
    /// True while an attack or skill animation has been requested; AnimationComplete resets it to
    /// false.
    /// </summary>
    private bool isAttacking;
    private bool isMove;
    /// <summary>
    /// Set by the "chuyen" animation event together with countAttack, and lets Update move the
    /// combo on to attack2, attack3 or attack4.
    /// </summary>
    private bool chuyen;
    /// <summary>
    /// Facing direction (true means the player is to the right). Every one-sided hit check and
    /// every projectile direction reads it, so it must be refreshed by FlipPlayerEnemy before an
    /// attack fires.
    /// </summary>
    private bool isright;
    private bool isComplete = true;
    SkeletonAnimation skeletonAnimationHead;
    /// <summary>
    /// Seconds since the last non-idle, non-run animation finished; attacks and skills wait until
    /// it passes 0.5.
    /// </summary>
    private float currentTime;
    /// <summary>
    /// Divisor on incoming damage: weapon 10's skill2 sets it to 2 for 15 seconds, which halves
    /// every hit in Hit_Player.
    /// </summary>
    private int NumberDef = 1;
    /// <summary>
    /// Base reach for each weapon index 0 to 12, read as indexDistance[typeOfWeapon]; for example
    /// weapon 5 gives 5.2, which becomes 5.4 after the +0.2 added in setup.
    /// </summary>
    private float[] indexDistance = { 2f, 2.4f,2.2f,2.8f,2.8f,5.2f,3f,2.4f,3f,3.6f,3f,5f,3.5f};
    /// <summary>
    /// Its ClipRect.x is shifted by damage and healing as a fraction of currentHealthMax, so 0 is a
    /// full bar.
    /// </summary>
    public tk2dClippedSprite clipHealthBar;
    SkeletonDataAsset SDA;
    public GameObject player, blood, systemBlood, barHealth;
    public GameObject S1Bow;
    public GameObject S2Bow;
    public GameObject S3Bow;
    public GameObject BowSpecial;
    public GameObject Tornado;
    public GameObject skillSword;
    public GameObject Bow;
    public GameObject EffBlade;
    public GameObject skill1Mage;
    public GameObject skill2Mage;
    public GameObject skillHammer;
    public GameObject EffDualBlade;
    public GameObject Shield;
    /// <summary>
    /// Taken from the weapon prefab only for weapons 2 and 12; StartChaos hides and re-shows it.
    /// </summary>
    GameObject Special;
    public GameObject _effectSet;
    public GameObject _UIPVP;
    /// <summary>
    /// Spawn point for weapon 4's basic projectile; it is only assigned when typeOfWeapon is 4.
    /// </summary>
    Transform attack;
    /// <summary>
    /// Bow spawn points, assigned only when typeOfWeapon is 5.
    /// </summary>
    Transform attackBow, skillBow;
    public int damagePlayerEnemy;
    private int armor;
    private int BonusReturnDame;
    private int percent;
    /// <summary>
    /// Holds the last roll of Random.Range(0, 10) made in RandomSKill.
    /// </summary>
    private int randomSkillandAttack;
    /// <summary>
    /// Index of the current combo step; 0 means the first attack. The "chuyen" event raises it and
    /// AnimationComplete sets it back to 0.
    /// </summary>
    private int countAttack;
    /// <summary>
    /// increaseCrit adds 40 points to the crit chance while GameManager.isCrit is set; currentDmg
    /// is the final damage of the last hit taken.
    /// </summary>
    private int rdCrit, currentDmg, increaseCrit;
    private int typeOfWeapon;
    /// <summary>
    /// Damage multiplier from armor, 100 / (100 + armor); it is computed once in
    /// SetDataPlayerEnemyPVP.
    /// </summary>
    private float rateArmor;
    private bool isChaos;
    /// <summary>
    /// Counts finished actions; on the third one RandomSKill picks a skill and the count restarts.
    /// </summary>
    private int randomSKill;
    private bool isCritttt;
    /// <summary>
    /// Copies this match's enemy stats from GameManager and derives reach, base damage and the
    /// armor factor. typeOfWeapon must already be set by SetPlayerEnemy, or the reach lookup uses
    /// index 0.
    /// </summary>
    void SetDataPlayerEnemyPVP()
    {
        damagePlayerEnemy = (int)GameManager.DamagePlayerEnemyPVP;
        armor =(int) GameManager.ArmorPlayerEnemyPVP;
        distanceAttack = indexDistance[typeOfWeapon];
        // The compound assignment raises distanceAttack by 0.2 and gives distanceAttackNone the
        // same raised value.
        distanceAttackNone = distanceAttack += 0.2f;
        HealthMaxPlayerEnemy = GameManager.HpPlayerEnemyPVP;
        NumberDef = 1;
        currentHealthMax = HealthMaxPlayerEnemy;
        randomDamage = damagePlayerEnemy;
        // For example, armor 100 gives 100 / 200 = 0.5, so incoming damage is halved; armor 0
        // gives 1.0.
        rateArmor = 100.0f / (100 + armor);
    }
    /// <summary>
    /// Registers the enemy in GameManager.AllEnemy; changeColor removes it again before the object
    /// is destroyed.
    /// </summary>
    private void Start()
    {
        GameManager.AllEnemy.Add(this.gameObject);
        // The weapon prefab is built first because SetDataPlayerEnemyPVP indexes indexDistance
        // with the typeOfWeapon value that this call reads.
        SetPlayerEnemy();
        SetDataPlayerEnemyPVP();
        // The lookup runs after the weapon prefab has been parented here, so the search also
        // covers that prefab's children.
        skeletonAnimationHead = GetComponentInChildren<SkeletonAnimation>();
        // Both subscriptions are made once here; combat only advances through these callbacks, so
        // without them the flags would never be reset and no hit would ever land.
        skeletonAnimationHead.state.Complete += AnimationComplete;
        skeletonAnimationHead.state.Event += ActiveSkill;
        // Shows or hides the extra effect object according to GameManager.isFull.
        if(GameManager.isFull)
        {
            _effectSet.SetActive(true);
        }
        else
        {
            _effectSet.SetActive(false);
        }
    }
    /// <summary>
    /// Loads the prefab named after the weapon index, parents it at this object's origin with unit
    /// scale, and dresses it. It then keeps the spawn points that the weapon-specific attacks need.
    /// </summary>
    void SetPlayerEnemy()
    {
        typeOfWeapon = GameManager.wearEnemyPVP[0];
        // The resource path is the folder plus the index, for example "PlayerEnemyPVP/5" for
        // weapon 5.
        GameObject gun = (GameObject)Instantiate(Resources.Load("PlayerEnemyPVP/" + typeOfWeapon.ToString()));
        gun.transform.parent = transform;
        gun.transform.localScale = Vector3.one;
        gun.transform.localPosition = Vector3.zero;
        // Weapon 0 skips the EquipmentController call; every weapon still gets its clothes
        // applied.
        if (typeOfWeapon != 0)
        {
            gun.GetComponent<EquipmentController>().ChangWeaponPVPinGamePVP();
        }
        gun.GetComponent<ClothesPVP>().ChangeClothesEnemy();
        // Only weapons 2, 4, 5 and 12 store transforms or objects here; the methods that use
        // attack, attackBow, skillBow or Special are only reached for those weapons.
        if (typeOfWeapon == 5)
        {
            attackBow = gun.GetComponent<BowPlayer>().attackBow;
            skillBow = gun.GetComponent<BowPlayer>().skillBow;
        }
        else if (typeOfWeapon == 4)
        {
            attack = gun.GetComponent<BowPlayer>().attack;
        }
        else if (typeOfWeapon == 2)
        {
            Special = gun.GetComponent<BowPlayer>().Special;
        }
        else if (typeOfWeapon == 12)
        {
            Special = gun.GetComponent<BowPlayer>().Special;
        }
    }
    /// <summary>
    /// Each frame the enemy either walks toward the player, waits, or requests the next attack or
    /// skill animation. Chaos mode uses a separate, simpler loop with its own animations. While
    /// GameManager.Stop is set, only the idle loop plays.
    /// </summary>
    void Update()
    {
        // Only the x axis counts here, so a vertical gap never keeps the enemy from reaching
        // attack range.
        distance = Mathf.Abs(transform.position.x - player.transform.position.x);
        // After death, and while play is not stopped, nothing below runs and the enemy keeps its
        // last animation.
        if (!isdeath && GameManager.Stop==false)
        {
            // currentTime only grows while the enemy is alive and play is running, so the 0.5
            // second wait pauses with the game.
            currentTime += Time.deltaTime;
            if (!isChaos)
            {
                // The enemy walks only when no attack, combo or skill is pending, so walking never
                // cuts into an attack animation.
                if (!isattack && isComplete && !isAttacking && !isSkill1 && !isSkill2 && !isSkill3)
                {
                    if (transform.position.x < player.transform.position.x)
                    {
                        this.transform.Translate(Vector2.right * speed * Time.deltaTime);
                        skeletonAnimationHead.skeleton.flipX = false;
                        isright = true;
                        SetAnim("run", true);
                    }
                    else
                    {
                        this.transform.Translate(-Vector2.right * speed * Time.deltaTime);
                        skeletonAnimationHead.skeleton.flipX = true;
                        isright = false;
                        SetAnim("run", true);
                    }
                }

                // This branch is checked after the movement step in the same frame, so on the
                // frame the enemy enters reach it has already taken one more step.
                if (distance < distanceAttack && player != null && isComplete)
                {
                    // With no skill queued, a basic attack runs; setting isattack stops walking
                    // from the next frame on.
                    if (isSkill1 == false && isSkill2 == false && isSkill3 == false)
                    {
                        isattack = true;
                        FlipPlayerEnemy();
                        // Right after an action finishes, AnimationComplete sets currentTime to 0,
                        // so the enemy stands idle for about half a second before the next swing.
                        if (currentTime > 0.5f)
                        {
                            isAttacking = true;
                            // The combo moves on within one swing: "attack" starts, the "chuyen"
                            // event sets countAttack to 1 and chuyen to true, and on the next
                            // frame SetAnim replaces it with attack2, then attack3 and attack4 in
                            // the same way.
                            if (countAttack == 0 && chuyen == false)
                            {
                                SetAnim("attack", false);

                            }
                            else if (countAttack == 1 && chuyen == true)
                            {
                                SetAnim("attack2", false);
                            }
                            else if (countAttack == 2 && chuyen == true)
                            {
                                SetAnim("attack3", false);
                            }
                            else if (countAttack == 3 && chuyen == true)
                            {
                                SetAnim("attack4", false);
                            }
                        }
                        else if (currentTime < 0.5f)
                        {
                            // This is the pause between actions while the player stays in reach.
                            SetAnim("idle", true);
                        }
                    }
                    else if (isSkill1 && !isSkill2 && !isSkill3 && !isattack)
                    {
                        // A queued skill waits for the same half-second gap; because isattack is
                        // false after each completion, it takes the place of the next basic
                        // attack.
                        if (currentTime > 0.5f)
                        {
                            isAttacking = true;
                            FlipPlayerEnemy();
                            SetAnim("skill1", false);
                        }
                    }
                    else if (isSkill2 && !isSkill1 && !isSkill3 && !isattack)
                    {
                        if (currentTime > 0.5f)
                        {

                            isAttacking = true;
                            FlipPlayerEnemy();
                            SetAnim("skill2", false);
                        }
                    }
                    else if (isSkill3 && !isSkill2 && !isSkill1 && !isattack)
                    {
                        if (currentTime > 0.5f)
                        {
                            isAttacking = true;
                            FlipPlayerEnemy();
                            SetAnim("skill3", false);
                        }
                    }
                }

                // If the player moves out of reach, every pending basic attack and queued skill is
                // dropped, so a skill picked by RandomSKill is lost unless it fires while the
                // player is close.
                if (distance > distanceAttackNone && player != null)
                {
                    isattack = false;
                    isSkill1 = false;
                    isSkill2 = false;
                    isSkill3 = false;
                }
            }
            //duoi boss
            else
            {
                // Chaos mode ignores the skill and combo flags and only alternates between
                // Chaos_run and Chaos_attack1 at the widened 5.5 reach.
                if (!isattack)
                {
                    if (transform.position.x < player.transform.position.x)
                    {
                        skeletonAnimationHead.skeleton.flipX = false;
                        this.transform.Translate(Vector2.right * speed * Time.deltaTime);
                        SetAnim("Chaos_run", true);
                    }
                    else
                    {
                        skeletonAnimationHead.skeleton.flipX = true;
                        this.transform.Translate(-Vector2.right * speed * Time.deltaTime);
                        SetAnim("Chaos_run", true);
                    }
                }

                // SetAnim skips a name that is already playing, so calling this every frame while
                // in reach does not restart Chaos_attack1.
                if (distance < distanceAttack && player != null && isComplete)
                {
                    isattack = true;
                    FlipPlayerEnemy();
                    SetAnim("Chaos_attack1", false);
                }

                if (distance > distanceAttackNone && player != null)
                {
                    isattack = false;
                }
            }
        }
        else if(GameManager.Stop)
        {
            // While the match is stopped, including after this enemy's own death has set
            // GameManager.Stop, the idle loop plays unless the enemy is dead.
            SetAnim("idle", true);
        }
    }
    /// <summary>
    /// Update calls this every frame, so skipping the call when the name is already current keeps a
    /// looping run or idle animation from restarting at frame 0.
    /// </summary>
    void SetAnim(string nameAnim, bool loop)
    {
        if (skeletonAnimationHead.AnimationName != nameAnim)
        {
            skeletonAnimationHead.state.SetAnimation(0, nameAnim, loop);
        }
    }
    /// <summary>
    /// Called by Spine when an animation loop ends. The state's string form is compared with the
    /// two looping names; for any other animation the enemy returns to a neutral state, ready to
    /// walk or attack again.
    /// </summary>
    void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        // Looping idle and run animations also raise Complete on each cycle, and without this
        // check they would reset the attack state and advance the skill counter.
        if (state.ToString() != "idle" && state.ToString() != "run")
        {
            // Resetting currentTime here starts the half-second pause that Update waits out before
            // the next action.
            currentTime = 0;
            isAttacking = false;
            isattack = false;
            isComplete = true;
            isSkill1 = false;
            isSkill2 = false;
            isSkill3 = false;
            countAttack = 0;
            chuyen = false;
            isMove = false;
            if (!isChaos)
            {
                // The skill flags are cleared above before RandomSKill may set one of them, so the
                // newly chosen skill survives this reset. The counter reaches 3 on every third
                // finished action, so a skill comes at most once every three actions, and never in
                // chaos mode.
                randomSKill++;
                if (randomSKill > 2)
                {
                    RandomSKill();
                    randomSKill = 0;
                }
            }
            // Velocity is zeroed so a dash added by MovePlayer ends with the animation; after
            // death the body is kinematic and left alone.
            if (!isdeath)
            {
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }
        }
    }
    /// <summary>
    /// Queues exactly one skill for the next in-range attack turn.
    /// </summary>
    void RandomSKill()
    {
        // Random.Range(0, 10) returns 0 to 9. Values 0 to 3 pick skill2 (4 in 10), 5 and 6 pick
        // skill1 (2 in 10), and 4, 7, 8 and 9 fall to the else and pick skill3 (4 in 10).
        randomSkillandAttack = Random.Range(0, 10);
        if (randomSkillandAttack < 4)
        {
            isSkill2 = true;
        }
        else if (randomSkillandAttack > 4 && randomSkillandAttack < 7)
        {
            isSkill1 = true;
        }
        else
        {
            isSkill3 = true;
        }
    }
    /// <summary>
    /// Weapon 12's skill3 starts this: the enemy switches to chaos attacks with a 5.5 reach for 15
    /// seconds, with a summon effect at the start and at the end.
    /// </summary>
    IEnumerator StartChaos()
    {
        Instantiate(Resources.Load("UI/SummonChaos"),transform.position, Quaternion.identity);
        // Both reaches are set to the same 5.5, so the chaos loop in Update starts and stops
        // attacking at one threshold.
        distanceAttackNone = distanceAttack = 5.5f;
        isChaos = true;
        // Special is assigned only for weapons 2 and 12 in SetPlayerEnemy; this coroutine is only
        // started from the weapon 12 branch, so it is set here.
        Special.SetActive(false);
        // WaitForSeconds runs on scaled game time, so the 15 seconds stretch or shrink with
        // Time.timeScale.
        yield return new WaitForSeconds(15.0f);
        Instantiate(Resources.Load("UI/SummonChaos"), transform.position, Quaternion.identity);
        // On exit both reaches go back to the weapon's, as SetDataPlayerEnemyPVP set them.
        distanceAttackNone = distanceAttack = indexDistance[typeOfWeapon] + 0.2f;
        isChaos = false;
        Special.SetActive(true);

    }

    //kich hoat su kien khi chay animation
    void ActiveSkill(Spine.AnimationState state, int trackIndex, Event e)
    {
        // Spine animation events are dispatched first by event name ("chuyen", "attackM",
        // "attack1", "attack", "move"), then by the name of the running animation and the weapon
        // index, so the same event can mean a different hit for each weapon.
        if (e.ToString() == "chuyen")
        {
            // This marks the point in a combo animation where the next step may begin; it also
            // allows one more MovePlayer dash and stops the current slide.
            countAttack++;
            chuyen = true;
            isMove = false;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
        else if (e.ToString() == "attackM")//day
        {
            // For weapon 10 this event pushes the player back instead of dealing damage; for the
            // others it only acts during attack2.
            if (typeOfWeapon == 10)
            {
                Day(5.0f);
            }
            else if (state.ToString() == "attack2")
            {
                CheckSound(0);
                AttackNone(3, damagePlayerEnemy);
                MovePlayer(200);
            }

        }
        else if (e.ToString() == "attack1")
        {

            // "attack1" events in skill animations carry most skill effects. The damage passed is
            // a multiple of the base damage, for example (90 * 5) / 2 = 225 for weapon 1's skill1
            // when damagePlayerEnemy is 90.
            if (state.ToString() == "skill1")
            {
                if (typeOfWeapon == 0)
                {
                    CheckSound(0);
                    SkillNone(6.0f, 2, damagePlayerEnemy*2);

                }
                else if (typeOfWeapon == 1)
                {
                    MovePlayer(800);
                    SkillNone(6.0f, 3, (damagePlayerEnemy * 5)/2);

                }
                else if (typeOfWeapon == 2)
                {
                    SkillNone(4.5f, 2, damagePlayerEnemy);
                }
                else if (typeOfWeapon == 3)
                {
                    // Weapon 3's skill1 spawns a row of blade effects on the side it faces, one
                    // every 0.1 seconds.
                    if(!isright) StartCoroutine(InstanceEffBladeLeft());else StartCoroutine(InstanceEffBladeRight());
                }
                else if (typeOfWeapon == 4)
                {
                    SkillNone(7.0f, 3, damagePlayerEnemy/2);
                }
                else if (typeOfWeapon == 5)
                {
                    Skill1Bow();
                }
                else if (typeOfWeapon == 6)
                {
                    AttackNone2Phia(3.5f, 3, damagePlayerEnemy/2);
                }
                else if (typeOfWeapon == 7)
                {
                    if (!isright)
                    {
                        // The tornado appears 1 unit ahead on the facing side and is pushed with a
                        // force of 500 in that direction, carrying three times the current damage.
                        GameObject ton = Instantiate(Tornado, this.transform.position + new Vector3(-1f, 0, 0),Quaternion.identity);
                        ton.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 500);
                        ton.GetComponent<ProjectileController>().damage = damagePlayerEnemy * 3;
                    }
                    else
                    {
                        GameObject ton = Instantiate(Tornado, this.transform.position + new Vector3(1f, 0, 0),Quaternion.identity);
                        ton.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 500);
                        ton.GetComponent<ProjectileController>().damage = damagePlayerEnemy * 3;
                    }

                }
                else if (typeOfWeapon == 8)
                {
                    AudioController.Instance.SoundPlayerHammer2();
                    SkillNone(5.0f, 3, damagePlayerEnemy * 4);
                }
                else if (typeOfWeapon == 9)
                {
                    SkillNone(8.0f, 3, damagePlayerEnemy*2);
                }
                else if (typeOfWeapon == 10)
                {
                    SkillNone(4.0f, 2, damagePlayerEnemy*2);
                }
                else if (typeOfWeapon == 11)
                {
                    SkillNone(6.0f, 2, damagePlayerEnemy *3/2);
                }
                else if (typeOfWeapon == 12)
                {
                    SkillNone(6.0f, 2, damagePlayerEnemy);
                }
            }
            else if (state.ToString() == "skill2")
            {
                if (typeOfWeapon == 0)
                {
                    CheckSound(0);
                    SkillNone(8.8f, 3, damagePlayerEnemy*3);
                }
                else if (typeOfWeapon == 1)
                {
                    Skill2Sword();
                }
                else if (typeOfWeapon == 2)
                {
                    AttackNone2Phia(3.5f, 3, damagePlayerEnemy);
                }
                else if (typeOfWeapon == 3)
                {
                    SkillNone(6.0f, 2, (damagePlayerEnemy * 7)/3);
                }
                else if (typeOfWeapon == 4)
                {
                    AttackNone2Phia(5.0f, 2, damagePlayerEnemy);
                }
                else if (typeOfWeapon == 5)
                {
                    Skill2Bow();
                }
                else if (typeOfWeapon == 6)
                {
                    SkillNone(4.0f, 2, (damagePlayerEnemy * 5)/2);
                }
                else if (typeOfWeapon == 7)
                {
                    MovePlayer(200);
                    SkillNone(5.5f, 3, damagePlayerEnemy*4);
                }
                else if (typeOfWeapon == 8)
                {
                    AudioController.Instance.SoundPlayerHammer2();
                    if (!isright) StartCoroutine(InstanceEffHammerLeft()); else StartCoroutine(InstanceEffHammerRight());
                }
                else if (typeOfWeapon == 9)
                {
                    SkillNone(5.5f, 3, damagePlayerEnemy);
                }
                else if (typeOfWeapon == 10)
                {
                    // Sets the defense divisor at once; the coroutine clears it back to 1 and
                    // hides the shield after 15 seconds.
                    NumberDef = 2;
                    StartCoroutine(IncreaseDefense());
                }
                else if (typeOfWeapon == 11)
                {
                    // The card is loaded from Resources each time and thrown with the same force
                    // of 500 used for the tornado.
                    GameObject card = Instantiate(Resources.Load("UI/TonardoCard"), this.transform.position, Quaternion.identity) as GameObject;
                    if (isright)
                    {
                        card.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 500);
                    }
                    else
                    {
                        card.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 500);
                    }
                    card.GetComponent<TonardoCard>().damage = damagePlayerEnemy;
                    card.GetComponent<TonardoCard>().type = 1;
                }
                else if (typeOfWeapon == 12)
                {
                    SkillNone(4.0f, 3, damagePlayerEnemy);
                }
            }
            else if (state.ToString() == "skill3")
            {

                if (typeOfWeapon == 1)
                {
                    SkillNone(8.0f, 2, (damagePlayerEnemy * 3)/2);
                }
                else if (typeOfWeapon == 2)
                {
                    // Turns on the static enemy crit flag for 15 seconds; EndEffDual turns it and
                    // the effect off again.
                    EffDualBlade.SetActive(true);
                    GameManager.isCritPlayerEnemyPVP = true;
                    StartCoroutine(EndEffDual());
                }
                else if (typeOfWeapon == 3)
                {
                    SkillNone(6.0f, 1, damagePlayerEnemy);
                }
                else if (typeOfWeapon == 4)
                {
                    AttackNone2Phia(5.5f, 3, damagePlayerEnemy*4);
                }
                else if (typeOfWeapon == 5)
                {
                    Skill3Bow();
                }
                else if (typeOfWeapon == 6)
                {
                    SkillNone(8.0f, 3, damagePlayerEnemy*2);
                }
                else if (typeOfWeapon == 7)
                {
                    AttackNone2Phia(5.0f, 3, (damagePlayerEnemy * 5)/2);
                }
                else if (typeOfWeapon == 8)
                {
                    SkillNone(7.5f, 3, damagePlayerEnemy*10);
                }
                else if (typeOfWeapon == 10)
                {
                    SkillNone(7.0f, 1, damagePlayerEnemy*4);
                }
                else if (typeOfWeapon == 11)
                {
                    AttackNone2Phia(6.0f, 2, damagePlayerEnemy *2);
                }
                else if (typeOfWeapon == 12)
                {
                    // Starts chaos mode; a second skill3 within the 15 seconds starts another
                    // coroutine, whose end restores reach and Special at its own time.
                    StartCoroutine(StartChaos());
                }

            }
            else if (state.ToString() == "attack4")
            {
                if (typeOfWeapon == 0)
                {
                    AudioController.Instance.SoundPlayerHammer2();
                    AttackNone2Phia(4f, 3, (damagePlayerEnemy * 3) / 2);
                }
                else if (typeOfWeapon == 1)
                {
                    AudioController.Instance.SoundPlayerHammer2();
                    SkillNone(4f, 2, (damagePlayerEnemy * 3)/2);
                }
                else if (typeOfWeapon == 2)
                {
                    AudioController.Instance.SoundPlayerDualSword();
                    SkillNone(4f, 2, damagePlayerEnemy);
                }
                else if (typeOfWeapon == 3)
                {
                    AudioController.Instance.SoundPlayerBlade();
                    SkillNone(4.0f, 2, (damagePlayerEnemy*3)/2);
                }
                else if (typeOfWeapon == 4)
                {
                    AudioController.Instance.SoundPhoenix();
                    // The mage's phoenix spawns 1.5 units ahead with its skeleton flipped the
                    // opposite way from the tornado case and carries twice the damage; it has no
                    // timed Destroy here.
                    if (!isright)
                    {
                        GameObject firefrog = Instantiate(skill2Mage, this.transform.position - new Vector3(1.5f, 0, 0), Quaternion.identity);
                        firefrog.GetComponent<SkeletonAnimation>().skeleton.flipX = false;
                        firefrog.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 500);
                        firefrog.GetComponent<ProjectileController>().damage = damagePlayerEnemy*2;
                    }
                    else
                    {
                        GameObject firefrog = Instantiate(skill2Mage, this.transform.position + new Vector3(1.5f, 0, 0), Quaternion.identity);
                        firefrog.GetComponent<SkeletonAnimation>().skeleton.flipX = true;
                        firefrog.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 500);
                        firefrog.GetComponent<ProjectileController>().damage = damagePlayerEnemy*2;
                        
                    }
                }
                else if (typeOfWeapon == 6)
                {
                    AudioController.Instance.SoundPlayerKatana();
                    SkillNone(8.0f, 3, (damagePlayerEnemy*3)/2);
                }
                else if (typeOfWeapon == 7)
                {
                    AudioController.Instance.SoundPlayerMace();
                    SkillNone(4.0f, 2, (damagePlayerEnemy*3)/2);
                }
                else if (typeOfWeapon == 8)
                {
                    AudioController.Instance.SoundPlayerHammer2();
                    SkillNone(5.0f, 3, damagePlayerEnemy*3);
                }
                else if (typeOfWeapon == 9)
                {
                    SkillNone(5.2f, 2, (damagePlayerEnemy*3)/2);
                }
                else if (typeOfWeapon == 10)
                {
                    AudioController.Instance.SoundPlayerMace();
                    SkillNone(5.0f, 2, (damagePlayerEnemy*3)/2);
                }
                else if (typeOfWeapon == 11)
                {
                    AudioController.Instance.SoundPlayerMace();
                    SkillNone(6.0f, 2, (damagePlayerEnemy*3)/2);
                }
                else if (typeOfWeapon == 12)
                {
                    AudioController.Instance.SoundPlayerMace();
                    SkillNone(4.0f, 2, (damagePlayerEnemy*3)/2);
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
                // currentTime is reset as this event fires, so the half-second wait counts from
                // the hit rather than from when the animation ends.
                CheckSound(1);
                currentTime = 0;
                SkillNone(4.0f, 3, (damagePlayerEnemy*3)/2);
            }
            else if (state.ToString() == "Chaos_attack1")
            {
                SkillNone(6.0f, 1, (damagePlayerEnemy*3)/2);
            }
        }
        else if (e.ToString() == "attack")
        {

            // The plain "attack" event usually means a short one-sided hit through AttackNone;
            // some weapons map it to a skill's extra hit depending on which animation is running.
            if (typeOfWeapon == 0)
            {
                AudioController.Instance.SoundPlayerNone();
                AttackNone(1, damagePlayerEnemy);
            }
            else if (typeOfWeapon == 1)
            {

                if (state.ToString() == "skill3")
                {
                    SkillNone(6.0f, 2, (damagePlayerEnemy*3)/2);
                }
                else
                {
                    AudioController.Instance.SoundPlayerSword();
                    AttackNone(1, damagePlayerEnemy);
                }
            }
            else if (typeOfWeapon == 2)
            {
                if (state.ToString() == "skill2")
                {
                    AudioController.Instance.SoundSkill2DualSword();
                    AttackNone2Phia(3.5f, 1, damagePlayerEnemy);
                }
                else if (state.ToString() == "skill1")
                {
                    SkillNone(4.5f, 2, damagePlayerEnemy/2);
                }
                else
                {
                    AudioController.Instance.SoundPlayerDualSword();
                    AttackNone(1, damagePlayerEnemy);
                }
            }
            else if (typeOfWeapon == 3)
            {
                AudioController.Instance.SoundPlayerBlade();
                AttackNone(1, damagePlayerEnemy);
            }
            else if (typeOfWeapon == 4)
            {
                // Weapon 4 only fires a projectile during its first "attack" animation; its other
                // combo steps hit directly.
                if (state.ToString() == "attack")
                {
                    AudioController.Instance.SoundPlayerMage();
                    if (!isright)
                    {
                        GameObject firefrog = Instantiate(skill1Mage, attack.transform.position, Quaternion.identity);
                        firefrog.GetComponent<SkeletonAnimation>().skeleton.flipX = true;
                        firefrog.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 500);
                        firefrog.GetComponent<ProjectileController>().damage = damagePlayerEnemy;
                        // The bolt is destroyed after 0.5 seconds, which limits its range to how
                        // far the force of 500 carries it in that time.
                        Destroy(firefrog, 0.5f);
                    }
                    else
                    {
                        GameObject firefrog = Instantiate(skill1Mage, attack.transform.position, Quaternion.identity);
                        firefrog.GetComponent<SkeletonAnimation>().skeleton.flipX = false;
                        firefrog.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 500);
                        firefrog.GetComponent<ProjectileController>().damage = damagePlayerEnemy;
                        Destroy(firefrog, 0.5f);
                    }
                }
                else if (state.ToString() == "skill2")
                {
                    AttackNone2Phia(3.5f, 1, damagePlayerEnemy);
                }
                else if (state.ToString() == "skill1")
                {
                    SkillNone(5.0f, 1, damagePlayerEnemy/2);
                }
                else if (state.ToString() == "attack3")
                {
                    AudioController.Instance.SoundPlayerMage();
                    AttackNone2Phia(3.5f, 3, (damagePlayerEnemy*3)/2);
                }
                else
                {
                    AudioController.Instance.SoundPlayerMage();
                    AttackNone(1, damagePlayerEnemy);
                }
            }
            else if (typeOfWeapon == 5)
            {

                // Both the attack4 and the default branch fire a normal arrow; only skill3 fires
                // the skill arrow.
                if (state.ToString() == "attack4")
                {
                    AttackBowNone();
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
                    AttackNone2Phia(3.5f, 1, damagePlayerEnemy/2);
                }
                else if (state.ToString() == "skill2")
                {
                    SkillNone(4.5f, 1, damagePlayerEnemy);
                }
                else
                {
                    AudioController.Instance.SoundPlayerKatana();
                    AttackNone(1, damagePlayerEnemy);
                }
            }
            else if (typeOfWeapon == 7)
            {
                if (state.ToString() == "attack2")
                {
                    AudioController.Instance.SoundPlayerMace();
                    SkillNone(4.0f, 1, damagePlayerEnemy);
                }
                else if (state.ToString() == "skill3")
                {
                    AttackNone2Phia(4.5f, 1, (damagePlayerEnemy*3)/2);
                }
                else
                {
                    AudioController.Instance.SoundPlayerMace();
                    AttackNone(1, damagePlayerEnemy);
                }
            }
            else if (typeOfWeapon == 8)
            {
                if (state.ToString() == "attack2")
                {
                    AudioController.Instance.SoundPlayerHammer2();
                    AttackNone(1, damagePlayerEnemy);
                }
                else if (state.ToString() == "runAtt")
                {
                    // Weapon 8's run attack picks the second hammer sound and resets the attack
                    // pause at the moment of the hit.
                    CheckSound(1);
                    currentTime = 0;
                    SkillNone(4.0f, 3, damagePlayerEnemy*3);
                }
                else
                {
                    AudioController.Instance.SoundPlayerHammer();
                    AttackNone(1, damagePlayerEnemy);
                }
            }
            else if (typeOfWeapon == 9)
            {
                if (state.ToString() == "skill3")
                {
                    AudioController.Instance.SoundSkill2DualSword();
                    AttackNone2Phia(4.0f, 1, damagePlayerEnemy);
                }
                else if (state.ToString() == "skill2")
                {
                    AudioController.Instance.SoundSkill2DualSword();
                    SkillNone(5.5f, 1, damagePlayerEnemy);
                }
                else
                {

                    AttackNone(1, damagePlayerEnemy);
                }
            }
            else if (typeOfWeapon == 10)
            {
                if (state.ToString() == "attack2")
                {
                    MovePlayer(400);
                    AttackNone(3, damagePlayerEnemy);
                }
                else
                {
                    AudioController.Instance.SoundPlayerHammer();
                    AttackNone(1, damagePlayerEnemy);
                }
            }
            else if (typeOfWeapon == 11)
            {
                if (state.ToString() == "skill3")
                {
                    AttackNone2Phia(6.0f, 1, damagePlayerEnemy);
                }
                else if (state.ToString() == "skill1")
                {
                    SkillNone(6.0f, 1, damagePlayerEnemy);
                }
                else
                {
                    AudioController.Instance.SoundSkill2DualSword();
                    AttackNone(1, damagePlayerEnemy);
                }
            }
            else if (typeOfWeapon == 12)
            {
                if (state.ToString() == "skill1")
                {
                    SkillNone(6.0f, 1, damagePlayerEnemy);
                }
                else if (state.ToString() == "skill2")
                {
                    AttackNone2Phia(4.5f, 1, damagePlayerEnemy);
                }
                else
                {
                    AttackNone(1, damagePlayerEnemy);
                }

            }
        }
        else if (e.ToString() == "move")
        {
            // The "move" event dashes the enemy itself forward; weapon 10 also pushes the player
            // within 4.5 units and dashes less, 300 instead of 400.
            if (typeOfWeapon == 10)
            {
                Day(4.5f);
                MovePlayer(300);
            }
            else
            {
                MovePlayer(400);
            }

        }
    }
    /// <summary>
    /// Applies a hit to this enemy, then handles armor, the defense divisor, crit, the 50 minimum,
    /// the health bar, player lifesteal and combo, floating text, death and reflected damage.
    /// wayMove 0 marks reflected damage: it triggers no combo, and it and other non-1 values color
    /// the text differently.
    /// </summary>
    public void Hit_Player(int currentdamage, int wayMove)
    {
        // For example, 20 damage with rateArmor 0.5 and NumberDef 1 gives (int)(20 * 10 * 0.5 / 1)
        // = 100; with the shield up (NumberDef 2) it gives 50. The cast truncates.
        int damageTake = (int) (currentdamage*10* rateArmor / NumberDef);
        // The static isCrit flag adds 40 points to the player's crit chance for this hit.
        if(GameManager.isCrit)
        {
            increaseCrit = 40;
        }
        else
        {
            increaseCrit = 0;
        }
        // With a total chance of 0 or below, no roll is made and the hit is never a crit.
        if(GameManager.CritPlayer + increaseCrit > 0)
        {
            rdCrit = Random.Range(0, 100);
            // rdCrit is 0 to 99, so with a chance of 30 the test is rdCrit >= 70, which holds for
            // 30 of the 100 values; a crit doubles the damage.
            if(rdCrit >= (100 - (GameManager.CritPlayer + increaseCrit)))
            {
                currentDmg = damageTake * 2;
                isCritttt = true;
            }
            else
            {
                currentDmg = damageTake;
                isCritttt = false;
            }
        }
        else
        {
            currentDmg = damageTake;
            isCritttt = false;
        }
        // Every hit removes at least 50 health, even when armor and defense would make it smaller.
        if(currentDmg < 50)
        {
            currentDmg = 50;
        }
        // Health is not clamped at 0; the check below only tests for <= 0.
        HealthMaxPlayerEnemy -= currentDmg;
        // currentDmg / currentHealthMax is a float division, so 100 damage on a 1000 maximum moves
        // the clip left by 0.1 of the bar.
        clipHealthBar.ClipRect = new Rect(clipHealthBar.ClipRect.x - currentDmg / currentHealthMax,0,1,1);
        if (player != null&& !isdeath)
        {
            // Lifesteal and combo are given to the player only while this enemy is still alive, so
            // the killing hit still counts because isdeath is only set further down.
            if ((int)GameManager.BonusLifesteal > 0)
            {
                player.GetComponent<PlayerPVPOffline>().LifeSteal(currentDmg);
            }
            // Reflected damage arrives with wayMove 0 and must not extend the player's combo.
            if (wayMove != 0)
            {
                player.GetComponent<PlayerPVPOffline>().InstanceCombo();
            }
            // Spawns floating damage text 1.5 units above the enemy, showing the damage as a
            // negative number and marking crits.
            GameObject systemText = Instantiate(systemBlood, this.transform.position + new Vector3(0, 1.5f, 0), Quaternion.identity);
            systemText.GetComponent<TextmeshBlood>().Blood = -currentDmg; 
            systemText.GetComponent<TextmeshBlood>().isCrit = isCritttt;
            // Only wayMove 1 keeps the default text color.
            if (wayMove != 1)
            {
                systemText.GetComponent<TextmeshBlood>().numberColor = 1;
            }
        }
        // The !isdeath check makes the death sequence run once, even if more hits arrive
        // afterwards.
        if (HealthMaxPlayerEnemy <= 0 && !isdeath)
        {
            isdeath = true;
            barHealth.SetActive(false);
            // The death ends the match as a win for the player, through LoseGame after a
            // one-second delay.
            StartCoroutine(LoseGame());
            if (player != null)
            {
                GetComponent<Collider2D>().enabled = false;
                // The ragdoll is told which side the player is on before Apply, so the body flies
                // away from the player.
                if (transform.position.x < player.transform.position.x)
                {
                    GetComponentInChildren<ExplosionRagdoll2D>().isLeft = true;
                }
                else
                {
                    GetComponentInChildren<ExplosionRagdoll2D>().isLeft = false;
                }
                // The body is made kinematic and its collider turned off so the ragdoll pieces
                // take over and further hits stop reaching it.
                GetComponent<Rigidbody2D>().isKinematic = true;
                GetComponentInChildren<ExplosionRagdoll2D>().Apply();
                // The fade starts one second after the ragdoll, so the explosion is visible before
                // the body disappears; without a player it fades at once.
                Invoke("changeColor", 1f);
            }
            else
            {
                changeColor();
            }
        }
        // Reflected damage is a percentage of the final damage, for example 200 * 15 / 100 = 30
        // sent back when the value is 15; the killing blow reflects nothing.
        if(!isdeath && (int)GameManager.ReturnDamePlayerEnemyPVP > 0)
        {
            player.GetComponent<PlayerPVPOffline>().returnDamage(currentDmg * (int)GameManager.ReturnDamePlayerEnemyPVP / 100);
        }

    }

    /// <summary>
    /// Fades the skeleton's alpha from 1 to 0 over one second with a DOTween float tween, then
    /// unregisters and destroys the enemy.
    /// </summary>
    void changeColor()
    {
        float a = 1;
        // The tween drives the local a through getter and setter lambdas, and OnUpdate copies it
        // to the skeleton every tick.
        DOTween.To(() => a, x => a = x, 0f, 1)
               .OnUpdate(() =>
               {
                   skeletonAnimationHead.skeleton.a = a;
               })
               .OnComplete(() =>
               {
                   // The enemy is taken out of GameManager.AllEnemy before Destroy, so the shared
                   // list never keeps the destroyed object.
                   CancelInvoke("changeColor");
                   GameManager.AllEnemy.Remove(this.gameObject);
                   Destroy(this.gameObject);
               });
    }
    /// <summary>
    /// Entry point for damage the player reflects back; passing 0 keeps it from counting toward the
    /// player's combo.
    /// </summary>
    public void returnDamage(int currentDame)
    {
        Hit_Player(currentDame, 0);
    }
    /// <summary>
    /// Turns toward the player and updates isright. A player at the same x counts as to the right.
    /// </summary>
    void FlipPlayerEnemy()
    {
        if (transform.position.x < player.transform.position.x)
        {
            isright = true;
            skeletonAnimationHead.skeleton.flipX = false;
        }
        else
        {
            isright = false;
            skeletonAnimationHead.skeleton.flipX = true;
        }
    }
    /// <summary>
    /// Plays the swing sound for the weapon index; weapon 8 chooses its first or second hammer
    /// sound from the argument, and indices 9 to 12 have no case, so they play nothing here.
    /// </summary>
    void CheckSound(int soundHammer)
    {
        switch (typeOfWeapon)
        {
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
                if(soundHammer == 0)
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
    //none phia truoc
    void AttackNone(int wayattack, int damage)
    {
        // Deals a one-sided hit at the weapon's own reach and only on the facing side. Damage is
        // rolled from 80% to 100% of the value given and truncated, for example 100 gives 80 to
        // 100.
        float a = damage;
        float rd = Random.Range(0.8f * a, a);
        damage = (int)rd;
        if (player != null)
        {
            // This is the full distance between the two positions, not the horizontal gap Update
            // uses, so a height difference can put the player out of reach.
            distance = Vector3.Distance(transform.position, player.transform.position);
            if (distance < distanceAttack)
            {
                // The two checks cover the player being left while facing left and being right (or
                // level) while facing right, so a player behind the enemy is never hit.
                if (player.transform.position.x < transform.position.x && isright == false)
                {
                    player.GetComponent<PlayerPVPOffline>().get_HitPlayerPVP(damage, this.gameObject);
                }
            }
            if (distance < distanceAttack)
            {
                if (player.transform.position.x >= transform.position.x && isright == true)
                {
                    player.GetComponent<PlayerPVPOffline>().get_HitPlayerPVP(damage, this.gameObject);
                }
            }
        }
    }
    void AttackNone2Phia(float distanceCanAttack, int way, int damage)
    {
        // Same 80% to 100% roll as AttackNone, but with its own reach and no facing test, so it
        // hits the player on either side.
        float a = damage;
        float rd = Random.Range(0.8f * a, a);
        damage = (int)rd;
        if (player != null)
        {
            // The player takes the hit when within the given reach, on either side.
            distance = Vector3.Distance(transform.position, player.transform.position);
            if (distance < distanceCanAttack)
            {
                player.GetComponent<PlayerPVPOffline>().get_HitPlayerPVP(damage, this.gameObject);
            }
        }
    }
    //day di
    void Day(float distanceCanAttack)
    {
        // Knockback: when the player is in reach on the facing side, it is tweened linearly over
        // 0.5 seconds to 5 units beyond the enemy.
        if (player != null)
        {
            distance = Vector3.Distance(transform.position, player.transform.position);
            if (distance < distanceCanAttack)
            {
                if (player.transform.position.x < transform.position.x && isright == false)
                {
                    // The push only happens while the enemy's own x is above -6 (pushing left) or
                    // below 20 (pushing right), so near those x values the player is not pushed
                    // that way.
                    if (transform.position.x > -6.0f)
                    {
                        // The target is measured from the enemy, not the player, so a player
                        // already farther than 5 units away would be pulled back to 5.
                        player.transform.DOMoveX(transform.position.x - 5, 0.5f).SetEase(Ease.Linear);
                    }
                }
            }
            if (distance < distanceCanAttack)
            {
                if (player.transform.position.x >= transform.position.x && isright == true)
                {
                    if (transform.position.x < 20f)
                    {
                        player.transform.DOMoveX(transform.position.x + 5, 0.5f).SetEase(Ease.Linear);
                    }
                }
            }
        }
    }
    /// <summary>
    /// One-sided hit like AttackNone, but the caller gives the reach; most skills and combo
    /// finishers use it with reaches from 4 to 8.8.
    /// </summary>
    void SkillNone(float distanceCanAttack, int way, int damage)
    {
        float a = damage;
        float rd = Random.Range(0.8f * a, a);
        damage = (int)rd;
        if (player != null)
        {
            distance = Vector3.Distance(transform.position, player.transform.position);
            if (distance < distanceCanAttack)
            {
                if (player.transform.position.x < transform.position.x && isright == false)
                {
                    player.GetComponent<PlayerPVPOffline>().get_HitPlayerPVP(damage, this.gameObject);
                }
            }
            if (distance < distanceCanAttack)
            {
                if (player.transform.position.x >= transform.position.x && isright == true)
                {
                    player.GetComponent<PlayerPVPOffline>().get_HitPlayerPVP(damage, this.gameObject);
                }
            }
        }
    }
    /// <summary>
    /// Fires a sword wave from 1.5 units ahead on the facing side with a force of 400. Its damage
    /// is three times a fresh 80% to 100% roll of the base damage.
    /// </summary>
    void Skill2Sword()
    {
        if (!isright)
        {
            GameObject swordSkill = Instantiate(skillSword, this.transform.position - new Vector3(1.5f, 0, 0), Quaternion.identity);
            swordSkill.GetComponent<SkeletonAnimation>().skeleton.flipX = true;
            // The reroll comes before the damage is read, so the wave uses the new value.
            changeDamage();
            swordSkill.GetComponent<ProjectileController>().damage = damagePlayerEnemy*3;
            swordSkill.GetComponent<ProjectileController>().targetShoot = this.gameObject;
            swordSkill.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 400);
        }
        else
        {
            GameObject swordSkill = Instantiate(skillSword, this.transform.position + new Vector3(1.5f, 0, 0), Quaternion.identity);
            swordSkill.GetComponent<SkeletonAnimation>().skeleton.flipX = false;
            changeDamage();
            swordSkill.GetComponent<ProjectileController>().damage = damagePlayerEnemy*3;
            swordSkill.GetComponent<ProjectileController>().targetShoot = this.gameObject;
            swordSkill.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 400);
        }
    }
    /// <summary>
    /// Fires the bow's skill1 arrow from attackBow with a force of 600 in the facing direction,
    /// carrying twice the current damage.
    /// </summary>
    void Skill1Bow()
    {
        if (!isright)
        {
            GameObject arrow = Instantiate(S1Bow, attackBow.position, Quaternion.identity);
            arrow.GetComponent<SkeletonAnimation>().skeleton.flipX = false;
            arrow.GetComponent<ProjectileController>().damage = damagePlayerEnemy*2;
            changeDamage();
            arrow.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 600);
        }
        else
        {
            GameObject arrow = Instantiate(S1Bow, attackBow.position, Quaternion.identity);
            arrow.GetComponent<SkeletonAnimation>().skeleton.flipX = true;
            changeDamage();
            arrow.GetComponent<ProjectileController>().damage = damagePlayerEnemy*2;
            arrow.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 600);
        }
    }
    /// <summary>
    /// Spawns the bow's skill2 effect 4.5 units ahead and 0.5 units up, with no force applied,
    /// carrying 2.5 times the rerolled damage.
    /// </summary>
    void Skill2Bow()
    {
        if (!isright)
        {
            // Subtracting (4.5, -0.5, 0) gives x - 4.5 and y + 0.5, the mirror of the right-hand
            // offset.
            GameObject arrowS2 = Instantiate(S2Bow, this.transform.position - new Vector3(4.5f, -0.5f, 0),
                Quaternion.identity);
            changeDamage();
            arrowS2.GetComponent<ProjectileController>().damage = (damagePlayerEnemy*5)/2;
            arrowS2.GetComponent<ProjectileController>().targetShoot = this.gameObject;
        }
        else
        {
            GameObject arrowS2 = Instantiate(S2Bow, this.transform.position + new Vector3(4.5f, 0.5f, 0),
                Quaternion.identity);
            changeDamage();
            arrowS2.GetComponent<ProjectileController>().damage = (damagePlayerEnemy*5)/2;
            arrowS2.GetComponent<ProjectileController>().targetShoot = this.gameObject;
        }
    }

    /// <summary>
    /// Fires the bow's skill3 arrow from skillBow with a force of 1000 and half the rerolled
    /// damage; the event handler can call it more than once for one skill animation.
    /// </summary>
    void Skill3Bow()
    {
        if (!isright)
        {
            GameObject arrowS3 = Instantiate(S3Bow, skillBow.position,
                Quaternion.identity);
            arrowS3.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 1000);
            changeDamage();
            arrowS3.GetComponent<ProjectileController>().damage = damagePlayerEnemy/2;
            arrowS3.GetComponent<ProjectileController>().targetShoot = this.gameObject;
            // The x scale is 1 when firing left and -1 when firing right, which flips the sprite
            // to face its path.
            arrowS3.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            GameObject arrowS3 = Instantiate(S3Bow, skillBow.position,
                Quaternion.identity);
            arrowS3.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 1000);
            changeDamage();
            arrowS3.GetComponent<ProjectileController>().damage = damagePlayerEnemy/2;
            arrowS3.GetComponent<ProjectileController>().targetShoot = this.gameObject;
            arrowS3.transform.localScale = new Vector3(-1, 1, 1);
        }
    }
    /// <summary>
    /// Basic bow shot from attackBow with a force of 850 and the rerolled base damage. The arrow is
    /// destroyed after 0.45 seconds, which sets its range.
    /// </summary>
    void AttackBowNone()
    {
        AudioController.Instance.SoundPlayerBow();
        if (!isright)
        {
            GameObject arrowS3 = Instantiate(Bow, attackBow.position,
                Quaternion.identity);
            arrowS3.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 850);
            changeDamage();
            arrowS3.GetComponent<ProjectileController>().damage = damagePlayerEnemy;
            arrowS3.transform.localScale = new Vector3(-1, 1, 1);
            arrowS3.GetComponent<ProjectileController>().targetShoot = this.gameObject;
            // The left arrow is scaled -1 on x and the right one keeps its prefab scale, which is
            // the opposite of Skill3Bow's scaling.
            Destroy(arrowS3, 0.45f);
        }
        else
        {
            GameObject arrowS3 = Instantiate(Bow, attackBow.position,
                Quaternion.identity);
            arrowS3.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 850);
            changeDamage();
            arrowS3.GetComponent<ProjectileController>().damage = damagePlayerEnemy;
            arrowS3.GetComponent<ProjectileController>().targetShoot = this.gameObject;
            Destroy(arrowS3, 0.45f);
        }
    }
    /// <summary>
    /// Bow finisher on attack3: the same force as the basic shot with 1.5 times the damage. It
    /// lasts 0.45 seconds going left and 0.35 going right.
    /// </summary>
    void AttackBowSpecial()
    {
        AudioController.Instance.SoundPlayerBow();
        if (!isright)
        {
            GameObject arrowS3 = Instantiate(BowSpecial, attackBow.position,
                Quaternion.identity);
            arrowS3.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 850);
            changeDamage();
            arrowS3.GetComponent<ProjectileController>().damage = (damagePlayerEnemy*3)/2;
            arrowS3.GetComponent<ProjectileController>().targetShoot = this.gameObject;
            Destroy(arrowS3, 0.45f);
        }
        else
        {
            GameObject arrowS3 = Instantiate(BowSpecial, attackBow.position,
                Quaternion.identity);
            arrowS3.transform.localScale = new Vector3(-1, 1, 1);
            arrowS3.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 850);
            changeDamage();
            arrowS3.GetComponent<ProjectileController>().damage = (damagePlayerEnemy*3)/2;
            arrowS3.GetComponent<ProjectileController>().targetShoot = this.gameObject;
            Destroy(arrowS3, 0.35f);
        }
    }
    /// <summary>
    /// Rerolls the shared damagePlayerEnemy from the base in randomDamage, for example base 100
    /// gives 80 to 100. Every melee multiplier that reads damagePlayerEnemy afterwards uses this
    /// roll.
    /// </summary>
    void changeDamage()
    {
        float rd = Random.Range(0.8f * randomDamage, randomDamage);
        damagePlayerEnemy = (int)rd;
    }
    /// <summary>
    /// Dashes this enemy's own body, not the player, with one impulse in the facing direction.
    /// isMove limits it to once until a "chuyen" event or AnimationComplete clears it.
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
    /// Five blade effects appear at 1.5, 2.5, 3.5, 4.5 and 5.5 units to the left, 0.1 seconds
    /// apart, each with a fresh roll.
    /// </summary>
    IEnumerator InstanceEffBladeLeft()
    {
        for (int i = 0; i < 5; i++)
        {
            AudioController.Instance.SoundSkill2Hammer();
            // The integer expression multiplies before it divides, so a roll of 90 gives 90 * 2 /
            // 3 = 60 per blade.
            GameObject Bl = Instantiate(EffBlade, this.transform.position - new Vector3(1.5f + i*1f, 0, 0), Quaternion.identity);
            changeDamage();
            Bl.GetComponent<ProjectileController>().damage = damagePlayerEnemy*2/3;
            Bl.GetComponent<ProjectileController>().targetShoot = this.gameObject;
            yield return new WaitForSeconds(0.1f);
        }
    }
    IEnumerator InstanceEffBladeRight()
    {
        for (int i = 0; i < 5; i++)
        {
            AudioController.Instance.SoundSkill2Hammer();
            GameObject Bl = Instantiate(EffBlade, this.transform.position + new Vector3(1.5f + i*1f, 0, 0), Quaternion.identity);
            changeDamage();
            Bl.GetComponent<ProjectileController>().damage = damagePlayerEnemy*2/3;
            Bl.GetComponent<ProjectileController>().targetShoot = this.gameObject;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Three hammer strikes land 2, 4.5 and 7 units to the left, 0.15 seconds apart, each with five
    /// times a fresh roll.
    /// </summary>
    IEnumerator InstanceEffHammerLeft()
    {
        for (int i = 0; i < 3; i++)
        {
            AudioController.Instance.SoundSkill2Hammer();
            // The offset 2 + 2.5 * i spaces the strikes 2.5 units apart along the ground.
            GameObject ham = Instantiate(skillHammer, this.transform.position - new Vector3(2+2.5f*i, 0, 0), Quaternion.identity);
            changeDamage();
            ham.GetComponent<ProjectileController>().damage = damagePlayerEnemy*5;
            ham.GetComponent<ProjectileController>().targetShoot = this.gameObject;
            yield return new WaitForSeconds(0.15f);
        }
    }
    IEnumerator InstanceEffHammerRight()
    {
        for (int i = 0; i < 3; i++)
        {
            AudioController.Instance.SoundSkill2Hammer();
            GameObject ham = Instantiate(skillHammer, this.transform.position + new Vector3(2 + 2.5f * i, 0, 0), Quaternion.identity);
            changeDamage();
            ham.GetComponent<ProjectileController>().damage = damagePlayerEnemy*5;
            ham.GetComponent<ProjectileController>().targetShoot = this.gameObject;
            yield return new WaitForSeconds(0.15f);
        }
    }
    /// <summary>
    /// Ends weapon 2's skill3 after 15 seconds by hiding the effect and clearing the static crit
    /// flag.
    /// </summary>
    IEnumerator EndEffDual()
    {
        yield return new WaitForSeconds(15.0f);
        EffDualBlade.SetActive(false);
        GameManager.isCritPlayerEnemyPVP = false;
    }
    /// <summary>
    /// Shows the shield for 15 seconds and then sets NumberDef back to 1, ending the halved
    /// incoming damage set by weapon 10's skill2.
    /// </summary>
    IEnumerator IncreaseDefense()
    {
        Shield.SetActive(true);
        yield return new WaitForSeconds(15.0f);
        Shield.SetActive(false);
        NumberDef = 1;
    }
    /// <summary>
    /// Heals this enemy. The damage argument is replaced: with no skill queued the heal is
    /// damagePlayerEnemy * lifesteal / 300, for example 90 * 30 / 300 = 9, and with a skill queued
    /// it is 1.
    /// </summary>
    public void LifeSteal(int damage)
    {
        if (!isSkill1 && !isSkill2 & !isSkill3)
        {
            // Integer division truncates, so small damage or a low lifesteal value can give a heal
            // of 0.
            damage = (damagePlayerEnemy * (int)GameManager.LifestealPlayerEnemyPVP) / 300;
        }
        else
        {
            damage = 1;
        }
        // At full health nothing happens; otherwise the heal is capped at currentHealthMax, and
        // the capped case resets the bar to full.
        if (HealthMaxPlayerEnemy < currentHealthMax)
        {
            HealthMaxPlayerEnemy = HealthMaxPlayerEnemy + damage;
            if (HealthMaxPlayerEnemy > currentHealthMax)
            {
                HealthMaxPlayerEnemy = currentHealthMax;
                clipHealthBar.ClipRect = new Rect(0, 0, 1, 1);
            }
            else
            {
                // The bar moves right by heal / max, for example 9 / 1000 = 0.009, mirroring the
                // leftward shift in Hit_Player.
                clipHealthBar.ClipRect = new Rect(clipHealthBar.ClipRect.x + damage / currentHealthMax, 0, 1, 1);
            }
        }
    }
    /// <summary>
    /// Runs when this enemy dies: it stops the match at once, and after one second restores normal
    /// time scale and shows the player's win screen.
    /// </summary>
    IEnumerator LoseGame()
    {
        GameManager.Stop = true;
        yield return new WaitForSeconds(1);
        // The one-second wait itself runs on scaled time, so it completes before timeScale is set
        // back to 1.
        Time.timeScale = 1;
        _UIPVP.GetComponent<UIPVP>().Win();
    }
}

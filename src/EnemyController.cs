/*
 * Runs one enemy: it finds a nearby "Player" object, walks toward it, and then attacks it. Update
 * is the state machine. It moves the enemy, picks an attack animation from the distance to the
 * target and from a timer, and then waits for the Spine callbacks. AnimationComplete clears the
 * flags and resets the timer when an attack ends. ActiveSkill turns the named animation events
 * into projectiles or direct damage. Hit_Player is the way damage comes in: it lowers health,
 * shrinks the clipped health bar, plays hurt knockback, and on death rolls drops, plays a ragdoll
 * or fade, and raises EnemyKilled.
 */
using System;
using System.Collections;
using DG.Tweening;
using Spine;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;
using Event = Spine.Event;
using Random = UnityEngine.Random;

/// <summary>
/// Needs a SkeletonAnimation on the same object, plus a Rigidbody2D and a Collider2D. The death
/// code also reaches for ExplosionRagdoll2D or SkeletonRagdoll2D, depending on typeOfEnemy.
/// </summary>
public class EnemyController : MonoBehaviour
{
    /// <summary>
    /// Indexed by position everywhere else: 0 move, 1 hit, 2 stand, 3 attack1, 4 attack2, 5
    /// attack3. Reordering the entries changes which animation every branch plays.
    /// </summary>
    private readonly string[] AnimationName =
        { "move", "hit", "stand", "attack1", "attack2", "attack3" };

    /// <summary>
    /// A damage multiplier indexed by (int)GameManager.stage in SetDataEnemy. The stage must stay
    /// within the table's length, or the lookup throws.
    /// </summary>
    private float[] dameIncrease = new float[]
    {
        1f, 1.5f, 2f, 2.5f, 3f, 3.5f, 4f, 5f, 6f, 7f,
        8f, 9f, 10f, 10f, 11f, 12f, 13f, 14f, 15f, 15f,
        15f, 15f, 16f, 16f, 17f, 18f, 18f, 19f, 19f, 22f,
        22f, 23f, 24f, 25f, 26f, 27f, 28f, 30f, 32f, 37f,
        45f, 47f, 52f, 56f, 59f, 65f, 68f, 72f, 76f, 82f,
        80f, 85f, 90f, 95f, 100f, 105f, 110f, 115f, 120f, 125f,
        110f, 115f, 120f, 125f, 130f, 130f, 135f, 140f, 145f, 150f,
        170f, 180f, 180f, 190f, 210f, 230f, 250f, 300f, 350f, 350f,
        400f, 450f, 500f, 600f, 650f, 700f, 750f, 800f, 850f, 900f,
        1000f, 1000f, 1050f, 1100f, 1150f, 1200f, 1250f, 1300f, 1350f, 1400f,
        1600f, 1700f, 1800f, 1900f, 2000f, 2100f, 2200f, 2300f, 2400f, 2500f,
        2600f, 2790f, 2800f, 2900f, 3000f, 3100f, 3200f, 3300f, 3400f, 3500f,
        3600f, 3700f, 3800f, 3900f, 4000f, 4200f, 4400f, 4600f, 4800f, 5000f,
        5200f, 5400f, 5600f, 5800f, 6000f, 6200f, 6400f, 6600f, 6800f, 7000f,
        7100f, 7200f, 7300f, 7400f, 7500f, 8000f, 8200f, 8400f, 8700f, 9000f,
        8500f, 8800f, 9000f, 9200f, 9400f, 9600f, 9800f, 10000f, 10300f, 10500f,
        10800f, 11000f, 11200f, 11500f, 11800f, 12000f, 12400f, 12800f, 13200f, 13500f,
        13600f, 13700f, 13800f, 13900f, 14000f, 14200f, 14400f, 14600f, 14800f, 15000f,
        15200f, 15400f, 15600f, 15800f, 16000f, 16200f, 16400f, 16600f, 16800f, 17000f,
        17200f, 17400f, 17600f, 17800f, 18000f, 18200f, 18400f, 18600f, 19000f, 19200f,
        20f, 40f, 100f, 150f, 250f, 400f, 600f, 900f, 1500f, 3000f,
        400f, 600f, 900f, 1500f, 3000f,
    };

    /// <summary>
    /// Refilled by Init and FindPlayer with every object tagged "Player".
    /// </summary>
    private GameObject[] player;
    /// <summary>
    /// The player this enemy chases and attacks. It stays null until FindPlayer finds one within 40
    /// units.
    /// </summary>
    private GameObject _target;
    /// <summary>
    /// Horizontal distance only, from the enemy's x to the target's x. Height is ignored for every
    /// range check.
    /// </summary>
    private float distance;
    public float speed;
    public float distanceAttack; //khoang cach tan cong
    /// <summary>
    /// Attack mode ends once the distance exceeds this value. That is separate from distanceAttack,
    /// which starts attack mode.
    /// </summary>
    public float distanceAttackNone; 
    public int typeOfEnemy; // id của quái
    public int damageEnemy; //So Damage trừ đi
    /// <summary>
    /// A roll from 0 to 99. Under 50 means a normal hit (wayMove 1) staggers the enemy.
    /// </summary>
    private int randomHurt; //Random quai bị đánh lùi
    /// <summary>
    /// 0 selects attack1. Any other value selects attack3 for types below 16 and attack2 for the
    /// rest. It is re-rolled in AnimationComplete.
    /// </summary>
    private int countAttack; //Xem qia đánhn đòn đánh nào
    public float HealthMaxEnemy; //Máu quái
    /// <summary>
    /// The maximum health fixed by SetDataEnemy. LifeSteal caps healing at it, and the health bar
    /// is scaled by it.
    /// </summary>
    private float currentHealthMax; //maij hien tai
    /// <summary>
    /// Set while the target is in range, and it stops the walking code in Update.
    /// </summary>
    private bool isattack; //quái đã tấn công chưa
    private bool ishurt; //bị Hurt chưa
    private bool isdeath; //CHết r ik
    private bool isSkill; //Có skill k
    /// <summary>
    /// Set once an attack or stand animation has been chosen, and it blocks walking. While it is
    /// set, a normal hit cannot stagger the enemy.
    /// </summary>
    private bool isAttacking;
    /// <summary>
    /// Starts true. It is cleared while a hurt animation or the type 7 jump attack plays, and
    /// AnimationComplete sets it again. Walking and new attacks wait for it.
    /// </summary>
    private bool isComplete = true;
    private SkeletonAnimation skeletonAnimationHead;
    /// <summary>
    /// The attack cooldown timer. It grows each frame while alive and unpaused, and
    /// AnimationComplete resets it when an attack animation ends.
    /// </summary>
    private float currentTime; //Thời gian đánh
    public GameObject bulletOFWitch; //Bullet của Râu Xanh
    public GameObject ultiOFWitch;
    public GameObject ultiOFTree;
    public GameObject BulletOfSatan1;
    public GameObject ultiOfSatan;
    public GameObject bulletofTroll;
    public tk2dClippedSprite clipHealthBar;
    public GameObject blood; //Blood
    public GameObject systemBlood; //SystemBlood
    public GameObject barHealth; //Thanh máu
    public GameObject coin;
    public GameObject ItemDrop;
    public GameObject Jewels;
    public GameObject eff2wolf2;
    public GameObject effWolf2;

    //Đánh trúng kẻ địch
    private int rdCrit;
    /// <summary>
    /// The damage actually applied by the last Hit_Player call: the incoming damage, or double that
    /// on a critical hit.
    /// </summary>
    private int currentDmg;
    private int increaseCrit;
    private bool isCritttt;
    /// <summary>
    /// True during the type 7 jump attack. While it is set, Hit_Player plays no hurt reaction, so
    /// the jump is not interrupted.
    /// </summary>
    private bool isJump;

    /// <summary>
    /// Raised once, on the call to Hit_Player that first takes health to zero or below.
    /// </summary>
    public event EventHandler EnemyKilled;

    /// <summary>
    /// Runs on every enable. Init refreshes the player list, and isdeath is cleared.
    /// </summary>
    private void OnEnable()
    {
        Init();
        isdeath = false;
    }

    private void Init()
    {
        player = GameObject.FindGameObjectsWithTag("Player");
    }

    /// <summary>
    /// Start runs only once, so the Spine handlers are subscribed a single time, and stats come
    /// from GameManager at that moment.
    /// </summary>
    void Start()
    {
        skeletonAnimationHead = GetComponent<SkeletonAnimation>();
        // Whenever an animation starts, the skeleton is reset to its setup pose, so bones or
        // attachments keyed by the previous animation do not carry over.
        skeletonAnimationHead.state.Start += delegate(Spine.AnimationState animationState, int trackIndex)
        {
            skeletonAnimationHead.skeleton.SetToSetupPose();
        };
        // Complete ends attack and hurt states, and Event fires the "hit" and "skill" keys that
        // deal damage in ActiveSkill.
        skeletonAnimationHead.state.Complete += AnimationComplete;
        skeletonAnimationHead.state.Event += ActiveSkill;
        SetDataEnemy();
    }

    /// <summary>
    /// Example: a base damage of 12 at stage index 3 gives (int)(12 * 2.5) = 30. Health scales the
    /// same way, through GameManager.HesoHealth.
    /// </summary>
    private void SetDataEnemy()
    {
        // Increase damage and increase hp
        damageEnemy =
            (int)((int)GameManager.damageEnemy[typeOfEnemy] * dameIncrease[(int)GameManager.stage]);
        //Region of increase health
        HealthMaxEnemy =
            (float)GameManager.healthEnemy[typeOfEnemy] * GameManager.HesoHealth[(int)GameManager.stage];
        // From here on, HealthMaxEnemy acts as current health and currentHealthMax keeps the
        // starting value.
        currentHealthMax = HealthMaxEnemy;
        // Each instance gets an attack range within 0.3 either side of the inspector value.
        distanceAttack += Random.Range(-0.3f, 0.3f);
    }

    /// <summary>
    /// Heals the enemy and never lets it exceed the maximum. The health bar is clipped by shifting
    /// ClipRect.x by health / max. With a max of 200, healing 20 moves x up by 0.1, toward full.
    /// </summary>
    public void LifeSteal(float health)
    {
        HealthMaxEnemy += health;
        if (HealthMaxEnemy > currentHealthMax)
        {
            HealthMaxEnemy = currentHealthMax;
            clipHealthBar.ClipRect = new Rect(0f, 0f, 1f, 1f);
        }
        else
        {
            clipHealthBar.ClipRect = new Rect(clipHealthBar.ClipRect.x + health / currentHealthMax, 0f, 1f, 1f);
        }
    }

    /// <summary>
    /// The order in each frame: the win check, then target lookup or distance, then movement and
    /// attack choice. While paused or dead, only the stand animation is kept.
    /// </summary>
    void Update()
    {
        if (GameManager.isWin)
        {
            if (!isdeath)
            {
                // On a win, any living enemy takes a huge hit with wayMove 2. That kills it
                // through the normal death path, with drops and EnemyKilled.
                Hit_Player(100000000, 2);
            }
        }

        // Nó sẽ tìm người chơi
        if (_target == null)
        {
            // Once a target exists it is never searched for again. Only its distance is refreshed
            // each frame.
            FindPlayer();
        }
        else
        {
            distance = Mathf.Abs(transform.position.x - _target.transform.position.x);
        }


        // The timer and all attack logic run only while alive and not paused.
        if (!isdeath && !GameManager.Stop)
        {
            // Walking needs no attack in progress, no hurt state, a finished animation and a
            // target.
            currentTime += Time.deltaTime;
            //Di chuyển quái
            if (!isattack && !ishurt && isComplete && !isAttacking && _target != null)
            {
                if (transform.position.x < _target.transform.position.x)
                {
                    transform.Translate(Vector2.right * (speed * Time.deltaTime));
                    // flipX true faces the skeleton right, toward a target with a larger x. The
                    // left branch sets it false.
                    skeletonAnimationHead.skeleton.flipX = true;
                    if (skeletonAnimationHead.AnimationName != AnimationName[0])
                    {
                        skeletonAnimationHead.state.SetAnimation(0, AnimationName[0], true);
                    }
                }
                else
                {
                    transform.Translate(Vector2.left * (speed * Time.deltaTime));
                    skeletonAnimationHead.skeleton.flipX = false;
                    if (skeletonAnimationHead.AnimationName != AnimationName[0])
                    {
                        skeletonAnimationHead.state.SetAnimation(0, AnimationName[0], true);
                    }
                }
            }

            // Condition for Enemy attack
            if (typeOfEnemy != 7) //Check Satan
            {
                // Type 7 uses the separate jump and melee logic below. Every other type enters
                // attack mode here.
                if (distance < distanceAttack && _target != null && !ishurt && isComplete)
                {
                    isattack = true;
                    // The 2-second cooldown. Before it runs out the enemy stands in place. After
                    // it, one attack animation plays without looping, and its completion resets
                    // currentTime.
                    if (currentTime > 2.0f)
                    {
                        isAttacking = true;

                        // These types face the target before attacking. The others keep the facing
                        // they last walked with.
                        switch (typeOfEnemy)
                        {
                            case 8:
                                FlipEnemy();
                                break;
                            case 4:
                                FlipEnemy();
                                break;
                            case 12:
                                FlipEnemy();
                                break;
                            case 14:
                                FlipEnemy();
                                break;
                            case 23:
                                FlipEnemy();
                                break;
                        }

                        // Types below 16 use attack1 or attack3, and higher types use attack1 or
                        // attack2, as chosen by countAttack.
                        if (typeOfEnemy < 16)
                        {
                            if (countAttack == 0)
                            {
                                if (skeletonAnimationHead.AnimationName != AnimationName[3])
                                {
                                    skeletonAnimationHead.state.SetAnimation(0, AnimationName[3], false);
                                }
                            }
                            else
                            {
                                if (skeletonAnimationHead.AnimationName != AnimationName[5])
                                {
                                    skeletonAnimationHead.state.SetAnimation(0, AnimationName[5], false);
                                }
                            }
                        }
                        else
                        {
                            if (countAttack == 0)
                            {
                                if (skeletonAnimationHead.AnimationName != AnimationName[3])
                                {
                                    skeletonAnimationHead.state.SetAnimation(0, AnimationName[3], false);
                                }
                            }
                            else
                            {
                                if (skeletonAnimationHead.AnimationName != AnimationName[4])
                                {
                                    skeletonAnimationHead.state.SetAnimation(0, AnimationName[4], false);
                                }
                            }
                        }
                    }
                    else if (currentTime < 2.0f)
                    {
                        // Setting isAttacking during the wait keeps the enemy from walking while
                        // it idles in range.
                        isAttacking = true;
                        if (skeletonAnimationHead.AnimationName != AnimationName[2])
                        {
                            skeletonAnimationHead.state.SetAnimation(0, AnimationName[2], true);
                        }
                    }
                }

                // Leaving range clears both attack flags, so walking resumes on the next frame.
                if (distance > distanceAttackNone && _target != null)
                {
                    isattack = false;
                    isAttacking = false;
                }
            }
            else
            {
                //satan follow atk 
                if (distance < 5.5f && distance >= 2f && _target != null && !ishurt && isComplete)
                {
                    // From 2 to 5.5 units, type 7 leaps at the target once more than 3 seconds
                    // have passed since its last finished attack.
                    isattack = true;
                    isAttacking = true;
                    if (currentTime > 3f)
                    {
                        isJump = true;
                        if (transform.position.x < _target.transform.position.x)
                        {
                            // The velocity points toward the target with an upward part.
                            // AnimationComplete sets it back to zero when the animation ends.
                            GetComponent<Rigidbody2D>().velocity = new Vector2(8.0f, 3.0f);
                            skeletonAnimationHead.skeleton.flipX = true;
                        }
                        else
                        {
                            GetComponent<Rigidbody2D>().velocity = new Vector2(-8.0f, 3.0f);
                            skeletonAnimationHead.skeleton.flipX = false;
                        }

                        if (skeletonAnimationHead.AnimationName != AnimationName[5])
                        {
                            // Clearing isComplete blocks walking and new attacks until attack3
                            // ends. isJump blocks hurt reactions until then.
                            isComplete = false;
                            skeletonAnimationHead.state.SetAnimation(0, AnimationName[5], false);
                        }
                    }
                    else if (currentTime < 3.0f)
                    {
                        isAttacking = false;
                        isattack = false;
                    }
                }

                // Under 2 units, type 7 uses a plain attack1 melee on the same 2-second cooldown
                // as the other types.
                if (distance < 2f && _target != null && !ishurt && isComplete && !isAttacking)
                {
                    isattack = true;
                    if (currentTime > 2.0f)
                    {
                        isAttacking = true;
                        if (skeletonAnimationHead.AnimationName != AnimationName[3])
                        {
                            skeletonAnimationHead.state.SetAnimation(0, AnimationName[3], false);
                        }
                    }
                    else if (currentTime < 2.0f)
                    {
                        isAttacking = false;
                        if (skeletonAnimationHead.AnimationName != AnimationName[2])
                        {
                            skeletonAnimationHead.state.SetAnimation(0, AnimationName[2], true);
                        }
                    }
                }

                if (distance > distanceAttackNone && _target != null)
                {
                    isattack = false;
                }
            }
        }
        else
        {
            // Only a pause gets an idle animation here. A dead enemy keeps whatever death setup
            // Hit_Player applied.
            if (GameManager.Stop)
            {
                if (skeletonAnimationHead.AnimationName != AnimationName[2])
                {
                    skeletonAnimationHead.state.SetAnimation(0, AnimationName[2], true);
                }
            }
        }
    }

    /// <summary>
    /// Checks every player in list order and keeps the last one within 40 units. The distance field
    /// is left holding the last player's value.
    /// </summary>
    void FindPlayer()
    {
        player = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < player.Length; i++)
        {
            distance = Mathf.Abs(transform.position.x - player[i].transform.position.x);
            if (distance < 40)
            {
                _target = player[i];
            }
        }
    }

    /// <summary>
    /// Runs when any animation finishes. Finishing stand or move changes nothing, as judged by the
    /// state's string form.
    /// </summary>
    private void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        if (state.ToString() != AnimationName[2] && state.ToString() != AnimationName[0])
        {
            // A finished hurt animation does not reset the cooldown, so being hit does not delay
            // the next attack.
            if (state.ToString() != AnimationName[1])
            {
                currentTime = 0;
            }

            ishurt = false;
            isAttacking = false;
            isattack = false;
            isComplete = true;
            isJump = false;

            // Types below 3 always use attack1. Type 7 is never re-rolled here.
            if (typeOfEnemy < 3)
            {
                countAttack = 0;
            }
            else
            {
                if (typeOfEnemy != 7)
                {
                    // Range(0, 3) gives 0, 1 or 2, so attack1 is picked two times in three.
                    var rd = Random.Range(0, 3);
                    if (rd < 2)
                    {
                        countAttack = 0;
                    }
                    else
                    {
                        countAttack = 1;
                    }
                }
            }

            // Stops any knockback or jump motion once the animation ends, unless the enemy is dead
            // and its ragdoll is moving it.
            if (!isdeath)
            {
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }
        }
    }

    /// <summary>
    /// Handles Spine events keyed inside attack animations. "hit" is the normal strike and "skill"
    /// is the stronger one, which deals twice damageEnemy.
    /// </summary>
    private void ActiveSkill(Spine.AnimationState state, int trackIndex, Event e)
    {
        // Every branch below reads _target's position. Each projectile carries damageEnemy and
        // this enemy as its targetShoot.
        if (e.ToString() == "hit")
        {
            //check id 8
            //SatangClone
            if (typeOfEnemy == 8)
            {
                // Spawns on the side facing the target and pushes it that way. The right-moving
                // copy is mirrored with a negative x scale.
                if (transform.position.x < _target.transform.position.x)
                {
                    var bullet = Instantiate(BulletOfSatan1, transform.position + new Vector3(0.8f, 0.6f, 0f),
                        Quaternion.identity);
                    bullet.transform.localScale = new Vector3(-1, 1, 1);
                    bullet.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 300);
                    bullet.GetComponent<ProjectileController>().damage = damageEnemy;
                    bullet.GetComponent<ProjectileController>().targetShoot = gameObject;
                }
                else
                {
                    var bullet = Instantiate(BulletOfSatan1, transform.position + new Vector3(-0.8f, 0.6f, 0f),
                        Quaternion.identity);
                    bullet.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 300);
                    bullet.GetComponent<ProjectileController>().damage = damageEnemy;
                    bullet.GetComponent<ProjectileController>().targetShoot = gameObject;
                }
            }

            //Check id 12 --> Râu Xanh
            else if (typeOfEnemy == 12 || typeOfEnemy == 23)
            {
                // Types 12 and 23 share the same bullet, with a larger force (400) and a higher
                // spawn point than type 8.
                if (transform.position.x < _target.transform.position.x)
                {
                    var bullet = Instantiate(bulletOFWitch, transform.position + new Vector3(0.5f, 1.3f, 0f),
                        Quaternion.identity);
                    bullet.transform.localScale = new Vector3(-1, 1, 1);
                    bullet.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 400);
                    bullet.GetComponent<ProjectileController>().damage = damageEnemy;
                    bullet.GetComponent<ProjectileController>().targetShoot = gameObject;
                }
                else
                {
                    var bullet = Instantiate(bulletOFWitch, transform.position + new Vector3(-0.5f, 1.3f, 0f),
                        Quaternion.identity);
                    bullet.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 400);
                    bullet.GetComponent<ProjectileController>().damage = damageEnemy;
                    bullet.GetComponent<ProjectileController>().targetShoot = gameObject;
                }
            }

            //sói
            else if (typeOfEnemy == 20)
            {
                // Type 20 hits through an effect spawned on the player. Damage lands only inside
                // distanceAttackNone.
                if (distance < distanceAttackNone)
                {
                    if (transform.position.x < _target.transform.position.x)
                    {
                        var bullet = Instantiate(effWolf2, _target.transform.position + new Vector3(0, 1.2f, 0),
                            Quaternion.identity);
                    }
                    else
                    {
                        var bullet = Instantiate(effWolf2, _target.transform.position + new Vector3(0, 1.2f, 0),
                            Quaternion.identity);
                        bullet.transform.localScale = new Vector3(-1, 1, 1);
                    }

                    // Damage is applied directly to the player, with no projectile involved.
                    _target.gameObject.GetComponent<PlayerController>().get_HitEnemy(damageEnemy, gameObject, false);
                }
            }
            else
            {
                // Plain melee: damage lands only if the target is still within distanceAttack when
                // the event fires.
                if (distance < distanceAttack)
                {
                    _target.gameObject.GetComponent<PlayerController>().get_HitEnemy(damageEnemy, gameObject, false);
                }
            }
        }
        else if (e.ToString() == "skill")
        {
            // Skill projectiles carry double damageEnemy.
            if (typeOfEnemy == 4)
            {
                if (transform.position.x < _target.transform.position.x)
                {
                    var bullet = Instantiate(bulletofTroll, transform.position + new Vector3(0.8f, 0.6f, 0f),
                        Quaternion.identity);
                    bullet.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 400);
                    bullet.GetComponent<ProjectileController>().damage = damageEnemy * 2;
                    bullet.GetComponent<ProjectileController>().targetShoot = gameObject;
                }
                else
                {
                    var bullet = Instantiate(bulletofTroll, transform.position + new Vector3(-0.8f, 0.6f, 0f),
                        Quaternion.identity);
                    bullet.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 400);
                    bullet.GetComponent<ProjectileController>().damage = damageEnemy * 2;
                    bullet.GetComponent<ProjectileController>().targetShoot = gameObject;
                }
            }
            else if (typeOfEnemy == 8)
            {
                if (transform.position.x < _target.transform.position.x)
                {
                    var bullet = Instantiate(ultiOfSatan, transform.position + new Vector3(0.8f, 0.6f, 0f),
                        Quaternion.identity);
                    bullet.transform.localScale = new Vector3(-1, 1, 1);
                    bullet.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 400);
                    bullet.GetComponent<ProjectileController>().damage = damageEnemy * 2;
                    bullet.GetComponent<ProjectileController>().targetShoot = gameObject;
                }
                else
                {
                    var bullet = Instantiate(ultiOfSatan, transform.position + new Vector3(-0.8f, 0.6f, 0f),
                        Quaternion.identity);
                    bullet.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 400);
                    bullet.GetComponent<ProjectileController>().damage = damageEnemy * 2;
                    bullet.GetComponent<ProjectileController>().targetShoot = gameObject;
                }
            }

            //Check id 12 --> Râu Xanh
            else if (typeOfEnemy == 12 || typeOfEnemy == 23)
            {
                // Spawned above the target rather than at the enemy, and removed after half a
                // second.
                var bullet = Instantiate(ultiOFWitch, _target.transform.position + new Vector3(0f, 1.5f, 0f),
                    Quaternion.identity);
                bullet.GetComponent<ProjectileController>().damage = damageEnemy * 2;
                bullet.GetComponent<ProjectileController>().targetShoot = gameObject;
                Destroy(bullet, 0.5f);
            }
            //Check id 13 --> Thủ lĩnh quỷ
            else if (typeOfEnemy == 13)
            {
                // Placed at the target's x on a fixed ground height of -1.35.
                var bullet = Instantiate(ultiOFTree, new Vector3(_target.transform.position.x, -1.35f, 0),
                    Quaternion.identity);
                bullet.GetComponent<ProjectileController>().damage = damageEnemy * 2;
                bullet.GetComponent<ProjectileController>().targetShoot = gameObject;
            }

            //sói
            else if (typeOfEnemy == 20)
            {
                if (distance < distanceAttackNone)
                {
                    // The extra effect appears only when the state's string form reads "attack2".
                    // The damage applies either way.
                    if (state.ToString() == "attack2")
                        Instantiate(eff2wolf2, _target.transform.position + new Vector3(0.4f, 1.5f, 0),
                            Quaternion.identity);
                    _target.gameObject.GetComponent<PlayerController>()
                        .get_HitEnemy(damageEnemy * 2, gameObject, false);
                }
            }
            else
            {
                if (distance < distanceAttack && _target != null)
                {
                    _target.gameObject.GetComponent<PlayerController>()
                        .get_HitEnemy(damageEnemy * 2, gameObject, false);
                }

                // Types 9 to 11 also lunge toward the target with a force of 300 when they use the
                // skill.
                if (typeOfEnemy == 9 || typeOfEnemy == 10 || typeOfEnemy == 11)
                {
                    if (transform.position.x < _target.transform.position.x)
                    {
                        GetComponent<Rigidbody2D>().AddForce(Vector2.right * 300);
                    }
                    else
                    {
                        GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 300);
                    }
                }
            }
        }
    }


    /// <summary>
    /// wayMove picks the hit style. 1 is a normal hit that can crit and may stagger. 2 and 3 always
    /// knock back, with force 160 or 200. 4 tweens the enemy 6 units away from the target. 0 is
    /// reflected damage, with no blood, combo or reaction.
    /// </summary>
    public void Hit_Player(int damage, int wayMove)
    {
        // A set GameManager.isCrit adds 40 points to the player's crit chance.
        if (GameManager.isCrit)
        {
            increaseCrit = 40;
        }
        else
        {
            increaseCrit = 0;
        }


        if (GameManager.CritPlayer + increaseCrit > 0 && wayMove == 1)
        {
            rdCrit = UnityEngine.Random.Range(0, 100);
            // rdCrit is 0 to 99, so this passes for exactly the chance's number of values.
            // Example: CritPlayer 10 plus 40 gives a chance of 50, and rolls of 50 to 99 double
            // the damage.
            if (rdCrit >= 100 - (GameManager.CritPlayer + increaseCrit)) //tỉ lệ chí mạng
            {
                currentDmg = damage * 2;
                isCritttt = true;
            }
            else
            {
                currentDmg = damage;
                isCritttt = false;
            }
        }
        else
        {
            currentDmg = damage;
            isCritttt = false;
        }

        // Health may go negative. Only the death check below reacts to it.
        HealthMaxEnemy -= currentDmg;
        // The bar moves left by damage over max health. With a max of 200, 50 damage shifts it by
        // 0.25.
        clipHealthBar.ClipRect = new Rect(clipHealthBar.ClipRect.x - currentDmg / currentHealthMax, 0f, 1f, 1f);

        if (_target != null && !isdeath)
        {
            // Feedback plays only while a target exists and the enemy was alive before this hit.
            if (currentDmg > 0)
            {
                // Heals the player, not this enemy.
                if ((int)GameManager.BonusLifesteal > 0)
                {
                    _target.GetComponent<PlayerController>().LifeSteal();
                }

                // Blood and the combo count appear for every hit except reflected damage.
                if (wayMove != 0)
                {
                    AudioController.Instance.SoundBlood();
                    _target.GetComponent<PlayerController>().InstanceCombo();
                    var blod = Instantiate(blood, transform.position + new Vector3(0f, 0.7f, 0f), blood.transform.rotation);
                    Destroy(blod, 0.7f);
                }

                var system = Instantiate(systemBlood, transform.position + new Vector3(0, 1.5f, 0), Quaternion.identity);
                system.GetComponent<TextmeshBlood>().Blood = -currentDmg;
                system.GetComponent<TextmeshBlood>().isCrit = isCritttt;
                // Any damage that did not come from a normal hit is shown in the alternate colour.
                if (wayMove != 1)
                {
                    system.GetComponent<TextmeshBlood>().numberColor = 1;
                }
            }
        }

        // The !isdeath check makes the death sequence, drops and EnemyKilled run only once. Later
        // hits still lower health.
        if (HealthMaxEnemy <= 0 && !isdeath)
        {
            ishurt = false;
            isdeath = true;
            // rd falls in [0, 120). In the tutorial, under 5 drops coins, and from 10 up spawns
            // the single item while InstanceItem is 0, which also advances Tutorial.
            var rd = Random.Range(0f, 120f);
            if (GameManager.Tutorial == 0 || GameManager.Tutorial == 1)
            {
                if (rd < 5)
                {
                    StartCoroutine(InstanceCoinDrop());
                }
                else if (rd >= 10 && rd < 120)
                {
                    if (GameManager.InstanceItem == 0)
                    {
                        InstanceItem();
                        GameManager.InstanceItem += 1;
                        GameManager.Tutorial += 1;
                    }
                }
            }
            else
            {
                // Outside the tutorial, under 15 drops coins, and 50 or more drops an item while
                // fewer than 3 have dropped. The range from 40 to 40.6 drops a jewel.
                if (rd < 15)
                {
                    StartCoroutine(InstanceCoinDrop());
                }
                else if (rd >= 50)
                {
                    if (GameManager.CountItemDrop < 3)
                    {
                        InstanceItem();
                        GameManager.CountItemDrop += 1;
                    }
                }
                else if (rd >= 40 && rd < 40.6f)
                {
                    // 0.6 of a 120-wide range is about a 0.5% chance.
                    InstanceJewels();
                }
            }

            // After the tutorial item, the first death at stage 4 also drops the sword item and
            // advances the counter past 1, so this happens once.
            if (GameManager.InstanceItem == 1)
            {
                if (((int)GameManager.stage) == 4)
                {
                    InstanceSword();
                    GameManager.InstanceItem += 1;
                }
            }

            // The stand animation replaces any attack or hurt animation before the ragdoll takes
            // over the bones.
            barHealth.SetActive(false);
            GetComponent<SkeletonAnimation>().state.SetAnimation(0, AnimationName[2], true);
            if (_target != null)
            {
                // Types 9 to 11 and 14 to 15 break apart with ExplosionRagdoll2D, thrown away from
                // the target. Type 16 is knocked upward. All others fall as a SkeletonRagdoll2D.
                if (typeOfEnemy >= 9 && typeOfEnemy < 12 ||
                    typeOfEnemy > 13 && typeOfEnemy < 16)
                {
                    GetComponent<Collider2D>().enabled = false;
                    if (transform.position.x < _target.transform.position.x)
                    {
                        GetComponent<ExplosionRagdoll2D>().isLeft = true;
                    }
                    else
                    {
                        GetComponent<ExplosionRagdoll2D>().isLeft = false;
                    }

                    // The body is made kinematic and its collider turned off so it no longer
                    // collides. The fade begins a second later.
                    GetComponent<Rigidbody2D>().isKinematic = true; //turn off to particle go up
                    GetComponent<ExplosionRagdoll2D>().Apply();
                    Invoke("changeColor", 1.0f);
                }
                else if (typeOfEnemy == 16)
                {
                    // Type 16 keeps its collider and starts fading at once.
                    GetComponent<Rigidbody2D>().AddForce(Vector2.up * 400);
                    changeColor();
                }
                else
                {
                    GetComponent<Collider2D>().enabled = false;
                    GetComponent<Rigidbody2D>().isKinematic = true;

                    // The root is pushed away from the target with a random strength of 10000 to
                    // 10999, aimed up and outward.
                    GetComponent<SkeletonRagdoll2D>().Apply();
                    GetComponent<SkeletonRagdoll2D>().gravityScale = 1f;

                    if (transform.position.x < _target.transform.position.x)
                    {
                        GetComponent<SkeletonRagdoll2D>().RootRigidbody
                            .AddForce(new Vector2(-0.7f, 1.3f) * Random.Range(10000, 11000));
                    }
                    else
                    {
                        GetComponent<SkeletonRagdoll2D>().RootRigidbody
                            .AddForce(new Vector2(0.7f, 1.3f) * Random.Range(10000, 11000));
                    }

                    Invoke("changeColor", 1.0f);
                }
            }
            else
            {
                // With no target, there is no direction to throw the body, so it only fades.
                changeColor();
            }
            
            // Listeners run after the death visuals and drops have started, but before the fade
            // removes the object.
            EnemyKilled?.Invoke(this, EventArgs.Empty);
        }

        // Ngược lại nếu máu quái còn máu
        if (!isdeath && !isJump)
        {
            // wayMove 1 staggers only half the time, and never during an attack. The push of 80 is
            // away from the target.
            if (wayMove == 1 && _target != null)
            {
                randomHurt = Random.Range(0, 100);
                if (randomHurt < 50 && !isAttacking)
                {
                    ishurt = true;
                    GetComponent<SkeletonAnimation>().state.SetAnimation(0, AnimationName[1], false);
                    isComplete = false;
                    if (transform.position.x < _target.transform.position.x)
                    {
                        GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 80);
                    }
                    else
                    {
                        GetComponent<Rigidbody2D>().AddForce(Vector2.right * 80);
                    }
                }
            }
            else if (wayMove == 2 && _target != null)
            {
                // Heavier hits (wayMove 2 and 3) always interrupt, even mid-attack, and push
                // harder.
                GetComponent<SkeletonAnimation>().state.SetAnimation(0, AnimationName[1], false);
                ishurt = true;
                if (transform.position.x < _target.transform.position.x)
                {
                    GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 160);
                }
                else
                {
                    GetComponent<Rigidbody2D>().AddForce(Vector2.right * 160);
                }

                isComplete = false;
            }
            else if (wayMove == 3 && _target != null)
            {
                GetComponent<SkeletonAnimation>().state.SetAnimation(0, AnimationName[1], false);
                ishurt = true;
                if (transform.position.x < _target.transform.position.x)
                {
                    GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 200);
                }
                else
                {
                    GetComponent<Rigidbody2D>().AddForce(Vector2.right * 200);
                }

                isComplete = false;
            }
            else if (wayMove == 4 && _target != null)
            {
                GetComponent<SkeletonAnimation>().state.SetAnimation(0, AnimationName[1], false);
                ishurt = true;
                if (transform.position.x < _target.transform.position.x)
                {
                    // Moves the enemy to 6 units past the target on the enemy's own side over 0.55
                    // s. For example, an enemy left of a target at x 10 ends at x 4.
                    transform.DOMoveX(_target.transform.position.x - 6f, 0.55f)
                        .SetEase(Ease.Linear);
                }
                else
                {
                    transform.DOMoveX(_target.transform.position.x + 6f, 0.55f)
                        .SetEase(Ease.Linear);
                }

                isComplete = false;
            }
        }
    }

    /// <summary>
    /// Fades the skeleton's alpha from 1 to 0 over one second. Then it removes the enemy from
    /// GameManager.AllEnemy and destroys it, so every death path must reach here once.
    /// </summary>
    void changeColor()
    {
        var fade = 1f;
        DOTween.To(() => fade, x => fade = x, 0f, 1f).OnUpdate(() => skeletonAnimationHead.skeleton.a = fade)
            .OnComplete(() =>
            {
                // Cancels any still-pending timed call to this method before the object is
                // destroyed.
                CancelInvoke("changeColor");
                GameManager.AllEnemy.Remove(this.gameObject);
                Destroy(this.gameObject);
            });
    }

    /// <summary>
    /// Spawns 10 coins at the same point, each thrown upward with a small random sideways spread.
    /// </summary>
    IEnumerator InstanceCoinDrop()
    {
        Vector3 posInstance = transform.position + new Vector3(0, 0.5f, 0);
        for (int i = 0; i < 10; i++)
        {
            var coinDrop = Instantiate(coin, posInstance, Quaternion.identity);
            coinDrop.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-0.4f, 0.4f), Random.Range(1.5f, 2f)) *
                                                          380);
            // The wait is shorter than a frame, so this typically releases about one coin per
            // frame.
            yield return new WaitForSeconds(0.005f);
        }
    }

    void InstanceItem()
    {
        //random item
        var item = Instantiate(ItemDrop, transform.position + new Vector3(0, 0.8f, 0), Quaternion.identity);
        // The tutorial always drops type 4. Otherwise Range(0, 5) picks 0 to 4, because the
        // integer upper bound is excluded.
        int type;
        if (GameManager.Tutorial == 0 || GameManager.Tutorial == 1)
        {
            type = 4;
        }
        else
        {
            type = Random.Range(0, 5);
        }

        item.GetComponent<ItemDropController>().typesItemDrop = type;

        item.GetComponent<Rigidbody2D>()
            .AddForce(new Vector2(Random.Range(-0.7f, 0.7f), Random.Range(1.5f, 2f)) * 450);
    }

    /// <summary>
    /// Always drops item type 0. It is thrown like other item drops.
    /// </summary>
    void InstanceSword()
    {
        var item = Instantiate(ItemDrop, transform.position + new Vector3(0, 0.8f, 0), Quaternion.identity);
        item.GetComponent<ItemDropController>().typesItemDrop = 0;

        item.GetComponent<Rigidbody2D>()
            .AddForce(new Vector2(Random.Range(-0.7f, 0.7f), Random.Range(1.5f, 2f)) * 450);
    }

    /// <summary>
    /// Reflected damage is raised to at least 5 and applied with wayMove 0. It cannot crit and
    /// causes no hurt reaction, but it can still kill.
    /// </summary>
    public void returnDamage(int currentDame)
    {
        if (currentDame < 5) currentDame = 5;

        Hit_Player(currentDame, 0);
    }

    void InstanceJewels()
    {
        var jewel = Instantiate(Jewels, transform.position + new Vector3(0, 0.8f, 0), Quaternion.identity);
        // Jewel types are 0 to 3.
        int type = Random.Range(0, 4);
        jewel.GetComponent<JewelDropController>().typeOfItem = type;
        jewel.GetComponent<Rigidbody2D>()
            .AddForce(new Vector2(Random.Range(-0.4f, 0.4f), Random.Range(1.5f, 2f)) * 380);
    }

    /// <summary>
    /// Turns the skeleton to face the target. It needs a non-null _target.
    /// </summary>
    void FlipEnemy()
    {
        if (transform.position.x < _target.transform.position.x)
        {
            skeletonAnimationHead.skeleton.flipX = true;
        }
        else
        {
            skeletonAnimationHead.skeleton.flipX = false;
        }
    }
}

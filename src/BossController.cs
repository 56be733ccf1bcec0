/*
 * Drives one boss enemy in a 2D side view: it picks a nearby player, walks toward it, and once
 * within horizontal range plays a timed attack chosen by typeOfBoss and countAttack. Damage is not
 * dealt when an attack starts but from Spine animation events handled in ActiveSkill, which either
 * hit the target directly inside a range or spawn projectiles that carry the boss's damage.
 * AnimationComplete closes each attack cycle by clearing the busy flags, zeroing the timer that
 * spaces attacks and rolling the next countAttack. Hit_Player takes damage from outside, moves the
 * health bar and, on the first drop to zero or below, starts drops, a ragdoll, a fade-out and the
 * EnemyKilled event. Damage tables, health scaling, crit chance and win counters are read from or
 * written to GameManager.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using System;
using System.Collections;

/// <summary>
/// Expects a SkeletonAnimation, a Rigidbody2D and a Collider2D on the same object, plus the ragdoll
/// component that matches its type; the public GameObject fields supply prefabs for effects,
/// projectiles and drops.
/// </summary>
public class BossController : MonoBehaviour
{
    /// <summary>
    /// Refilled from the "Player" tag on enable and on every frame with no target; only FindPlayer
    /// reads it to pick _target.
    /// </summary>
    private GameObject[] player;
    /// <summary>
    /// Set by FindPlayer and not cleared in this class; once the target object is destroyed,
    /// Unity's overloaded null check makes it compare equal to null, so Update goes back to
    /// searching.
    /// </summary>
    private GameObject _target;
    /// <summary>
    /// Horizontal gap only (absolute x difference), height is ignored; ActiveSkill reads this value
    /// as cached by the last Update instead of measuring again when an event fires.
    /// </summary>
    private float distance;
    public float speed;
    /// <summary>
    /// Entering this range starts an attack; SetDataBoss gives it the same value as
    /// distanceAttackNone, so the range that starts attacks is also the range that stops them.
    /// </summary>
    private float distanceAttack;
    /// <summary>
    /// Leaving this range clears isattack, and most melee hits in ActiveSkill only land while
    /// distance is below it.
    /// </summary>
    private float distanceAttackNone;
    /// <summary>
    /// Selects ranges, damage multiplier, attack routine, next-attack roll, hit handling and
    /// ragdoll kind; it also indexes GameManager.damageEnemy and healthEnemy, so it must be a valid
    /// index into both.
    /// </summary>
    public int typeOfBoss;
    /// <summary>
    /// Overwritten in SetDataBoss from the stage tables, so a value set in the inspector does not
    /// survive Start.
    /// </summary>
    public int damageBoss;
    /// <summary>
    /// Picks which attack animation the next cycle plays; it starts at 0, so every boss opens with
    /// attack1, and AnimationComplete re-rolls it after each cycle.
    /// </summary>
    private int countAttack;
    /// <summary>
    /// Holds the live health: SetDataBoss sets it to the scaled maximum, Hit_Player subtracts each
    /// hit from it and the boss dies once it reaches zero or less.
    /// </summary>
    public float HealthMaxBoss;
    /// <summary>
    /// Set on each frame the target is within range and cleared once it is beyond; while set,
    /// Update does not walk.
    /// </summary>
    bool isattack;
    bool ishurt;
    bool isdeath;
    bool isNotSkill;
    bool isSkill;
    /// <summary>
    /// True once an attack routine has passed its delay and started an attack animation;
    /// AnimationComplete clears it.
    /// </summary>
    bool isAttacking;
    SkeletonAnimation skeletonAnimationBoss;
    /// <summary>
    /// Seconds since the last completed non-idle animation; AnimationComplete zeroes it and the
    /// attack routines compare it with 1.5 or 2 seconds to space attacks.
    /// </summary>
    float currentTime;
    public GameObject effBoss2;
    public GameObject eff2Boss2;
    public GameObject bulletWitch1;
    public GameObject skillWitch;
    public GameObject bulletBoss9;
    public GameObject bulletDragon2;
    public GameObject bulletBoss7;
    public GameObject skillBoss7;
    public GameObject skillBoss72;
    public GameObject blood;
    public GameObject systemBlood;
    /// <summary>
    /// Starting health, kept fixed as the denominator for the health bar's shrink in Hit_Player.
    /// </summary>
    float currentHealthBoss;
    public tk2dClippedSprite healthClipBoss;
    public GameObject barHealth;
    /// <summary>
    /// Scratch values for Hit_Player's crit roll and final damage; kept as fields but only
    /// meaningful within one call.
    /// </summary>
    int rdCrit;
    int currentDmg;
    int increaseCrit;
    /// <summary>
    /// Second skeleton played in step with the boss for types 33, 37 and 38; it is flipped with the
    /// boss and returned to stand after each attack.
    /// </summary>
    public SkeletonAnimation AnimBullet;
    public GameObject coin;
    public GameObject ItemDrop;
    public GameObject Jewels;
    /// <summary>
    /// Unscaled table damage, so the stage multiplier is always applied to the raw value and never
    /// compounds.
    /// </summary>
    private int baseDamageBoss;
    /// <summary>
    /// Set when the stage is 200 or higher; changes the damage multiplier and the death drops (four
    /// items and a 20% jewel chance instead of two items and 30%).
    /// </summary>
    bool isBigBoss;
    /// <summary>
    /// Limits MoveBoss to a single push per attack cycle; AnimationComplete clears it.
    /// </summary>
    bool isMove;
    /// <summary>
    /// Starts true and is set true again after each completed animation; walking and attacking both
    /// require it.
    /// </summary>
    private bool isComplete = true;

    /// <summary>
    /// The attack routines use indices into this array, not names, so reordering it changes which
    /// animation each routine plays; AnimationComplete and ActiveSkill compare against the same
    /// names as literal strings, so both must match the skeleton's animation names.
    /// </summary>
    readonly string[] AnimationName =
    {
        "move",
        "hit",
        "stand",
        "attack1",
        "attack2",
        "attack3",
        "skill1",
        "skill3",
        "skill4x",
        "skill4"
    };

    /// <summary>
    /// Raised once, at the first death in Hit_Player, with this controller as sender.
    /// </summary>
    public event EventHandler EnemyKilled;

    /// <summary>
    /// Runs before Start on first activation and again on each re-enable, refreshing the player
    /// list and clearing isdeath; health and the other state are not reset here.
    /// </summary>
    void OnEnable()
    {
        Init();
        isdeath = false;
    }
    void Init()
    {
        player = GameObject.FindGameObjectsWithTag("Player");
    }
    // Use this for initialization
    void Start()
    {
        skeletonAnimationBoss = GetComponent<SkeletonAnimation>();

        // Each non-looping attack ends here, which resets the attack cycle and rolls the next
        // attack.
        skeletonAnimationBoss.state.Complete += AnimationComplete;
        // Damage timing comes from events keyed in the animations ("hit", "skill", "sound"), not
        // from the moment SetAnimation is called.
        skeletonAnimationBoss.state.Event += ActiveSkill;
        skeletonAnimationBoss.state.Start += delegate
        {
            // Resets bones and slots each time an animation starts, so poses or attachments keyed
            // by the previous animation don't carry into the next one.
            skeletonAnimationBoss.skeleton.SetToSetupPose();
        };

        // Needs typeOfBoss set beforehand; the ranges and damage it fills in are read by the first
        // Update.
        SetDataBoss();
    }

    void SetDataBoss()
    {
        // Attack ranges in world units by type; both values are always equal, and types not listed
        // get 4.
        if (typeOfBoss == 26 || typeOfBoss == 35)
        {
            distanceAttack = 3f;
            distanceAttackNone = 3f;
        }
        else if (typeOfBoss == 36)
        {
            distanceAttack = 3.1f;
            distanceAttackNone = 3.1f;
        }
        else if (typeOfBoss == 29 || typeOfBoss == 38)
        {
            distanceAttack = 5.5f;
            distanceAttackNone = 5.5f;
        }
        else if (typeOfBoss == 30)
        {
            distanceAttack = 5f;
            distanceAttackNone = 5f;
        }
        else
        {
            distanceAttack = 4f;
            distanceAttackNone = 4f;
        }
        // Example: table damage 50 at stage 250 gives 400 for type 26 (×8), 100 for type 35 (×2)
        // and 150 for type 31 (×3).
        damageBoss = GameManager.damageEnemy[typeOfBoss];
        baseDamageBoss = damageBoss;
        if ((int)GameManager.stage < 200)
        {
            damageBoss = baseDamageBoss;
            isBigBoss = false;
        }
        else
        {
            // Multiplier bands at stage 200 and above: types 24–30 ×8, 33 and higher ×2, all
            // others (below 24, 31, 32) ×3.
            if (typeOfBoss >= 24 && typeOfBoss < 31)
            {
                damageBoss = baseDamageBoss * 8;
                isBigBoss = true;
            }
            else if (typeOfBoss >= 33)
            {
                damageBoss = baseDamageBoss * 2;
                isBigBoss = true;
            }
            else
            {
                damageBoss = baseDamageBoss * 3;
                isBigBoss = true;
            }
        }

        // Health scales by a per-stage factor; the stage indexes HesoHealth, so it must lie within
        // that table.
        HealthMaxBoss = (float)GameManager.healthEnemy[typeOfBoss] * GameManager.HesoHealth[(int)GameManager.stage];
        // Snapshot of the full value for the health bar, while HealthMaxBoss goes on to track
        // remaining health.
        currentHealthBoss = HealthMaxBoss;
    }

    // Update is called once per frame
    void Update()
    {
        // Grows every frame, during attacks and after death as well; only AnimationComplete brings
        // it back to 0.
        currentTime += Time.deltaTime;

        // While there is no target, distance is whatever FindPlayer last computed, and the boss
        // does not walk.
        if (_target == null)
        {
            FindPlayer();
        }
        else
        {
            // Refreshed only while a target exists; both the range checks below and ActiveSkill's
            // hit checks use this value.
            distance = Mathf.Abs(transform.position.x - _target.transform.position.x);
        }

        if (!isdeath)
        {
            // Walks only when fully idle: out of range, not mid-attack, the previous animation
            // completed and a target present.
            if (!isattack && !ishurt && !isNotSkill && isComplete && !isAttacking && _target != null)
            {

                // flipX true means facing right; checking the current name keeps the move loop
                // from restarting every frame.
                if (transform.position.x < _target.transform.position.x)
                {
                    transform.Translate(Vector2.right * speed * Time.deltaTime);
                    skeletonAnimationBoss.skeleton.flipX = true;
                    if (skeletonAnimationBoss.AnimationName != AnimationName[0])
                    {
                        skeletonAnimationBoss.state.SetAnimation(0, AnimationName[0], true);
                    }
                }
                else
                {
                    transform.Translate(-Vector2.right * speed * Time.deltaTime);
                    skeletonAnimationBoss.skeleton.flipX = false;
                    if (skeletonAnimationBoss.AnimationName != AnimationName[0])
                    {
                        skeletonAnimationBoss.state.SetAnimation(0, AnimationName[0], true);
                    }
                }
            }
            // Checked every frame while in range, so each attack routine is called repeatedly; the
            // current-name checks inside them keep a running animation from being restarted.
            if (distance < distanceAttack && _target != null && !ishurt && !isNotSkill && isComplete)
            {
                isattack = true;
                FlipBoss();
                // Routing: types below 29 and 34–36 use two attacks, 33, 37 and 38 have their own
                // routines, and 29–32 (and anything above 38) use three.
                if (typeOfBoss < 29 || (typeOfBoss >= 34 && typeOfBoss <= 36))
                {
                    BossHave2Attack();
                }
                else if (typeOfBoss == 33)
                {
                    BossDragon();
                }
                else if (typeOfBoss == 37)
                {
                    LastBoss();
                }
                else if (typeOfBoss == 38)
                {
                    LastBossDragon();
                }
                else
                {
                    BossHave3Attack();
                }

            }
            else if (distance > distanceAttackNone && _target != null)
            {
                // Both ranges are equal, so a distance exactly at the range neither starts an
                // attack nor clears isattack.
                isattack = false;
            }


        }
    }

    /// <summary>
    /// Keeps the last player in array order that lies within 40 units horizontally; if none is that
    /// close, _target stays null and no walking or attacking happens, and distance holds the gap to
    /// the last player scanned, not to the chosen one.
    /// </summary>
    void FindPlayer()
    {
        player = GameObject.FindGameObjectsWithTag("Player");

        for (int i = 0; i < player.Length; i++)
        {
            distance = Mathf.Abs(transform.position.x - player[i].transform.position.x);
            if (distance < 40f)
            {
                _target = player[i];
            }
        }
    }

    /// <summary>
    /// Waits 1.5 s in stand after the previous cycle, then plays attack1 when countAttack is 0 and
    /// attack2 for any other roll (1, or also 2 for types 28 and 34–36, whose roll is 0–2). The
    /// attack plays once; its completion zeroes currentTime, which brings the stand branch back. At
    /// exactly 1.5 s neither branch runs for that frame.
    /// </summary>
    void BossHave2Attack()
    {

        if (currentTime > 1.5f)
        {
            isAttacking = true;
            if (countAttack == 0)
            {
                if (skeletonAnimationBoss.AnimationName != AnimationName[3])
                {
                    skeletonAnimationBoss.state.SetAnimation(0, AnimationName[3], false);
                }
            }
            else
            {
                if (skeletonAnimationBoss.AnimationName != AnimationName[4])
                {
                    skeletonAnimationBoss.state.SetAnimation(0, AnimationName[4], false);
                }
            }
        }
        else if (currentTime < 1.5f)
        {
            isAttacking = false;
            if (skeletonAnimationBoss.AnimationName != AnimationName[2])
            {
                skeletonAnimationBoss.state.SetAnimation(0, AnimationName[2], true);
            }
        }
    }

    /// <summary>
    /// Used by types 29–32, whose roll is 0–2: 0 plays attack1, 1 plays attack3 and 2 plays
    /// attack2, with the same 1.5 s idle gap as BossHave2Attack.
    /// </summary>
    void BossHave3Attack()
    {

        if (currentTime > 1.5f)
        {
            isAttacking = true;
            if (countAttack == 0)
            {
                if (skeletonAnimationBoss.AnimationName != AnimationName[3])
                {
                    skeletonAnimationBoss.state.SetAnimation(0, AnimationName[3], false);
                }
            }
            else if (countAttack == 1)
            {
                if (skeletonAnimationBoss.AnimationName != AnimationName[5])
                {
                    skeletonAnimationBoss.state.SetAnimation(0, AnimationName[5], false);
                }
            }
            else
            {
                if (skeletonAnimationBoss.AnimationName != AnimationName[4])
                {
                    skeletonAnimationBoss.state.SetAnimation(0, AnimationName[4], false);
                }
            }
        }
        else if (currentTime < 1.5f)
        {
            isAttacking = false;
            if (skeletonAnimationBoss.AnimationName != AnimationName[2])
            {
                skeletonAnimationBoss.state.SetAnimation(0, AnimationName[2], true);
            }
        }
    }

    /// <summary>
    /// Type 33, with a 2 s gap and four moves from a 0–3 roll: attack1, skill1, skill3 (with
    /// AnimBullet playing skill3 alongside) and skill4x.
    /// </summary>
    void BossDragon()
    {
        if (currentTime > 2f)
        {
            isAttacking = true;
            if (countAttack == 0)
            {
                if (skeletonAnimationBoss.AnimationName != AnimationName[3])
                {
                    skeletonAnimationBoss.state.SetAnimation(0, AnimationName[3], false);
                }
            }
            else if (countAttack == 1)
            {
                if (skeletonAnimationBoss.AnimationName != AnimationName[6])
                {
                    skeletonAnimationBoss.state.SetAnimation(0, AnimationName[6], false);
                }
            }
            else if (countAttack == 2)
            {
                if (skeletonAnimationBoss.AnimationName != AnimationName[7])
                {
                    skeletonAnimationBoss.state.SetAnimation(0, AnimationName[7], false);
                }
                if (AnimBullet.AnimationName != AnimationName[7])
                {
                    AnimBullet.state.SetAnimation(0, AnimationName[7], false);
                }
            }
            else
            {
                // skill4x lifts the boss to y = -1.95 and holds it there each frame this branch
                // runs; AnimationComplete puts type 33 back at -2.55.
                transform.position = new Vector3(transform.position.x, -1.95f);
                if (skeletonAnimationBoss.AnimationName != AnimationName[8])
                {
                    skeletonAnimationBoss.state.SetAnimation(0, AnimationName[8], false);
                }
                if (AnimBullet.AnimationName != AnimationName[8])
                {
                    AnimBullet.state.SetAnimation(0, AnimationName[8], false);
                }
            }
        }
        else if (currentTime < 2f)
        {
            isAttacking = false;
            if (skeletonAnimationBoss.AnimationName != AnimationName[2])
            {
                skeletonAnimationBoss.state.SetAnimation(0, AnimationName[2], true);
            }
        }
    }

    /// <summary>
    /// Type 37, with a 2 s gap and a 0–3 roll; rolls 0 and 3 both play attack1, so attack1 is twice
    /// as likely as skill1 or skill3, and AnimBullet mirrors each animation.
    /// </summary>
    void LastBoss()
    {
        if (currentTime > 2f)
        {
            isAttacking = true;
            if (countAttack == 0)
            {
                if (skeletonAnimationBoss.AnimationName != AnimationName[3])
                {
                    skeletonAnimationBoss.state.SetAnimation(0, AnimationName[3], false);
                }
                if (AnimBullet.AnimationName != AnimationName[3])
                {
                    AnimBullet.state.SetAnimation(0, AnimationName[3], false);
                }
            }
            else if (countAttack == 1)
            {
                if (skeletonAnimationBoss.AnimationName != AnimationName[6])
                {
                    skeletonAnimationBoss.state.SetAnimation(0, AnimationName[6], false);
                }
                if (AnimBullet.AnimationName != AnimationName[6])
                {
                    AnimBullet.state.SetAnimation(0, AnimationName[6], false);
                }
            }
            else if (countAttack == 2)
            {
                if (skeletonAnimationBoss.AnimationName != AnimationName[7])
                {
                    skeletonAnimationBoss.state.SetAnimation(0, AnimationName[7], false);
                }
                if (AnimBullet.AnimationName != AnimationName[7])
                {
                    AnimBullet.state.SetAnimation(0, AnimationName[7], false);
                }
            }
            else
            {
                if (skeletonAnimationBoss.AnimationName != AnimationName[3])
                {
                    skeletonAnimationBoss.state.SetAnimation(0, AnimationName[3], false);
                }
                if (AnimBullet.AnimationName != AnimationName[3])
                {
                    AnimBullet.state.SetAnimation(0, AnimationName[3], false);
                }
            }
        }
        else if (currentTime < 2f)
        {
            isAttacking = false;
            if (skeletonAnimationBoss.AnimationName != AnimationName[2])
            {
                skeletonAnimationBoss.state.SetAnimation(0, AnimationName[2], true);
            }
        }
    }

    /// <summary>
    /// Type 38: the same as LastBoss, except that roll 3 plays skill4 instead of repeating attack1.
    /// </summary>
    void LastBossDragon()
    {
        if (currentTime > 2f)
        {
            isAttacking = true;
            if (countAttack == 0)
            {
                if (skeletonAnimationBoss.AnimationName != AnimationName[3])
                {
                    skeletonAnimationBoss.state.SetAnimation(0, AnimationName[3], false);
                }
                if (AnimBullet.AnimationName != AnimationName[3])
                {
                    AnimBullet.state.SetAnimation(0, AnimationName[3], false);
                }
            }
            else if (countAttack == 1)
            {
                if (skeletonAnimationBoss.AnimationName != AnimationName[6])
                {
                    skeletonAnimationBoss.state.SetAnimation(0, AnimationName[6], false);
                }
                if (AnimBullet.AnimationName != AnimationName[6])
                {
                    AnimBullet.state.SetAnimation(0, AnimationName[6], false);
                }
            }
            else if (countAttack == 2)
            {
                if (skeletonAnimationBoss.AnimationName != AnimationName[7])
                {
                    skeletonAnimationBoss.state.SetAnimation(0, AnimationName[7], false);
                }
                if (AnimBullet.AnimationName != AnimationName[7])
                {
                    AnimBullet.state.SetAnimation(0, AnimationName[7], false);
                }
            }
            else
            {
                if (skeletonAnimationBoss.AnimationName != AnimationName[9])
                {
                    skeletonAnimationBoss.state.SetAnimation(0, AnimationName[9], false);
                }
                if (AnimBullet.AnimationName != AnimationName[9])
                {
                    AnimBullet.state.SetAnimation(0, AnimationName[9], false);
                }
            }
        }
        else if (currentTime < 2f)
        {
            isAttacking = false;
            if (skeletonAnimationBoss.AnimationName != AnimationName[2])
            {
                skeletonAnimationBoss.state.SetAnimation(0, AnimationName[2], true);
            }
        }
    }

    /// <summary>
    /// Pushes the boss toward the target through its Rigidbody2D, at most once per cycle because
    /// isMove stays set until AnimationComplete; only the type 36 skill event calls it, with 550,
    /// and AnimationComplete zeroes the velocity when the animation ends.
    /// </summary>
    void MoveBoss(float force)
    {
        if (!isMove)
        {
            if (transform.position.x < _target.transform.position.x)
            {
                GetComponent<Rigidbody2D>().AddForce(Vector2.right * force);

            }
            else
            {
                GetComponent<Rigidbody2D>().AddForce(-Vector2.right * force);
            }

            isMove = true;
        }
    }
    /// <summary>
    /// Ends an attack cycle. Spine also raises Complete at the end of each loop of a looping
    /// animation, so stand and move completions are filtered out; otherwise the idle loop would
    /// keep zeroing currentTime and push back the next attack. The comparison relies on the state's
    /// text matching the current animation name.
    /// </summary>
    void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        if (state.ToString() != AnimationName[2] && state.ToString() != AnimationName[0])
        {
            ishurt = false;
            isAttacking = false;
            isComplete = true;
            isNotSkill = false;
            currentTime = 0;
            isMove = false;
            // Next-attack roll with an exclusive upper bound: types below 28 get 0–1, types 33, 37
            // and 38 get 0–3, and all others get 0–2.
            if (typeOfBoss < 28)
            {
                countAttack = UnityEngine.Random.Range(0, 2);
            }
            else if (typeOfBoss == 33)
            {
                // Restores the ground height after skill4x lifted type 33.
                transform.position = new Vector3(transform.position.x, -2.55f);
                countAttack = UnityEngine.Random.Range(0, 4);
                // Returns the companion skeleton to its idle loop.
                if (AnimBullet.AnimationName != AnimationName[2])
                {
                    AnimBullet.state.SetAnimation(0, AnimationName[2], true);
                }
            }
            else if (typeOfBoss == 37 || typeOfBoss == 38)
            {
                countAttack = UnityEngine.Random.Range(0, 4);
                if (AnimBullet.AnimationName != AnimationName[2])
                {
                    AnimBullet.state.SetAnimation(0, AnimationName[2], true);
                }
            }
            else
            {
                countAttack = UnityEngine.Random.Range(0, 3);
            }
            // Hit_Player destroys the Rigidbody2D on death, so the velocity is only zeroed while
            // alive; this ends any MoveBoss push at the close of the animation.
            if (!isdeath)
            {
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }

        }
    }

    /// <summary>
    /// Deals damage when a Spine event fires. The event name selects the phase ("hit" only during
    /// attack1, "skill" during any animation, "sound" only for type 33's skill1), then typeOfBoss
    /// and the animation name pick direct damage or a projectile. Direct hits use distance from the
    /// last Update and land only inside the range; projectiles carry their own damage and are
    /// spawned whatever the range.
    /// </summary>
    void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.ToString() == "hit")
        {
            if (state.ToString() == "attack1")
            {
                // Types 31 and 36 match none of these branches, so their attack1 "hit" events have
                // no effect.
                if (typeOfBoss <= 28 && typeOfBoss != 26)
                {
                    if (distance < distanceAttackNone)
                    {
                        _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss, gameObject, true);
                    }
                }
                else if (typeOfBoss == 26)
                {
                    if (distance < distanceAttackNone)
                    {
                        // The effect spawns above the target and is mirrored with x scale -1 when
                        // the boss stands to the right.
                        if (transform.position.x < _target.transform.position.x)
                        {
                            Instantiate(eff2Boss2, _target.transform.position + new Vector3(0, 1.2f, 0), Quaternion.identity);
                        }
                        else
                        {
                            GameObject eff2Boss2Ins = Instantiate(eff2Boss2, _target.transform.position + new Vector3(0, 1.2f, 0), Quaternion.identity);
                            eff2Boss2Ins.transform.localScale = new Vector3(-1f, 1f, 1f);
                        }
                        _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss, gameObject, true);
                    }
                }
                else if (typeOfBoss == 29)
                {
                    // Witch bolt: spawned 0.5 toward the facing side at height 1.2, pushed
                    // horizontally with force 600, and given the boss's damage with this boss as
                    // targetShoot.
                    if (transform.position.x < _target.transform.position.x)
                    {
                        GameObject bullet1 = Instantiate(bulletWitch1, transform.position + new Vector3(0.5f, 1.2f, 0), Quaternion.identity);
                        bullet1.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 600f);
                        bullet1.GetComponent<ProjectileController>().damage = damageBoss;
                        bullet1.GetComponent<ProjectileController>().targetShoot = gameObject;
                    }
                    else
                    {
                        GameObject bullet1 = Instantiate(bulletWitch1, transform.position + new Vector3(-0.5f, 1.2f, 0), Quaternion.identity);
                        bullet1.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 600f);
                        bullet1.GetComponent<ProjectileController>().damage = damageBoss;
                        bullet1.GetComponent<ProjectileController>().targetShoot = gameObject;
                    }
                }
                else if (typeOfBoss == 30)
                {
                    // Type 30's attack1 spawns bulletBoss7 three units ahead without setting
                    // damage on it and deals the damage itself as a melee hit.
                    if (transform.position.x < _target.transform.position.x)
                    {
                        GameObject boss7 = Instantiate(bulletBoss7, transform.position + new Vector3(3f, 0, 0), Quaternion.identity);
                        boss7.transform.localScale = new Vector3(-1f, 1f, 1f);
                    }
                    else
                    {
                        Instantiate(bulletBoss7, transform.position + new Vector3(-3f, 0, 0), Quaternion.identity);
                    }

                    if (distance < distanceAttackNone)
                    {
                        _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss, gameObject, true);
                    }
                }
                else if (typeOfBoss == 32 || typeOfBoss == 34 || typeOfBoss == 37 || typeOfBoss == 38 || typeOfBoss == 35)
                {
                    // For type 37 this covers rolls 0 and 3, which both play attack1.
                    if (distance < distanceAttackNone)
                    {
                        _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss * 2, gameObject, true);
                    }
                }
                else if (typeOfBoss == 33 && state.ToString() == "attack1")
                {
                    if (transform.position.x < _target.transform.position.x)
                    {
                        GameObject bullet = Instantiate(bulletDragon2, transform.position + new Vector3(4.3f, 2f, 0), Quaternion.identity);
                        bullet.transform.localScale = new Vector3(-1f, 1f, 1f);

                    }
                    else
                    {
                        Instantiate(bulletDragon2, transform.position + new Vector3(-4.3f, 2f, 0), Quaternion.identity);

                    }

                    // The dragon uses a fixed 5.2 reach rather than its 4-unit attack range, so
                    // the flame can still hit a target that has just stepped back out of range.
                    if (distance < 5.2f)
                    {
                        _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss, gameObject, true);
                    }
                }
            }

        }
        else if (e.ToString() == "skill")
        {
            // Skill events are the heavier hits: most types deal double damage or more here.
            if (typeOfBoss <= 28 && typeOfBoss != 26)
            {
                if (distance < distanceAttackNone)
                {
                    _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss * 2, gameObject, true);
                }
            }
            else if (typeOfBoss == 26)
            {
                if (distance < distanceAttackNone)
                {
                    // Type 26 adds the effect only for attack2 but deals triple damage on any
                    // skill event in range.
                    if (state.ToString() == "attack2")
                    {
                        Instantiate(effBoss2, _target.transform.position + new Vector3(0.4f, 1.5f, 0), Quaternion.identity);
                    }
                    _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss * 3, gameObject, true);
                }
            }
            else if (typeOfBoss == 29)
            {
                // attack2 spawns the witch's skill object at a fixed offset with double damage and
                // no added force; other animations fire the ordinary bolt at double damage.
                if (state.ToString() == "attack2")
                {
                    if (transform.position.x < _target.transform.position.x)
                    {
                        GameObject witchSkill = Instantiate(skillWitch, transform.position + new Vector3(0.6f, 1.2f, 0), Quaternion.identity);
                        witchSkill.transform.localScale = new Vector3(-1f, 1f, 1f);
                        witchSkill.GetComponent<ProjectileController>().damage = damageBoss * 2;
                        witchSkill.GetComponent<ProjectileController>().targetShoot = gameObject;
                    }
                    else
                    {
                        GameObject witchSkill = Instantiate(skillWitch, transform.position + new Vector3(-0.6f, 1.2f, 0), Quaternion.identity);
                        witchSkill.GetComponent<ProjectileController>().damage = damageBoss * 2;
                        witchSkill.GetComponent<ProjectileController>().targetShoot = gameObject;
                    }
                }
                else
                {
                    if (transform.position.x < _target.transform.position.x)
                    {
                        GameObject bullet1 = Instantiate(bulletWitch1, transform.position + new Vector3(0.5f, 1.2f, 0), Quaternion.identity);
                        bullet1.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 600f);
                        bullet1.GetComponent<ProjectileController>().damage = damageBoss * 2;
                        bullet1.GetComponent<ProjectileController>().targetShoot = gameObject;
                    }
                    else
                    {
                        GameObject bullet1 = Instantiate(bulletWitch1, transform.position + new Vector3(-0.5f, 1.2f, 0), Quaternion.identity);
                        bullet1.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 600f);
                        bullet1.GetComponent<ProjectileController>().damage = damageBoss * 2;
                        bullet1.GetComponent<ProjectileController>().targetShoot = gameObject;
                    }
                }
            }
            else if (typeOfBoss == 30)
            {
                if (state.ToString() == "attack2")
                {
                    // Drops skillBoss7 at the target's own x on the ground line y = -2.05, so it
                    // lands where the player stands whatever the distance.
                    GameObject boss7Skill = Instantiate(skillBoss7, new Vector3(_target.transform.position.x, -2.05f, 0), Quaternion.identity);
                    boss7Skill.GetComponent<ProjectileController>().damage = damageBoss * 2;
                    boss7Skill.GetComponent<ProjectileController>().targetShoot = gameObject;
                }
                else
                {
                    // Otherwise a slower wave (force 200, against 600 for the bolts) is launched
                    // three units ahead.
                    if (transform.position.x < _target.transform.position.x)
                    {
                        GameObject boss7Skill2 = Instantiate(skillBoss72, transform.position + new Vector3(3f, 0, 0), Quaternion.identity);
                        boss7Skill2.transform.localScale = new Vector3(-1f, 1f, 1f);
                        boss7Skill2.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 200f);
                        boss7Skill2.GetComponent<ProjectileController>().damage = damageBoss * 2;
                        boss7Skill2.GetComponent<ProjectileController>().targetShoot = gameObject;
                    }
                    else
                    {
                        GameObject boss7Skill2 = Instantiate(skillBoss72, transform.position + new Vector3(-3f, 0, 0), Quaternion.identity);
                        boss7Skill2.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 200f);
                        boss7Skill2.GetComponent<ProjectileController>().damage = damageBoss * 2;
                        boss7Skill2.GetComponent<ProjectileController>().targetShoot = gameObject;
                    }
                }
            }
            else if (typeOfBoss == 31)
            {
                if (distance < distanceAttackNone)
                {
                    // Type 31 scales by animation: attack2 ×1, attack1 ×2, attack3 ×3; base damage
                    // 40 gives 40, 80 and 120.
                    if (state.ToString() == "attack2")
                    {
                        _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss, gameObject, true);
                    }
                    else if (state.ToString() == "attack1")
                    {
                        _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss * 2, gameObject, true);
                    }
                    else if (state.ToString() == "attack3")
                    {
                        _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss * 3, gameObject, true);
                    }
                }
            }
            else if (typeOfBoss == 32)
            {
                if (state.ToString() == "attack2")
                {
                    if (transform.position.x < _target.transform.position.x)
                    {
                        GameObject boss9 = Instantiate(bulletBoss9, transform.position + new Vector3(0.6f, 1.2f, 0), Quaternion.identity);
                        boss9.transform.localScale = new Vector3(-1f, 1f, 1f);
                        boss9.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 600f);
                        // This projectile carries four times the boss damage, the largest
                        // multiplier in this handler.
                        boss9.GetComponent<ProjectileController>().damage = damageBoss * 4;
                        boss9.GetComponent<ProjectileController>().targetShoot = gameObject;
                    }
                    else
                    {
                        GameObject boss9 = Instantiate(bulletBoss9, transform.position + new Vector3(-0.6f, 1.2f, 0), Quaternion.identity);
                        boss9.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 600f);
                        boss9.GetComponent<ProjectileController>().damage = damageBoss * 4;
                        boss9.GetComponent<ProjectileController>().targetShoot = gameObject;
                    }
                }
                else
                {
                    if (distance < distanceAttackNone)
                    {
                        _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss * 2, gameObject, true);
                    }
                }
            }
            else if (typeOfBoss == 33)
            {
                // skill4x in range deals double and skill3 deals base damage; type 33's skill1
                // flame is handled in the "sound" branch below.
                if (state.ToString() == "skill4x")
                {
                    if (distance < distanceAttackNone)
                    {
                        _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss * 2, gameObject, true);
                    }
                }
                else if (state.ToString() == "skill3")
                {
                    if (distance < distanceAttackNone)
                    {
                        _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss, gameObject, true);
                    }
                }
            }
            else if (typeOfBoss == 34 || typeOfBoss == 35)
            {
                if (distance < distanceAttackNone)
                {
                    _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss * 2, gameObject, true);
                }
            }
            else if (typeOfBoss == 36)
            {
                // The lunge starts before the range check, and the check uses distance from the
                // last Update, taken before the push moved the boss.
                MoveBoss(550);
                if (distance < distanceAttackNone)
                {
                    _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss * 2, gameObject, true);
                }
            }
            else if (typeOfBoss == 37)
            {
                if (state.ToString() == "skill1")
                {
                    if (distance < distanceAttackNone)
                    {
                        _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss * 2, gameObject, true);
                    }
                }
                else if (state.ToString() == "skill3")
                {
                    if (distance < distanceAttackNone)
                    {
                        _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss * 3, gameObject, true);
                    }
                }
            }
            else if (typeOfBoss == 38)
            {
                if (state.ToString() == "skill1")
                {
                    // skill1 reaches half a unit past type 38's 5.5 range, so 6.0.
                    if (distance < distanceAttackNone + 0.5f)
                    {
                        _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss * 2, gameObject, true);
                    }
                }
                else if (state.ToString() == "skill3")
                {
                    if (distance < 7.5f)
                    {
                        // Integer division: damage 75 deals 37 here; skill4 below multiplies first
                        // and then halves, so 75 gives 225 / 2 = 112. Both reach 7.5 units.
                        _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss / 2, gameObject, true);
                    }
                }
                else if (state.ToString() == "skill4")
                {
                    if (distance < 7.5f)
                    {
                        _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss * 3 / 2, gameObject, true);
                    }
                }
            }
        }
        else if (e.ToString() == "sound")
        {
            // Type 33's skill1 uses the "sound" event to fire the same flame as its attack1, with
            // the same 5.2 reach.
            if (typeOfBoss == 33 && state.ToString() == "skill1")
            {
                if (transform.position.x < _target.transform.position.x)
                {
                    GameObject bullet = Instantiate(bulletDragon2, transform.position + new Vector3(4.3f, 2f, 0), Quaternion.identity);
                    bullet.transform.localScale = new Vector3(-1f, 1f, 1f);

                }
                else
                {
                    Instantiate(bulletDragon2, transform.position + new Vector3(-4.3f, 2f, 0), Quaternion.identity);

                }

                if (distance < 5.2f)
                {
                    _target.GetComponent<PlayerController>().get_HitEnemy(damageBoss, gameObject, true);
                }
            }
        }

    }

    /// <summary>
    /// Applies incoming damage. wayMove selects the kind of hit: only 1 can crit, any non-zero
    /// value adds blood, sound and a combo, 4 also knocks the boss back, and 0 (used by
    /// returnDamage) is a plain hit. Death handling runs once, guarded by isdeath; later calls
    /// still subtract health and shift the bar but skip the effects.
    /// </summary>
    public void Hit_Player(int damage, int wayMove)
    {
        if (GameManager.isCrit)
        {
            increaseCrit = 100;
        }
        else
        {
            increaseCrit = 0;
        }

        // Crit chance is CritPlayer percent, plus 100 when GameManager.isCrit is set. Example:
        // CritPlayer 25 gives a threshold of 75, so rolls 75–99 crit, 25 of 100 outcomes; with
        // isCrit the threshold is 0 or below, so every roll crits for double damage.
        if ((float)GameManager.CritPlayer + increaseCrit > 0 && wayMove == 1)
        {
            rdCrit = UnityEngine.Random.Range(0, 100);
            if (rdCrit >= 100f - ((float)GameManager.CritPlayer + increaseCrit))
            {
                currentDmg = damage * 2;
            }
            else
            {
                currentDmg = damage;
            }
        }
        else
        {
            currentDmg = damage;
        }
        HealthMaxBoss -= currentDmg;

        // Shifts the clipped bar left by the damage's share of starting health: 250 damage on 1000
        // starting health moves x by 0.25, so the full starting health moves it by 1.0.
        healthClipBoss.ClipRect = new Rect(healthClipBoss.ClipRect.x - (currentDmg / currentHealthBoss), 0, 1f, 1f);
        if (_target != null)
        {
            if (!isdeath)
            {
                // Lifesteal fires on the player for every hit while the bonus is positive,
                // reflected damage included.
                if ((int)GameManager.BonusLifesteal > 0)
                {
                    _target.GetComponent<PlayerController>().LifeSteal();
                }
                // Reflected damage (wayMove 0) skips blood, sound and combo but still shows the
                // floating number below.
                if (wayMove != 0)
                {
                    AudioController.Instance.SoundBlood();
                    _target.GetComponent<PlayerController>().InstanceCombo();
                    GameObject bloodEff = Instantiate(blood, transform.position + new Vector3(0, 1.2f, 0), blood.transform.rotation);
                    Destroy(bloodEff, 0.8f);
                }
                GameObject sysBlood = Instantiate(systemBlood, transform.position + new Vector3(0, 2.5f, 0), Quaternion.identity);
                // The floating number shows the post-crit damage as a negative value.
                sysBlood.GetComponent<TextmeshBlood>().Blood = -currentDmg;
            }
        }
        if (HealthMaxBoss <= 0)
        {
            // First fatal hit only: flags the win, bumps the two counters, hides the bar and
            // starts drops, ragdoll and fade.
            if (!isdeath)
            {
                isdeath = true;
                GameManager.isWin = true;
                GameManager.MaxClip[2] += 1;
                GameManager.MaxClipDaily[0] += 1;
                barHealth.SetActive(false);
                // Replacing the track-0 animation with stand stops any attack in progress, so its
                // remaining events no longer reach ActiveSkill.
                GetComponent<SkeletonAnimation>().state.SetAnimation(0, AnimationName[2], true);
                // Big bosses drop 20 coins, four items and a jewel on rolls 0–19 (20%); others
                // drop 20 coins, two items and a jewel on rolls 0–29 (30%).
                if (isBigBoss)
                {
                    StartCoroutine(InstanceCoinDrop());
                    StartCoroutine(InstanceItemSLL());
                    int rdJewel = UnityEngine.Random.Range(0, 100);
                    if (rdJewel < 20)
                    {
                        InstanceJewels();
                    }
                }
                else
                {
                    StartCoroutine(InstanceCoinDrop());
                    StartCoroutine(InstanceItem());
                    int rdJewel = UnityEngine.Random.Range(0, 100);
                    if (rdJewel < 30)
                    {
                        InstanceJewels();
                    }
                }
                // Disabling the collider stops further contacts; Destroy takes effect at the end
                // of the frame, so the Rigidbody2D is still reachable below.
                GetComponent<Collider2D>().enabled = false;
                Destroy(GetComponent<Rigidbody2D>());
                if (_target != null)
                {
                    // Types other than 24, 30 and 34 and above use the explosion ragdoll, told
                    // which side to fly toward; the rest use the skeleton ragdoll with gravity and
                    // a random launch.
                    if (typeOfBoss != 24 && typeOfBoss != 30 && typeOfBoss < 34)
                    {
                        if (transform.position.x < _target.transform.position.x)
                        {
                            GetComponent<Spine.Unity.Modules.ExplosionRagdoll2D>().isLeft = true;
                        }
                        else
                        {
                            GetComponent<Spine.Unity.Modules.ExplosionRagdoll2D>().isLeft = false;
                        }
                        GetComponent<Rigidbody2D>().isKinematic = true;
                        GetComponent<Spine.Unity.Modules.ExplosionRagdoll2D>().Apply();
                    }
                    else
                    {
                        GetComponent<Spine.Unity.Modules.SkeletonRagdoll2D>().Apply();
                        GetComponent<Spine.Unity.Modules.SkeletonRagdoll2D>().gravityScale = 1f;
                        if (transform.position.x < _target.transform.position.x)
                        {
                            // The push points up and away from the target: a boss left of the
                            // target gets (-0.7, 1.3) times a random 10000–10999.
                            GetComponent<Spine.Unity.Modules.SkeletonRagdoll2D>().RootRigidbody.AddForce(new Vector2(-0.7f, 1.3f) * UnityEngine.Random.Range(10000, 11000));
                        }
                        else
                        {
                            GetComponent<Spine.Unity.Modules.SkeletonRagdoll2D>().RootRigidbody.AddForce(new Vector2(0.7f, 1.3f) * UnityEngine.Random.Range(10000, 11000));
                        }
                    }

                }

                // The fade starts 1.5 s after death.
                Invoke("changeColor", 1.5f);
                if(EnemyKilled != null)
                    EnemyKilled(this, EventArgs.Empty);
            }


        }
        // Knockback for wayMove 4: the boss slides to six units from the target on its current
        // side over 0.55 s; with the target at x = 10 and the boss at 12, it moves to 16.
        if (!isdeath && wayMove == 4)
        {
            if (_target != null)
            {
                if (transform.position.x < _target.transform.position.x)
                {
                    transform.DOMoveX(_target.transform.position.x - 6f, 0.55f).SetEase(Ease.Linear);
                }
                else
                {
                    transform.DOMoveX(_target.transform.position.x + 6f, 0.55f).SetEase(Ease.Linear);
                }
            }
        }
    }

    /// <summary>
    /// Fades the skeleton by 0.05 alpha every 0.1 s, then destroys the boss and removes it from
    /// GameManager.AllEnemy once alpha drops below zero; from full opacity that takes about 21
    /// steps, roughly 2 s after the 1.5 s delay.
    /// </summary>
    void changeColor()
    {

        skeletonAnimationBoss.skeleton.a -= 0.05f;
        Invoke("changeColor", 0.1f);
        if (skeletonAnimationBoss.skeleton.a < 0)
        {

            Destroy(gameObject);
            GameManager.AllEnemy.Remove(gameObject);
        }
    }

    /// <summary>
    /// Turns the boss toward the target before each attack, along with AnimBullet for 33, 37 and
    /// 38, the types that drive it; walking is blocked while in range, so this is the only turning
    /// then.
    /// </summary>
    void FlipBoss()
    {
        if (transform.position.x < _target.transform.position.x)
        {
            skeletonAnimationBoss.skeleton.flipX = true;
            if (typeOfBoss == 33 || typeOfBoss == 37 || typeOfBoss == 38)
            {
                AnimBullet.skeleton.flipX = true;
            }
        }
        else
        {
            skeletonAnimationBoss.skeleton.flipX = false;
            if (typeOfBoss == 33 || typeOfBoss == 37 || typeOfBoss == 38)
            {
                AnimBullet.skeleton.flipX = false;
            }
        }

    }

    /// <summary>
    /// Spawns 20 coins 0.5 above the boss, each with an upward push of x −152 to 152 and y 570 to
    /// 760; the 0.005 s wait is shorter than a frame, so about one coin appears per frame.
    /// </summary>
    IEnumerator InstanceCoinDrop()
    {
        Vector3 posInstance = transform.position + new Vector3(0f, 0.5f, 0f);
        for (int i = 0; i < 20; i++)
        {
            GameObject coinDrop = Instantiate(coin, posInstance, Quaternion.identity);
            coinDrop.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-0.4f, 0.4f), UnityEngine.Random.Range(1.5f, 2f)) * 380);
            yield return new WaitForSeconds(0.005f);
        }
    }

    /// <summary>
    /// Two items, each with a random type 0–4 (the integer Range excludes 5), pushed up and outward
    /// with x ±315 and y 675 to 900.
    /// </summary>
    IEnumerator InstanceItem()
    {
        for (int i = 0; i < 2; i++)
        {
            GameObject item = Instantiate(ItemDrop, transform.position + new Vector3(0f, 0.8f, 0f), Quaternion.identity);
            int type = UnityEngine.Random.Range(0, 5);
            item.GetComponent<ItemDropController>().typesItemDrop = type;
            item.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-0.7f, 0.7f), UnityEngine.Random.Range(1.5f, 2f)) * 450);
            yield return new WaitForSeconds(0.005f);
        }
    }

    /// <summary>
    /// Big-boss version with four items; spawn point, types and push are the same.
    /// </summary>
    IEnumerator InstanceItemSLL()
    {
        for (int i = 0; i < 4; i++)
        {
            GameObject item = Instantiate(ItemDrop, transform.position + new Vector3(0f, 0.8f, 0f), Quaternion.identity);
            int type = UnityEngine.Random.Range(0, 5);
            item.GetComponent<ItemDropController>().typesItemDrop = type;
            item.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-0.7f, 0.7f), UnityEngine.Random.Range(1.5f, 2f)) * 450);
            yield return new WaitForSeconds(0.005f);
        }
    }

    /// <summary>
    /// One jewel of type 0–3, given the same push range as a coin.
    /// </summary>
    void InstanceJewels()
    {
        GameObject jewel = Instantiate(Jewels, transform.position + new Vector3(0f, 0.8f, 0f), Quaternion.identity);
        int type = UnityEngine.Random.Range(0, 4);
        jewel.GetComponent<JewelDropController>().typeOfItem = type;
        jewel.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-0.4f, 0.4f), UnityEngine.Random.Range(1.5f, 2f)) * 380);
    }

    /// <summary>
    /// Takes reflected damage with a floor of 50, so 30 becomes 50 and 80 stays 80; wayMove 0 means
    /// no crit, no blood or combo and no knockback.
    /// </summary>
    public void returnDamage(int currentDame)
    {
        if (currentDame < 50)
        {
            currentDame = 50;
        }
        Hit_Player(currentDame, 0);
    }
}

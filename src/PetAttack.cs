/*
 * Drives a pet's Spine skeleton: it takes a target from GameManager.AllEnemy, walks toward it at 2
 * units per second and, within 2.5 units, attacks once more than two seconds have passed since the
 * last completed attack, standing otherwise. Spine callbacks close the loop: "hit" and "skill"
 * events deal damage to enemies in range on the facing side, and completion of an attack resets
 * the timer and flags and picks the next attack at random. While GameManager.Stop is set it plays
 * "attack2" instead.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class PetAttack : MonoBehaviour
{
  /// <summary>
  /// Shared by Update (horizontal gap to the target), FindTarget and AttackNone (3D distance), each
  /// overwriting it.
  /// </summary>
  private float distance;
  private float distance1;
  /// <summary>
  /// Set by FlipMove; AttackNone hits only on this side.
  /// </summary>
  bool isright;
  bool isattack;
  bool isAttacking;
  bool isComplete = true;
  bool isHave;
  GameObject _target;
  /// <summary>
  /// Seconds since the last completed attack, reset in AnimationComplete.
  /// </summary>
  float currentTime;
  SkeletonAnimation skeletonAnimationHead;
  int damage;
  int countAttack;
  // Use this for initialization
  void Start()
  {
    skeletonAnimationHead = GetComponent<SkeletonAnimation>();
    // Returning to the setup pose at each animation start keeps bones keyed by the previous
    // animation from lingering.
    skeletonAnimationHead.state.Start += delegate (Spine.AnimationState state, int trackIndex)
    {
      skeletonAnimationHead.skeleton.SetToSetupPose();
    };
    skeletonAnimationHead.state.Complete += AnimationComplete;
    skeletonAnimationHead.state.Event += ActiveSkill;
    // Integer maths, multiplication first; only pet slot 2 is used. Example: DamagePlayer 500 with
    // an increase of 40 gives 1000 + 20000 / 100 = 1200.
    damage = 1000 + GameManager.DamagePlayer * GameManager.IncreasePet[2][GameManager.levelPets[2]] / 100;
  }

  // Update is called once per frame
  void Update()
  {
    // Unity's null check also treats a destroyed target as null; isHave stays false on the frame a
    // target is found, so the pet stands until the next frame.
    if (_target == null)
    {
      FindTarget();
      isHave = false;
    }
    else
    {
      distance = Mathf.Abs(transform.position.x - _target.transform.position.x);
      isHave = true;
    }
    currentTime += Time.deltaTime;
    if (isHave == true)
    {
      if (GameManager.Stop == false)
      {
        if (isattack == false)
        {
          if (isComplete == true)
          {
            if (isAttacking == false)
            {
              if (transform.position.x < _target.transform.position.x)
              {
                transform.Translate(Vector2.right * 2 * Time.deltaTime);
                skeletonAnimationHead.skeleton.flipX = true;

                SetAnim("move", true);
              }
              else
              {
                transform.Translate(-Vector2.right * 2 * Time.deltaTime);
                skeletonAnimationHead.skeleton.flipX = false;

                SetAnim("move", true);
              }
            }
          }
        }
        // Inside 2.5 units it faces the target and stands until currentTime passes 2, then plays
        // attack1 or attack3 by countAttack.
        if ((distance < 2.5) && _target != null)
        {
          if (isComplete == true)
          {
            isattack = true;
            isAttacking = true;
            FlipMove();

            if (currentTime > 2)
            {
              if (countAttack == 0)
              {
                SetAnim("attack1", false);
              }
              else
              {
                SetAnim("attack3", false);
              }
            }
            else if (currentTime < 2)
            {
              isAttacking = true;
              SetAnim("stand", true);
            }
          }
        }

        if (distance > 2.5 && _target != null)
        {
          isattack = false;
          isAttacking = false;
        }
      }
      else
      {
        // SetAnim skips an animation already playing, so this is not restarted every frame.
        SetAnim("attack2", false);
      }
    }
    else
    {
      SetAnim("stand", true);
    }
  }
  /// <summary>
  /// Takes the last enemy in list order within 60 horizontal units, not the nearest; with none in
  /// range _target stays null.
  /// </summary>
  void FindTarget()
  {
    for (int i = 0; i < GameManager.AllEnemy.Count; i++)
    {
      distance = Mathf.Abs(transform.position.x - GameManager.AllEnemy[i].transform.position.x);
      if (distance < 60)
      {
        _target = GameManager.AllEnemy[i];
      }
    }
  }
  /// <summary>
  /// Comparing the current name first lets per-frame calls leave a running animation alone.
  /// </summary>
  void SetAnim(string nameAnim, bool loop)
  {
    if (skeletonAnimationHead.AnimationName != nameAnim)
      skeletonAnimationHead.state.SetAnimation(0, nameAnim, loop);
  }

  void FlipMove()
  {
    if (transform.position.x < _target.transform.position.x)
    {
      isright = true;
      skeletonAnimationHead.skeleton.flipX = true;
    }
    else
    {
      isright = false;
      skeletonAnimationHead.skeleton.flipX = false;
    }
  }

  void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
  {
    if (e.ToString() == "hit")
    {
      AttackNone(1, damage);
    }
    else if (e.ToString() == "skill")
    {
      AttackNone(1, damage * 2);
    }
  }
  /// <summary>
  /// Only completions other than move, stand and attack2 count as a finished attack; the next
  /// attack is attack1 or attack3 with even odds.
  /// </summary>
  void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
  {
    if (state.ToString() != "move" && state.ToString() != "stand" && state.ToString() != "attack2")
    {
      currentTime = 0;
      isAttacking = false;
      isattack = false;
      isComplete = true;

      if (Random.Range(0, 2) < 1)
      {
        countAttack = 0;
      }
      else
      {
        countAttack = 1;
      }
    }
  }
  /// <summary>
  /// Rolls damage uniformly between 80% and 100% and truncates it, so 1200 gives 960 to 1200; the
  /// parameter shadows the field, leaving it unchanged. Tagged "Enemy" targets take wayattack,
  /// others go to BossController with 1.
  /// </summary>
  void AttackNone(int wayattack, int damage)
  {
    float Max = damage;
    float randomValue = Random.Range(0.8f * Max, Max);
    damage = (int)randomValue;

    for (int i = 0; i < GameManager.AllEnemy.Count; i++) //quets danh sach quai can danh
    {
      if (GameManager.AllEnemy[i]) //neu trong danh sach ton tai doi tuong
      {
        distance = Vector3.Distance(transform.position, GameManager.AllEnemy[i].transform.position);
        if (distance < 2.5)
        {
          if (GameManager.AllEnemy[i].transform.position.x < transform.position.x && isright == false) //neu doi tuong ben trai nhan vat:  giam mau no va chuyen trang thai bi danho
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
          else if (GameManager.AllEnemy[i].transform.position.x >= transform.position.x && isright == true) //neu doi tuong ben phai nhan vat:  giam mau no va chuyen trang thai bi danho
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
}

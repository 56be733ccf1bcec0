/*
 * Drives one networked fighter in a Photon arena match. Every client runs a copy, but only the
 * owning copy reads input, moves its Rigidbody2D, deals damage and lowers its own health. Input
 * handlers set state flags, and Update turns those flags into a requested Spine animation name.
 * OnPhotonSerializeView streams that name, the facing and the stats, so SetAnimNet plays the same
 * animation on every copy. Spine events from those animations reach ActiveSkill, which picks a hit
 * routine or projectile by weapon index and animation name. Animation completion or landing calls
 * CheckFinish to clear the flags, and hits on players travel as an RPC that every copy runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using Spine.Unity.AttachmentTools;


public class PlayerPVP : Photon.MonoBehaviour, IPunObservable
{
    /// <summary>
    /// First SkeletonAnimation among the children, fetched in OnPlayer. SetAnim reads it without a
    /// null check, so OnPlayer must have run before Update's owner branch; Start does this before
    /// isActive becomes true.
    /// </summary>
    SkeletonAnimation skeletonAnimationHead;
    /// <summary>
    /// Joystick direction: 1 moves right, 0 moves left, -1 stands still. OnMoveJoy sets it and
    /// OnStopPlayer resets it.
    /// </summary>
    int Run = -1;
     /// <summary>
     /// Number of "chuyen" events received in the current combo. Update uses it to choose attack2,
     /// attack3 or attack4, and CheckFinish resets it to 0.
     /// </summary>
     int numberAttack = 0;
    /// <summary>
    /// Facing direction, used by every directional hit and projectile. It is also streamed, so
    /// remote copies aim their visual effects the same way.
    /// </summary>
    bool isright = true;
    /// <summary>
    /// isAttack is raised by OnclickAttack until CheckFinish. isAttacking is raised only for the
    /// running attack, which keeps Update out of the attack branch until the animation completes.
    /// </summary>
    bool isAttack = false;
    bool isAttacking = false;
    bool isDeath = false;
    /// <summary>
    /// Raised by the Spine event of the same name. With isComplete false after a further click, it
    /// lets the next combo step start.
    /// </summary>
    bool chuyen = false;
    /// <summary>
    /// isJump spans the whole jump. isJumping is the short window opened by CanAttackJump in which
    /// an attack turns into jumpAtt.
    /// </summary>
    bool isJump = false;
    bool isJumping = false;
    /// <summary>
    /// Limits MovePlayer to one impulse per action. The "chuyen" event and CheckFinish lower it
    /// again.
    /// </summary>
    bool isMove = false;
    /// <summary>
    /// Becomes true once movement input has lasted more than one second. An attack started while it
    /// is set becomes runAtt.
    /// </summary>
    bool isRun = false;
    /// <summary>
    /// isSkill1 to isSkill3 mark the running skill. isSkill22 and isSkill33 additionally freeze
    /// joystick movement during skills 2 and 3, except for the weapons exempted in OnclickSkill2
    /// and OnclickSkill3.
    /// </summary>
    bool isSkill1 = false;
    bool isSkill2 = false;
    bool isSkill3 = false;
    bool isSkill22 = false;
    bool isSkill33 = false;
    /// <summary>
    /// False means a click is waiting to be turned into an animation. The jump branch also clears
    /// it so the upward force is applied only once.
    /// </summary>
    bool isComplete = true;
    /// <summary>
    /// Seconds still shown on the jump cooldown label. countdown counts it down from 5 and restores
    /// it to 5.
    /// </summary>
    int countdownJump = 5;
    /// <summary>
    /// Per-skill label counters, each reset to that weapon's cooldown plus one. The extra one is
    /// consumed by the first decrement before anything is displayed.
    /// </summary>
    int countdownSkill1 = 5;
    int countdownSkill2 = 5;
    int countdownSkill3 = 5;
    /// <summary>
    /// Seconds of continuous movement input, accumulated in Update. It is reset by OnStopPlayer and
    /// by running and jumping attacks.
    /// </summary>
    float current_time = 0f;
    /// <summary>
    /// Damage base of the last roll. changeDamage rerolls it between 80 and 100 percent of
    /// randomDamage, so its value drifts between attacks.
    /// </summary>
    int damagePlayer;
    /// <summary>
    /// Divisor on incoming damage. IncreaseDefense sets it to 2 for 15 seconds, halving hits, and
    /// then restores 1.
    /// </summary>
    int NumberDef = 1;
    /// <summary>
    /// Index 0 to 11 into the per-weapon tables and the pla objects. Start sets 12 before the first
    /// OnPlayer so that call always sees a change and equips wearPVP[0].
    /// </summary>
    int typeOfWeapon;
    RaycastHit2D hit2D;
    /// <summary>
    /// Scratch value shared by all the area-hit loops. Each loop overwrites it for every target
    /// before comparing it with a radius.
    /// </summary>
    float distance;
    //Animation UpDown Spine
    string _animName = string.Empty;
    //Attack Two Register
    float []indexDistance = new float[12] {2.2f, 2.9f, 2.7f, 3.5f, 3.5f, 6.0f, 3.6f, 3f, 3.6f, 4.5f, 3.6f, 5.6f };
    /// <summary>
    /// Per-weapon cooldowns in seconds, indexed by typeOfWeapon, one table for each skill slot.
    /// Weapon 0 has 0 for skill 3, and its third button is kept disabled by SetSkillPlayerOFF.
    /// </summary>
    float[] timeCDskill1 = new float[12] { 8f, 8f, 18f, 18f, 15f, 15f, 18f, 18f, 15f, 8f, 15f, 15f };
    float[] timeCDskill2 = new float[12] { 18f, 18f, 30f, 12f, 24f, 24f, 8f, 8f, 35f, 24f, 30f, 18f };
    float[] timeCDskill3 = new float[12] { 0f, 24f, 30f, 30f, 35f, 35f, 30f, 35f, 24f, 35f, 24f, 30f };
    //PK
    int[] wearPVP = new int[7] {0,-1,-1,-1,-1,-1,-1};
    //speed Run
    float speedRunPlayer;
    float speedWalkPlayer;
    //Health
    public float HealthMaxPlayer;
    /// <summary>
    /// HealthMaxPlayer, the public field above, holds the remaining health that hits subtract from.
    /// This field is the ceiling it is measured against and healed up to, for example a remaining
    /// 6000 of 12000 draws the bar half full.
    /// </summary>
    float currentHealthMaxPlayer;
    float currHealthPlayer;
    /// <summary>
    /// Armor points turned into the damage factor rateArmor = 100 / (100 + armor). With 0 armor the
    /// factor is 1, and with 50 armor it is about 0.667.
    /// </summary>
    int armor = 0;
    float crit;
    float rateArmor;
    //Skill Playery
    public GameObject[] Boxskill;
    /// <summary>
    /// NumberCD, layerMaskBlack, Boxskill and texhMeshNumberCountdown share indexes: 0 is the jump
    /// button and 1 to 3 are the skill buttons.
    /// </summary>
    public GameObject[] NumberCD;
    public GameObject skillSword;
    public GameObject Bow;
    public tk2dTextMesh[] texhMeshNumberCountdown;
    public tk2dClippedSprite HealthClipPlayer;
    public GameObject EffBlade;
    public GameObject skill1Mage;
    public GameObject skill2Mage;
    public GameObject skillHammer;
    public GameObject S1Bow, S2Bow, S3Bow, BowSpecial, Tornado;
    /// <summary>
    /// Reach of plain attacks. OnPlayer copies it from indexDistance for the equipped weapon, for
    /// example 2.2 for weapon 0 or 6.0 for weapon 5.
    /// </summary>
    float distanceCanAttackAll;
    /// <summary>
    /// Spawn points taken from the weapon's BowPlayer component, and only when weapon 4 or 5 is
    /// equipped. Projectile code for those weapons relies on them having been set.
    /// </summary>
    Transform attack;
    Transform attackBow;
    Transform skillBow;
    int previousWeapon;

    public GameObject CMR;
    public GameObject lightThumb;
    /// <summary>
    /// Counts weapon switches. The first switch has nothing to hide, so OnPlayer skips deactivating
    /// the previous model while this is still 0.
    /// </summary>
    int weaponsShown = 0;
    public GameObject EffDualBlade, blood, systemBlood, LockSkill, HPBAR;
    /// <summary>
    /// Object taken from weapon 2's BowPlayer. OnclickSkill2 hides it for that weapon's skill 2,
    /// and CheckFinish shows it again.
    /// </summary>
    GameObject Special;
    public GameObject btnAtk, _prefabcombo, systemJoytick;
    public Transform pointIntanceCombo;
    GameObject lk;
    public GameObject[] layerMaskBlack;
    int currentDmg;
    /// <summary>
    /// Unrolled damage that changeDamage rolls from. SetDataPlayerAgain and incoming stream data
    /// refresh it from damagePlayer.
    /// </summary>
    float randomDamage;
    int crrArmor;
    public GameObject Shield;
    public int typeOFPlayer;
    public GameObject _vip, _effectSet;
    SkeletonDataAsset SDAWeapon;
    /// <summary>
    /// Keeps Update idle until Start has set up the skeleton and equipment.
    /// </summary>
    bool isActive;
    /// <summary>
    /// One child object per weapon index, 0 to 11. Only the equipped one is active.
    /// </summary>
    public GameObject[] pla;
    public GameObject _UIArena;
    public GameObject Flag;
    public TextMesh TextMeshMyname;
    public tk2dSprite emo;
    //Change Emotions 
    string[] nameEmotions = new string[23] { "ah", "beat_brick", "beated", "beauty", "big_smile", "boss", "burn_joss_stick", "choler", "cry", "dribble", "extreme_sexy_girl", "go", "oh", "ops", "sad", "sexy_girl", "shame", "sure", "surrender", "sweet_kiss", "too_sad", "waaaht", "what"};
    /// <summary>
    /// Holds the hide-emotion routine so SetEmoNet can stop the previous one before starting a
    /// fresh three-second timer. Start creates it without starting it, so the first StopCoroutine
    /// has a valid reference.
    /// </summary>
    System.Collections.IEnumerator coroutine;

    //Levelup
    bool _isLoop = false;
    /// <summary>
    /// Base bonus per equipment type, selected by `type`. Each row has three columns used by
    /// SetDataPlayerAgain: index 0 is damage, 1 is armor and 2 is health.
    /// </summary>
    float[][] InfoStart = new float[][] {new float[3] {50f, 0f, 0f}, new float[3] {0f, 8f, 300f}, new float[3] {0f, 5f, 500f}, new float[3] {0f, 10f, 0f}, new float[3] {0f, 0f, 700f} };
    /// <summary>
    /// Bonus currently applied for each equipment type, in the same layout as InfoStart. Keeping it
    /// lets SetDataPlayerAgain remove the old bonus before adding the new one.
    /// </summary>
    float[][] DesInfo = new float[][] {new float[3] {0f,0f,0f}, new float[3] {0f,0f,0f}, new float[3] {0f,0f,0f}, new float[3] {0f,0f,0f}, new float[3] {0f,0f,0f} };
    /// <summary>
    /// Skeleton mirror flag that SetAnimNet applies each frame. It is true when facing left and is
    /// also streamed to remote copies.
    /// </summary>
    bool isFlip = false;
    int levelID;
    int type;
    /// <summary>
    /// Multiplier by item color, indexed by colorItem, so colorItem must be 0 to 4. For example,
    /// color 3 scales a bonus by 1.5.
    /// </summary>
    float[] rateColor = new float[5] {1,1.1f,1.3f,1.5f,1.7f};
    int colorItem;
    /// <summary>
    /// Combo counter object currently on screen. InstanceCombo replaces it, and DestroyCombo
    /// removes it after two quiet seconds.
    /// </summary>
    GameObject cb;
    //Buff
    bool isCritttt;
    int increaseCrit;

    //Function
    public void Start()
    {
        // Stats are set first while typeOfWeapon still holds its default 0, so the reach starts as
        // indexDistance[0]. OnPlayer later overwrites the reach for the real weapon.
        SetDataPlayer();
        if (photonView.isMine)
        {
            // Only the owning copy registers with the arena UI. Flag, name and VIP state are sent
            // as buffered RPCs, so players who join later also receive them.
            GameObject.FindGameObjectWithTag("UIArena").GetComponent<UIArena>().SetDataPlayer(this);
            photonView.RPC("SetFlagAndName", PhotonTargets.AllBuffered, GameManager.MyCountry, GameManager.Myname);
            photonView.RPC("CheckVip", PhotonTargets.AllBuffered, (int)GameManager.key_VIP, SystemBagController._isFull);
        }
        else
        {
            // A copy owned by another client becomes a target. It is added to the shared enemy
            // list that the hit loops scan, tagged so those loops route hits to get_HitPlayerPVP,
            // and given no gravity and a solid collider.
            GameManager.AllEnemy.Add(gameObject);
            gameObject.tag = "PlayerPVP";
            gameObject.layer = LayerMask.NameToLayer("Enemy");
            GetComponent<Rigidbody2D>().gravityScale = 0;
            GetComponent<BoxCollider2D>().isTrigger = false;
        }
        // Forces the first OnPlayer call to see a change from the starting wearPVP[0] of 0, so a
        // weapon model gets shown and the skeleton events get subscribed.
        typeOfWeapon = 12;
        OnPlayer();
        coroutine = ChangeEmotions();
        isActive = true;
    }
    public void SetEmoLocal(int id)
    {
        // Goes to all copies, including this one, so every player sees the same emotion.
        photonView.RPC("SetEmoNet", PhotonTargets.All, id);
    }
    [PunRPC]
    void SetEmoNet(int id)
    {
        // Ignores ids outside the 23 sprite names.
        if (id < 0 || id >= nameEmotions.Length)
            return;
        // Restarts the three-second timer, so a second emotion shown quickly stays up for its own
        // full three seconds.
        StopCoroutine(coroutine);
        coroutine = ChangeEmotions();
        StartCoroutine(coroutine);
        emo.gameObject.SetActive(true);
        emo.SetSprite(nameEmotions[id]);
    }
    [PunRPC]
    void CheckVip(int keyVip, bool isFull)
    {
        // Key 0 hides the VIP mark, and any other value shows it. The full-set effect follows
        // isFull.
        if (keyVip == 0)
            _vip.SetActive(false);
        else
            _vip.SetActive(true);
        if (isFull)
        {
            _effectSet.SetActive(true);
        }
        else
        {
            _effectSet.SetActive(false);
        }
    }
    [PunRPC]
    void SetFlagAndName(string country, string _name)
    {
        // Received from the owner through a buffered RPC, so each copy shows that player's country
        // flag and name.
        Flag.GetComponent<FlagsController>().GetFlag(country, "Layer1", 1, new Vector3(0.5f, 0.5f, 0.5f));
        TextMeshMyname.text = _name;
    }
    public void ChangeWeaponOL(int _value, int _index, bool isWeapon, int _color)
    {
        // Only the owner sends equipment changes. It stores level, slot and color for
        // SetDataPlayerAgain and broadcasts the change as a buffered RPC. The recalculation runs
        // after the RPC call, so the new bonus uses the values just stored.
        if (photonView.isMine)
        {
            levelID = _value;
            type = _index;
            colorItem = _color;
            photonView.RPC("ChangeWeaponOFF", PhotonTargets.AllBuffered, _value, _index, isWeapon, _color);
            SetDataPlayerAgain();
        }
    }
    [PunRPC]
    void ChangeWeaponOFF(int _value,int _index, bool isWeapon, int _color)
    {
        // Rejects slot indexes outside wearPVP's seven entries. For slot 0, the weapon slot, it
        // also rejects values that cannot index the twelve-entry weapon tables.
        if (_index < 0 || _index >= wearPVP.Length)
            return;
        if (_index == 0 && (_value < 0 || _value >= indexDistance.Length))
            return;
        // Slot 0 holds the weapon index and the other slots hold clothing ids, with -1 meaning
        // nothing worn.
        wearPVP[_index] = _value;
        if (isWeapon)
        {
            // DisPlayer removes the skeleton event handlers before OnPlayer adds them again, so a
            // weapon change does not leave duplicate subscriptions.
            DisPlayer();
            OnPlayer();
        }
        else
        {
            // For clothing, the current wearPVP array is handed to the child ClothesPVP, which
            // redresses the model.
            if (this.gameObject.GetComponentInChildren<ClothesPVP>() != null)
            {
                this.gameObject.GetComponentInChildren<ClothesPVP>().wearPVP = wearPVP;
                this.gameObject.GetComponentInChildren<ClothesPVP>().ChangeClothes();
            }
        }
    }
    IEnumerator ChangeEmotions()
    {
        // Hides the emotion sprite three seconds after it was shown unless SetEmoNet restarts the
        // timer.
        yield return new WaitForSeconds(3f);
        emo.gameObject.SetActive(false);
    }
    public void OnPlayer()
    {
        // Acts only when the weapon slot differs from the equipped weapon, so repeated calls with
        // the same weapon change nothing.
        if (wearPVP[0] != typeOfWeapon)
        {
            previousWeapon = typeOfWeapon;
            typeOfWeapon = wearPVP[0];
            // Reach comes from the per-weapon table, for example 3.5 for weapons 3 and 4.
            distanceCanAttackAll = indexDistance[typeOfWeapon];

            // Hides the old model only after the first switch, and only when the old index is a
            // real weapon below 12.
            if (weaponsShown != 0 && previousWeapon < 12)
                pla[previousWeapon].SetActive(false);
            weaponsShown++;
            pla[typeOfWeapon].SetActive(true);
            // Weapons 5, 4 and 2 have extra spawn points or objects on their models that the skill
            // code later uses.
            if (typeOfWeapon == 5)
            {
                attackBow = pla[5].GetComponent<BowPlayer>().attackBow;
                skillBow = pla[5].GetComponent<BowPlayer>().skillBow;
            }
            else if (typeOfWeapon == 4)
            {
                attack = pla[4].GetComponent<BowPlayer>().attack;
            }
            else if (typeOfWeapon == 2)
            {
                Special = pla[2].GetComponent<BowPlayer>().Special;
            }

            speedRunPlayer = 5f;
            speedWalkPlayer = 3.2f;
            // The skeleton is looked up again because the active child has changed. The completion
            // and event handlers are attached to it, and DisPlayer detaches them on the next
            // switch.
            skeletonAnimationHead = GetComponentInChildren<SkeletonAnimation>();
            skeletonAnimationHead.state.Complete += AnimationComplete;
            skeletonAnimationHead.state.Event += ActiveSkill;

            if (photonView.isMine)
            {
                // Clears the cooldown displays of skills 1 to 3 and stops running label
                // countdowns. The counters are then reloaded for the new weapon, for example 8 + 1
                // = 9 for weapon 0's skill 1.
                for (int i = 1; i < 4; i++)
                {
                    NumberCD[i].SetActive(false);
                    layerMaskBlack[i].SetActive(false);
                }
                CancelInvoke("countdown1");
                CancelInvoke("countdown2");
                CancelInvoke("countdown3");
                countdownSkill1 = (int)timeCDskill1[typeOfWeapon] + 1;
                countdownSkill2 = (int)timeCDskill2[typeOfWeapon] + 1;
                countdownSkill3 = (int)timeCDskill3[typeOfWeapon] + 1;
                SetSkillPlayerOFF();
            }
            // Weapon 0 skips the weapon visual swap. Clothing is reapplied for every weapon.
            if (typeOfWeapon != 0)
            {
                GetComponentInChildren<WeaponPVP>().ChangeWeapon();
            }
            GetComponentInChildren<ClothesPVP>().wearPVP = wearPVP;
            GetComponentInChildren<ClothesPVP>().ChangeClothes();
        }
    }
    public void DisPlayer()
    {
        // The handlers are detached only when a weapon change is pending, which matches when
        // OnPlayer reattaches them.
        if(wearPVP[0] != typeOfWeapon)
        {
            if(skeletonAnimationHead != null)
            {
                skeletonAnimationHead.state.Complete -= AnimationComplete;
                skeletonAnimationHead.state.Event -= ActiveSkill;
            }
        }
    }
    void SetDataPlayer()
    {
        // Owner-only base stats: 150 damage, no armor and 12000 health. With 0 armor, rateArmor is
        // 100 / 100 = 1.
        if (photonView.isMine)
        {
            distanceCanAttackAll = indexDistance[typeOfWeapon];
            damagePlayer = 150;
            armor = 0;
            HealthMaxPlayer = 6 * 2000;
            crrArmor = armor;
            currHealthPlayer = HealthMaxPlayer;
            currentHealthMaxPlayer = HealthMaxPlayer;
            randomDamage = damagePlayer;
            rateArmor = 100f / (100 + armor);
        }
    }
    void SetDataPlayerAgain()
    {
        // Stores the current health percentage so the new maximum can keep it. For example, 6000
        // of 12000 gives 50.
        float rateHealth = (HealthMaxPlayer / currentHealthMaxPlayer) * 100;
        // Reads the bonus last applied for this equipment type so it can be swapped out instead of
        // stacking.
        float _health = DesInfo[type][2];
        int _armor = (int)DesInfo[type][1];
        int _dame = (int)DesInfo[type][0];
        for (int i = 0; i < 3; i++)
        {
            // New bonus = 1.2^level × base × color factor, truncated. For type 0 at level 2 with
            // color 1: 1.44 × 50 × 1.1 = 79.2, giving 79 damage.
            DesInfo[type][i] = (int)(Mathf.Pow(1.2f, levelID) * InfoStart[type][i] * rateColor[colorItem]);
        }
        // Replaces the old bonus with the new one. With an old damage bonus of 0, damage 150
        // becomes 229 in the example above.
        currentHealthMaxPlayer = currentHealthMaxPlayer + DesInfo[type][2] - _health;
        armor = armor + (int)DesInfo[type][1] - _armor;
        damagePlayer = damagePlayer + (int)DesInfo[type][0] - _dame;
        randomDamage = damagePlayer;
        // Applies the stored percentage to the new maximum. For example, 50 percent of 12700 after
        // a 700 health bonus gives 6350.
        HealthMaxPlayer = (int)(currentHealthMaxPlayer * rateHealth / 100);
        rateArmor = 100f / (100 + armor);
        Debug.Log(damagePlayer + " - " + armor + " - " + HealthMaxPlayer + " - " + currentHealthMaxPlayer);
    }
    void SetSkillPlayerOFF()
    {
        // Loads the three skill icons for the current weapon from GameManager's name table and
        // resets them to full opacity.
        Boxskill[1].GetComponent<tk2dSprite>().SetSprite(GameManager.nameSkill[typeOfWeapon][0]);
        Boxskill[2].GetComponent<tk2dSprite>().SetSprite(GameManager.nameSkill[typeOfWeapon][1]);
        Boxskill[3].GetComponent<tk2dSprite>().SetSprite(GameManager.nameSkill[typeOfWeapon][2]);
        for (int i = 1; i < 4; i++)
            Boxskill[i].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
        // Weapon 0 always unlocks skills 1 and 2, and its third skill has no cooldown entry.
        if (typeOfWeapon == 0)
        {
            Boxskill[1].GetComponent<Collider>().enabled = true;
            Boxskill[2].GetComponent<Collider>().enabled = true;
            Boxskill[3].GetComponent<Collider>().enabled = false;
        }
        else
        {
            // For other weapons, the item color unlocks skills in order. Color 0 unlocks none, 1
            // unlocks the first, 2 the first two, and 3 or 4 unlock all three. Locked buttons lose
            // their collider and are drawn at 0.7 alpha.
            switch (colorItem)
            {
                case 0:
                    Boxskill[1].GetComponent<Collider>().enabled = false;
                    Boxskill[2].GetComponent<Collider>().enabled = false;
                    Boxskill[3].GetComponent<Collider>().enabled = false;
                    Boxskill[1].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);
                    Boxskill[2].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);
                    Boxskill[3].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);
                    break;
                case 1:
                    Boxskill[1].GetComponent<Collider>().enabled = true;
                    Boxskill[2].GetComponent<Collider>().enabled = false;
                    Boxskill[3].GetComponent<Collider>().enabled = false;
                    Boxskill[2].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);
                    Boxskill[3].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);
                    break;
                case 2:
                    Boxskill[1].GetComponent<Collider>().enabled = true;
                    Boxskill[2].GetComponent<Collider>().enabled = true;
                    Boxskill[3].GetComponent<Collider>().enabled = false;
                    Boxskill[3].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.7f);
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
    void Update()
    {
        // SetAnimNet runs on every copy so remote players show the owner's streamed animation. The
        // owner branch below is the only one that reads flags and moves bodies.
        if (isActive)
        {
            SetAnimNet();
            if (photonView.isMine)
            {
                // Dead players and finished matches skip all action logic.
                if (!isDeath && !GameManager.isWin)
                {
                    // Moves right unless a movement-freezing skill is active. 63.5 is the right
                    // edge beyond which input is ignored.
                    if (Run == 1 && isSkill22 == false && isSkill1 == false && isSkill33 == false)
                    {
                        if (transform.position.x < 63.5f)
                        {
                            isFlip = false;
                            if (!isAttack)
                            {
                                // Under one second of input the player walks at 3.2, and after
                                // that runs at 5. isRun set here decides whether a later attack
                                // becomes runAtt.
                                current_time += Time.deltaTime;
                                if (!isJump)
                                {
                                    if (current_time > 1)
                                    {
                                        if (photonView.isMine)
                                            GetComponent<Rigidbody2D>().velocity = Vector2.right * speedRunPlayer;
                                        if (!isSkill2 && !isSkill3)
                                            SetAnim("run", true);
                                        isRun = true;
                                    }
                                    else
                                    {
                                        if (photonView.isMine)
                                            GetComponent<Rigidbody2D>().velocity = Vector2.right * speedWalkPlayer;
                                        if (!isSkill2 && !isSkill3)
                                            SetAnim("walk", true);
                                    }
                                }
                                else
                                {
                                    // While jumping, input gives one horizontal impulse of 250
                                    // instead of setting velocity, limited by isMove.
                                    if (photonView.isMine)
                                        MovePlayer(250f);
                                }
                            }
                        }
                    }
                    else if(Run == 0 && isSkill22 == false && isSkill1 == false && isSkill33 == false)
                    {
                        // Mirror of the right-hand branch, with -12 as the left edge.
                        if (transform.position.x > -12)
                        {
                            isFlip = true;
                            if (!isAttack)
                            {
                                current_time += Time.deltaTime;
                                if (!isJump)
                                {
                                    if (current_time > 1)
                                    {
                                        if (photonView.isMine)
                                            GetComponent<Rigidbody2D>().velocity = -Vector2.right * speedRunPlayer;
                                        if (!isSkill2 && !isSkill3)
                                            SetAnim("run", true);
                                        isRun = true;
                                    }
                                    else
                                    {
                                        if (photonView.isMine)
                                            GetComponent<Rigidbody2D>().velocity = -Vector2.right * speedWalkPlayer;
                                        if (!isSkill2 && !isSkill3)
                                            SetAnim("walk", true);
                                    }
                                }
                                else
                                {
                                    if (photonView.isMine)
                                        MovePlayer(250f);
                                }
                            }
                        }
                    }
                    else if (Run == -1 && !isAttack && !isJump && !isSkill2 && !isSkill1 && !isSkill3)
                    {
                        // Idle only when nothing is active, and velocity is zeroed so the body
                        // stops at once.
                        SetAnim("idle", true);
                        if (photonView.isMine)
                            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    }
                    // Attack step handling. It needs isAttack and no skill, and isAttacking holds
                    // it off while a running attack plays.
                    if (isAttack == true && isSkill1 == false && isSkill2 == false && isSkill3 == false && isAttacking == false)
                    {
                        if (isright)
                        {
                            isFlip = false;
                        }
                        else
                        {
                            isFlip = true;
                        }
                        // First hit of a combo. Standing gives attack plus a small lunge for
                        // non-ranged weapons, a jump inside the isJumping window gives jumpAtt,
                        // and a running state gives runAtt.
                        if (numberAttack == 0 && chuyen == false)
                        {
                            if (!isRun && !isJump && !isJumping)
                            {
                                if (typeOfWeapon != 5 && typeOfWeapon != 4 && photonView.isMine)
                                    MovePlayer(100f);
                                SetAnim("attack", false);
                            }
                            else if (isJump && !isRun && isJumping)
                            {
                                if (photonView.isMine)
                                {
                                    // Gravity is removed so the body hangs in the air during
                                    // jumpAtt. The jumpAtt Spine event or a landing restores it to
                                    // 3.
                                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                                    GetComponent<Rigidbody2D>().gravityScale = 0;
                                }
                                SetAnim("jumpAtt", false);
                            }
                            else if (isRun && !isJump)
                            {
                                // Locks out this branch until CheckFinish, so clicks during a
                                // running attack do not start a new attack.
                                isAttacking = true;
                                if (photonView.isMine)
                                {
                                    MovePlayer(250f);
                                }
                                SetAnim("runAtt", false);
                            }
                            // Marks the click as consumed. A new click must lower isComplete
                            // before the next combo step can play.
                            isComplete = true;
                        }
                        else if (numberAttack == 1 && chuyen == true && isComplete == false)
                        {
                            // Later combo steps need a "chuyen" event and a fresh click. For
                            // example, after one event, numberAttack is 1 and a click plays
                            // attack2.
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
                        else if (isComplete == false)
                        {
                            // A click without a pending combo event just requests the basic attack
                            // again. SetAnim ignores the request if it is already playing.
                            SetAnim("attack", false);
                        }
                    }
                    // The jump begins once, because isComplete is lowered right after the upward
                    // force of 500 is applied. CheckFinish raises it again on landing or
                    // completion.
                    if (isJump == true && isSkill1 == false && isSkill2 == false && isSkill3 == false && isAttack == false && isComplete)
                    {
                        SetAnim("jump", false);
                        isComplete = false;
                        if (photonView.isMine)
                            GetComponent<Rigidbody2D>().AddForce(Vector2.up * 500);
                    }
                    // Each skill flag requests its animation. The damage itself comes later from
                    // that animation's Spine events in ActiveSkill.
                    if (isSkill1 == true && isSkill2 == false && isSkill3 == false && isAttack == false && isJump == false)
                    {
                        SetAnim("skill1", false);
                    }
                    if (isSkill2 == true && isSkill1 == false && isSkill3 == false && isAttack == false && isJump == false)
                    {
                        SetAnim("skill2", false);
                    }
                    if (isSkill3 == true && isSkill2 == false && isSkill1 == false && isAttack == false && isJump == false)
                    {
                        SetAnim("skill3", false);
                    }
                    // Z follows x divided by 50, so an x of 50 gives z = 1, and the depth changes
                    // as the player moves.
                    transform.position = new Vector3(transform.position.x, transform.position.y, gameObject.transform.position.x / 50f);
                }
                else
                {
                    // After a win or stop the owner only plays idle. A dead player falls through
                    // with no request.
                    if (GameManager.isWin || GameManager.Stop)
                    {
                        SetAnim("idle", true);
                    }
                }
            }
        }
    }
    void SetAnim(string nameAnim, bool loop)
    {
        // Records the request only when the skeleton is not already playing that animation.
        // Nothing plays here: SetAnimNet applies the request, and the stream carries it to the
        // other copies.
        if (skeletonAnimationHead.AnimationName != nameAnim)
        {
            _animName = nameAnim;
            _isLoop = loop;
        }
    }
    void MovePlayer(float force)
    {
        // One impulse per action in the facing direction. isMove stays true until a "chuyen" event
        // or CheckFinish.
        if (isMove == false && photonView.isMine)
        {
            if (isright == false)
                GetComponent<Rigidbody2D>().AddForce(-Vector2.right * force);
            else
                GetComponent<Rigidbody2D>().AddForce(Vector2.right * force);
            isMove = true;
        }
    }
    public void OnMoveJoy(Vector2 _vec)
    {
        if (photonView.isMine)
        {
            lightThumb.SetActive(true);
            // Joystick input is ignored during skill 1 and the movement-freezing skills. An x of
            // exactly 0 counts as right.
            if (_vec.x < 0 && isSkill1 == false && isSkill22 == false && isSkill33 == false)
            {
                Run = 0;
                isright = false;
                isFlip = true;
            }
            else if (_vec.x >= 0 && isSkill1 == false && isSkill22 == false && isSkill33 == false)
            {
                Run = 1;
                isright = true;
                isFlip = false;
            }
        }
    }
    public void OnClickThumb()
    {
        lightThumb.SetActive(true);
    }
    public void OnStopPlayer()
    {
        // Releasing the joystick also clears the run timer, so the next movement starts with a
        // walk again.
        Run = -1;
        lightThumb.SetActive(false);
        current_time = 0;
        isRun = false;
    }
    public void OnclickAttack()
    {
        // Lowering isComplete marks this click as not yet consumed by Update's attack branch.
        isAttack = true;
        isComplete = false;
    }
    [PunRPC]
    void Jumping()
    {
        Debug.Log(photonView.viewID);
    }
    public void OnclickJump()
    {
        // A jump is refused while attacking, using a skill or already jumping. It opens the
        // jumpAtt window and starts the four-second cooldown on button 0.
        if (isAttack == false && isSkill1 == false && isSkill2 == false && isSkill3 == false && isJump == false)
        {
            photonView.RPC("Jumping", PhotonTargets.All, new object[0]);
            isJump = true;
            isJumping = false;
            isRun = false;
            AudioController.Instance.SoundJump();
            StartCoroutine(CanAttackJump());
            StartCoroutine(countDownSkill(0, 4f));
        }
    }
    public void OnclickSkill1()
    {
        // Skill 1 is refused during other actions. It stops the body at once and starts that
        // weapon's cooldown.
        if (isAttack == false && isSkill2 == false && isSkill3 == false && isJump == false)
        {
            checkSoundSkill1();
            if (photonView.isMine)
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            isSkill1 = true;
            StartCoroutine(countDownSkill(1, timeCDskill1[typeOfWeapon]));
        }
    }
    public void OnclickSkill2()
    {
        if (isAttack == false && isSkill1 == false && isSkill3 == false && isJump == false)
        {
            checkSoundSkill2();
            isSkill2 = true;
            // Weapon 2 does not freeze movement during skill 2 and instead hides its Special
            // object until CheckFinish. Other weapons set isSkill22.
            if (typeOfWeapon != 2)
                isSkill22 = true;
            else
            {
                isSkill22 = false;
                Special.SetActive(false);
            }
            StartCoroutine(countDownSkill(2, timeCDskill2[typeOfWeapon]));
        }
    }
    public void OnclickSkill3()
    {
        if (isAttack == false && isSkill2 == false && isSkill1 == false && isJump == false)
        {
            checkSoundSkill3();
            isSkill3 = true;
            // Weapon 9 keeps movement during skill 3, and every other weapon freezes it.
            if (typeOfWeapon != 9)
            {
                isSkill33 = true;
            }
            else
            {
                isSkill33 = false;
            }
            StartCoroutine(countDownSkill(3, timeCDskill3[typeOfWeapon]));
        }
    }
    /// <summary>
    /// Weapons without a case play no extra sound when the skill starts.
    /// </summary>
    void checkSoundSkill1()
    {
        switch (typeOfWeapon)
        {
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
    void checkSoundSkill2()
    {
        switch (typeOfWeapon)
        {
            case 4:
                AudioController.Instance.Soundskill2Mage();
                break;
            case 6:
                AudioController.Instance.SoundSkill2Katana();
                break;
        }
    }
    void checkSoundSkill3()
    {
        switch (typeOfWeapon)
        {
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
    void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        // For weapons other than the bow, finishing jumpAtt only restores gravity. Its flags stay
        // set until the landing collision calls CheckFinish. Every other completion ends the
        // action at once.
        if (state.ToString() == "jumpAtt" && typeOfWeapon != 5)
        {
            if (photonView.isMine)
                GetComponent<Rigidbody2D>().gravityScale = 3;
        }
        else
        {
            CheckFinish();
        }
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        // Landing on a platform restores normal gravity and clears all action flags on the owner.
        if (other.gameObject.tag == "Platform" && photonView.isMine)
        {
            GetComponent<Rigidbody2D>().gravityScale = 3;
            CheckFinish();
        }

    }
    void OnTriggerEnter2D(Collider2D other)
    {
        // Picked-up items are destroyed on whichever copy touched them.
        if (other.tag == "ItemPVP")
        {
            AudioController.Instance.SoundTakeItem();
            Destroy(other.gameObject);
        }
    }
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
                // The hammer has two swing sounds. The argument 0 picks the first one and any
                // other value picks the second.
                if (soundHammer == 0)
                    AudioController.Instance.SoundPlayerHammer();
                else AudioController.Instance.SoundPlayerHammer2();
                break;
        }
    }
    void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // Handler for Spine animation events. It dispatches on the event name, then on the playing
        // animation's string form and the weapon index. "chuyen" advances the combo and stops the
        // body.
        if (e.ToString() == "chuyen")
        {
            numberAttack++;
            chuyen = true;
            isMove = false;
            if(photonView.isMine)
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
        else if (e.ToString() == "attackM")
        {
            // Weapon 10 answers attackM with Day, a no-damage hit of radius 5. Other weapons react
            // to attackM only during attack2.
            if (typeOfWeapon == 10)
            {
                Day(5f);
            }
            else if (state.ToString() == "attack2")
            {
                CheckSound(0);
                AttackNone(3, damagePlayer);
                if(photonView.isMine)
                    MovePlayer(200f);
            }
        }
        else if (e.ToString() == "attack1")
        {
            // The "attack1" event carries the main effect of skills, the fourth combo hit,
            // attack3, runAtt and jumpAtt. Damage multipliers use integer arithmetic, so 150 * 5 /
            // 2 is 375.
            if (state.ToString() == "skill1")
            {
                if (typeOfWeapon == 0)
                {
                    CheckSound(0);
                    SkillNone(6f, 2, damagePlayer*2);
                }
                else if (typeOfWeapon == 1)
                {
                    if(photonView.isMine)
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
                        StartCoroutine(InstanceEffBladeLeft());
                    else
                        StartCoroutine(InstanceEffBladeRight());
                }
                else if (typeOfWeapon == 4)
                {
                    SkillNone(7f, 3, damagePlayer/2);
                }
                else if (typeOfWeapon == 5)
                {
                    Skill1Bow();
                }
                else if (typeOfWeapon == 6)
                {
                    AttackNone2Phia(3.5f, 3, damagePlayer/2);
                }
                else if (typeOfWeapon == 7)
                {
                    if (isright == false)
                    {
                        // The tornado spawns one unit ahead, is pushed with 500 force and carries
                        // three times the damage. Its ProjectileController applies the hit.
                        GameObject to = Instantiate(Tornado, transform.position + new Vector3(-1f, 0, 0), Quaternion.identity);
                        to.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 500f);
                        to.GetComponent<ProjectileController>()._ower = gameObject;
                        to.GetComponent<ProjectileController>().damage = damagePlayer * 3;
                    }
                    else
                    {
                        GameObject to2 = Instantiate(Tornado, transform.position + new Vector3(1f, 0, 0), Quaternion.identity);
                        to2.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 500f);
                        to2.GetComponent<ProjectileController>()._ower = gameObject;
                        to2.GetComponent<ProjectileController>().damage = damagePlayer * 3;
                    }
                }
                else if (typeOfWeapon == 8)
                {
                    AudioController.Instance.SoundPlayerHammer2();
                    if (photonView.isMine)
                        CMR.GetComponent<CameraFollowPVP>().ShakeCamera();
                    SkillNone(5, 3, damagePlayer * 4);
                }
                else if (typeOfWeapon == 9)
                {
                    SkillNone(8f, 3, damagePlayer * 2);
                }
                else if (typeOfWeapon == 10)
                {
                    SkillNone(4f, 2, damagePlayer * 2);
                }
                else if (typeOfWeapon == 11)
                {
                    SkillNone(6f, 2, damagePlayer * 3 / 2);
                }
            }
            else if (state.ToString() == "skill2")
            {
                if (typeOfWeapon == 0)
                {
                    CheckSound(0);
                    SkillNone(8.8f, 3, damagePlayer*3);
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
                    if (photonView.isMine)
                        CMR.GetComponent<CameraFollowPVP>().ShakeCamera();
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
                    if (photonView.isMine)
                        MovePlayer(800f);
                    SkillNone(5.5f, 3, damagePlayer*4);
                }
                else if (typeOfWeapon == 8)
                {
                    AudioController.Instance.SoundPlayerHammer2();
                    if (isright == false)
                        StartCoroutine(InstanceEffHammerLeft());
                    else
                        StartCoroutine(InstanceEffHammerRight());
                }
                else if (typeOfWeapon == 9)
                {
                    SkillNone(5.5f, 3, damagePlayer);
                }
                else if (typeOfWeapon == 10)
                {
                    // Weapon 10's skill 2 halves incoming damage for 15 seconds instead of
                    // attacking.
                    NumberDef = 2;
                    StartCoroutine(IncreaseDefense());
                }
                else if (typeOfWeapon == 11)
                {
                    // The card prefab is loaded from Resources by path at the moment the skill
                    // fires.
                    GameObject tonardoCard = Instantiate(Resources.Load("UI/TonardoCard"), transform.position, Quaternion.identity) as GameObject;
                    if (isright)
                        tonardoCard.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 500f);
                    else
                        tonardoCard.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 500f);
                    tonardoCard.GetComponent<TonardoCard>().damage = damagePlayer;
                }
            }
            else if (state.ToString() == "skill3")
            {
                if (typeOfWeapon == 1)
                {
                    SkillNone(8f, 2, damagePlayer*3/2);
                }
                else if (typeOfWeapon == 2)
                {
                    // Weapon 2's skill 3 raises the shared GameManager.isCrit flag for 15 seconds
                    // and shows the blade effect.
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
                    SkillNone(8f, 3, damagePlayer * 2);
                }
                else if (typeOfWeapon == 7)
                {
                    AttackNone2Phia(5f, 3, damagePlayer * 5 / 2);
                }
                else if (typeOfWeapon == 8)
                {
                    SkillNone(7.5f, 3, damagePlayer * 10);
                }
                else if (typeOfWeapon == 10)
                {
                    SkillNone(7f, 1, damagePlayer * 4);
                }
                else if (typeOfWeapon == 11)
                {
                    AttackNone2Phia(6f, 2, damagePlayer * 2);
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
                    SkillNone(4f, 2, damagePlayer*3/2);
                }
                else if (typeOfWeapon == 2)
                {
                    AudioController.Instance.SoundPlayerDualSword();
                    SkillNone(4.0f, 2, damagePlayer);
                }
                else if (typeOfWeapon == 3)
                {
                    AudioController.Instance.SoundPlayerBlade();
                    SkillNone(4.0f, 2, damagePlayer * 3 / 2);
                }
                else if (typeOfWeapon == 4)
                {
                    AudioController.Instance.SoundPhoenix();
                    if (isright == false)
                    {
                        GameObject MageU = Instantiate(skill2Mage, transform.position - new Vector3(1.5f, 0, 0), Quaternion.identity);
                        MageU.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 500f);
                        MageU.GetComponent<ProjectileController>()._ower = gameObject;
                        MageU.GetComponent<ProjectileController>().damage = damagePlayer*2;

                    }
                    else
                    {
                        GameObject MageU = Instantiate(skill2Mage, transform.position + new Vector3(1.5f, 0, 0), Quaternion.identity);
                        MageU.GetComponent<SkeletonAnimation>().skeleton.flipX = true;
                        MageU.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 500f);
                        MageU.GetComponent<ProjectileController>()._ower = gameObject;
                        MageU.GetComponent<ProjectileController>().damage = damagePlayer * 2;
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
                    if (photonView.isMine)
                        CMR.GetComponent<CameraFollowPVP>().ShakeCamera1();
                    SkillNone(5f, 3, damagePlayer*3);
                }
                else if (typeOfWeapon == 9)
                {
                    SkillNone(5.2f, 2, damagePlayer*3/2);
                }
                else if (typeOfWeapon == 10)
                {
                    AudioController.Instance.SoundPlayerMace();
                    SkillNone(5f, 2, damagePlayer * 3 / 2);
                }
                else if (typeOfWeapon == 11)
                {
                    AudioController.Instance.SoundPlayerMace();
                    SkillNone(6f, 2, damagePlayer * 3 / 2);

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
                if (typeOfWeapon == 8 && photonView.isMine)
                    CMR.GetComponent<CameraFollowPVP>().ShakeCamera1();
                // A running attack resets the run timer, so the next move starts as a walk.
                current_time = 0f;
                SkillNone(4f, 3, damagePlayer*3/2);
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
                // Ends the hover begun in Update: gravity returns to 3 and a 200 downward push
                // follows.
                current_time = 0;
                isJumping = false;
                if (photonView.isMine)
                {
                    GetComponent<Rigidbody2D>().gravityScale = 3;
                    GetComponent<Rigidbody2D>().AddForce(-Vector2.up * 200);
                }
            }
        }
        else if (e.ToString() == "attack")
        {
            // The "attack" event carries ordinary hits plus the secondary strikes of some skills,
            // again chosen by weapon and animation.
            if (typeOfWeapon == 0)
            {
                AudioController.Instance.SoundPlayerNone();
                AttackNone(1, damagePlayer);
            }
            else if (typeOfWeapon == 1)
            {
                if (state.ToString() == "skill3")
                {
                    SkillNone(6, 2, damagePlayer*3/2);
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
                        // The mage bolt spawns at the weapon's attack point, flies with 500 force
                        // and is destroyed after 0.5 seconds, which limits its range.
                        GameObject MageU = Instantiate(skill1Mage, attack.transform.position, Quaternion.identity);
                        MageU.GetComponent<SkeletonAnimation>().skeleton.flipX = true;
                        MageU.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 500f);
                        MageU.GetComponent<ProjectileController>()._ower = gameObject;
                        MageU.GetComponent<ProjectileController>().damage = damagePlayer;
                        Destroy(MageU, 0.5f);
                    }
                    else
                    {
                        GameObject MageU = Instantiate(skill1Mage, attack.transform.position, Quaternion.identity);
                        MageU.GetComponent<SkeletonAnimation>().skeleton.flipX = false;
                        MageU.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 500f);
                        MageU.GetComponent<ProjectileController>()._ower = gameObject;
                        MageU.GetComponent<ProjectileController>().damage = damagePlayer;
                        Destroy(MageU, 0.5f);
                    }
                }
                else if (state.ToString() == "skill2")
                {
                    AttackNone2Phia(3.5f, 1, damagePlayer);
                }
                else if (state.ToString() == "skill1")
                {
                    SkillNone(5f, 1, damagePlayer/2);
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
                // The bow's fourth combo hit pushes the archer 200 backwards, opposite the shot.
                if(state.ToString() == "attack4")
                {
                    AttackBowNone();
                    if(isright == false)
                    {
                        if(photonView.isMine)
                            GetComponent<Rigidbody2D>().AddForce(Vector2.right * 200f);
                    }
                    else
                    {
                        if (photonView.isMine)
                            GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 200f);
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
            else if(typeOfWeapon == 7)
            {
                if(state.ToString() == "attack2")
                {
                    AudioController.Instance.SoundPlayerMace();
                    SkillNone(4f, 1, damagePlayer);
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
                    if (photonView.isMine)
                        CMR.GetComponent<CameraFollowPVP>().ShakeCamera1();
                    current_time = 0f;
                    SkillNone(4f, 3, damagePlayer * 3);
                }
                else
                {
                    AudioController.Instance.SoundPlayerHammer();
                    AttackNone(1, damagePlayer);
                }
            }
            else if(typeOfWeapon == 9)
            {
                if (state.ToString() == "skill3")
                {
                    AudioController.Instance.SoundSkill2DualSword();
                    AttackNone2Phia(4f, 1,damagePlayer);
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
            else if (typeOfWeapon == 10)
            {
                if (state.ToString() == "attack2")
                {
                    if (photonView.isMine)
                        MovePlayer(400f);
                    AttackNone(3, damagePlayer);
                }
                else
                {
                    AudioController.Instance.SoundPlayerHammer();
                    AttackNone(1, damagePlayer);
                }
            }
            else if (typeOfWeapon == 11)
            {
                if (state.ToString() == "skill3")
                {
                    AttackNone2Phia(6f, 1, damagePlayer);
                }
                else if (state.ToString() == "skill1")
                {
                    SkillNone(6f, 1, damagePlayer);
                }
                else
                {
                    AudioController.Instance.SoundSkill2DualSword();
                    AttackNone(1, damagePlayer);
                }
            }
        }
        else if(e.ToString() == "move")
        {
            // "move" events give a lunge. Weapon 10 also applies Day with radius 5.5.
            if (typeOfWeapon == 10)
            {
                Day(5.5f);
                if (photonView.isMine)
                    MovePlayer(500f);
            }
            else
            {
                if(photonView.isMine)
                    MovePlayer(400f);
            }
        }
    }
    IEnumerator LoseGame()
    {
        // Stops the match and then, after two scaled seconds, restores normal time and shows the
        // defeat screen. With the 0.5 time scale set on death, that wait lasts about four real
        // seconds.
        GameManager.Stop = true;
        yield return new WaitForSeconds(2f);
        Time.timeScale = 1;
        _UIArena.GetComponent<UIArena>().Lose();
    }
    void AttackNone(int wayattack, int damage)
    {
        // Plain hit in the facing direction within distanceCanAttackAll, on the owner only. The
        // damage is rolled once for all targets: 150 gives Random.Range(120f, 150f) truncated, so
        // 120 to 150.
        if (photonView.isMine)
        {
            damage = (int)Random.Range(0.8f * damage, damage);
            //So Sanh Bien
            for (int i = 0; i < GameManager.AllEnemy.Count; i++)
            {
                // Destroyed entries in the shared list fail Unity's object test and are skipped.
                if (GameManager.AllEnemy[i])
                {
                    distance = Vector3.Distance(transform.position, GameManager.AllEnemy[i].transform.position);
                    if (distance < distanceCanAttackAll)
                    {
                        // A left-facing attack hits only targets strictly to the left. A target at
                        // the same x is covered by the right-facing test below.
                        if (GameManager.AllEnemy[i].transform.position.x < this.transform.position.x && isright == false)
                        {
                            // Routing is by tag. Only plain enemies receive wayattack, while other
                            // players and PlayerEnemyPVP get 1, and any other tag is treated as a
                            // boss.
                            if (GameManager.AllEnemy[i].gameObject.tag == "Enemy")
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(damage, wayattack);
                            }
                            else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerEnemyPVP")
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<EnemyPVP>().Hit_Player(damage, 1);
                            }
                            else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerPVP")
                            {
                                // Hitting another player sends an RPC through that player's own
                                // view, so that player's owner subtracts the health.
                                GameManager.AllEnemy[i].gameObject.GetComponent<PlayerPVP>().get_HitPlayerPVP(damage, null);
                            }
                            else
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<BossController>().Hit_Player(damage, 1);
                            }
                        }
                    }
                    if (distance < distanceCanAttackAll)
                    {
                        if (GameManager.AllEnemy[i].transform.position.x >= this.transform.position.x && isright == true)
                        {
                            if (GameManager.AllEnemy[i].gameObject.tag == "Enemy")
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(damage, wayattack);
                            }
                            else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerEnemyPVP")
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<EnemyPVP>().Hit_Player(damage, 1);
                            }
                            else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerPVP")
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<PlayerPVP>().get_HitPlayerPVP(damage, null);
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

    /// <summary>
    /// Area hit around the player within the given radius, with no facing test. Bosses always
    /// receive way 2.
    /// </summary>
    void AttackNone2Phia(float distanceCanAttack, int way, int damage)
    {
        if (photonView.isMine)
        {
            damage = (int)Random.Range(0.8f * damage, damage);
            //So Sanh Bien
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
                        else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerEnemyPVP")
                        {
                            GameManager.AllEnemy[i].gameObject.GetComponent<EnemyPVP>().Hit_Player(damage, way);
                        }
                        else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerPVP")
                        {
                            GameManager.AllEnemy[i].gameObject.GetComponent<PlayerPVP>().get_HitPlayerPVP(damage, null);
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
    /// Same facing tests as SkillNone but with zero damage. Enemies and bosses receive way 4, and
    /// players still get a zero-damage hit RPC, which CallHitPlayer raises to its 50 minimum.
    /// </summary>
    void Day(float distanceCanAttack)
    {
        if (photonView.isMine)
        {
            for (int i = 0; i < GameManager.AllEnemy.Count; i++)
            {
                if (GameManager.AllEnemy[i])
                {
                    distance = Vector3.Distance(transform.position, GameManager.AllEnemy[i].transform.position);
                    if (distance < distanceCanAttack)
                    {
                         if (GameManager.AllEnemy[i].transform.position.x < this.transform.position.x && isright == false)
                        {
                            if (GameManager.AllEnemy[i].gameObject.tag == "Enemy")
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(0, 4);//CauDayTockeTay
                            }
                            else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerEnemyPVP")
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<EnemyPVP>().Hit_Player(0, 4);//CauDayTockeTay
                            }
                            else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerPVP")
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<PlayerPVP>().get_HitPlayerPVP(0, null);
                            }
                            else
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<BossController>().Hit_Player(0, 4);
                            }
                        }
                    }
                    if (distance < distanceCanAttack)
                    {
                        if (GameManager.AllEnemy[i].transform.position.x >= this.transform.position.x && isright == true)
                        {
                            if (GameManager.AllEnemy[i].gameObject.tag == "Enemy")
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(0, 4);
                            }
                            else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerEnemyPVP")
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<EnemyPVP>().Hit_Player(0, 4);
                            }
                            else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerPVP")
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<PlayerPVP>().get_HitPlayerPVP(0, null);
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
    }

    /// <summary>
    /// Facing-side hit with a per-skill radius and way. The damage is rolled once before the loop,
    /// so every target in range takes the same amount.
    /// </summary>
    void SkillNone(float distanceCanAttack, int way, int damage)
    {
        if (photonView.isMine)
        {
            damage = (int)Random.Range(0.8f * damage, damage);
            //So Sanh Bien
            for (int i = 0; i < GameManager.AllEnemy.Count; i++)
            {
                if (GameManager.AllEnemy[i])
                {
                    distance = Vector3.Distance(transform.position, GameManager.AllEnemy[i].transform.position);
                    if (distance < distanceCanAttack)
                    {
                            if (GameManager.AllEnemy[i].transform.position.x < this.transform.position.x && isright == false)
                        {
                            if (GameManager.AllEnemy[i].gameObject.tag == "Enemy")
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(damage, way);
                            }
                            else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerEnemyPVP")
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<EnemyPVP>().Hit_Player(damage, way);
                            }
                            else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerPVP")
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<PlayerPVP>().get_HitPlayerPVP(damage, null);
                            }
                            else
                            {
                                // Bosses always receive way 2 here, whatever way the skill passed.
                                GameManager.AllEnemy[i].gameObject.GetComponent<BossController>().Hit_Player(damage, 2);
                            }
                        }
                    }
                    if (distance < distanceCanAttack)
                    {
                        if (GameManager.AllEnemy[i].transform.position.x >= this.transform.position.x && isright == true)
                        {
                            if (GameManager.AllEnemy[i].gameObject.tag == "Enemy")
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(damage, way);
                            }
                            else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerEnemyPVP")
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<EnemyPVP>().Hit_Player(damage, way);
                            }
                            else if (GameManager.AllEnemy[i].gameObject.tag == "PlayerPVP")
                            {
                                GameManager.AllEnemy[i].gameObject.GetComponent<PlayerPVP>().get_HitPlayerPVP(damage, null);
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
    }
    void Skill2Sword()
    {
        if (isright == false)
        {
            // The sword wave spawns 1.5 units ahead and is pushed with 400 force. Its damage is
            // three times a fresh roll, so a base of 150 gives 360 to 450.
            GameObject sw2 = Instantiate(skillSword, transform.position - new Vector3(1.5f, 0f, 0f), Quaternion.identity);
            sw2.GetComponent<SkeletonAnimation>().skeleton.flipX = true;
            sw2.GetComponent<ProjectileController>()._ower = gameObject;
            changeDamage();
            sw2.GetComponent<ProjectileController>().damage = damagePlayer * 3;
            sw2.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 400f);
        }
        else
        {
            GameObject sw = Instantiate(skillSword, transform.position + new Vector3(1.5f, 0f, 0f), Quaternion.identity);
            sw.GetComponent<SkeletonAnimation>().skeleton.flipX = false;
            sw.GetComponent<ProjectileController>()._ower = gameObject;
            changeDamage();
            sw.GetComponent<ProjectileController>().damage = damagePlayer * 3;
            sw.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 400f);
        }
    }
    void Skill1Bow()
    {
        if (isright == false)
        {
            // Uses the bow's attack point, which is set only while weapon 5 is equipped. The arrow
            // gets 600 force and twice the rolled damage.
            GameObject bowU = Instantiate(S1Bow, attackBow.transform.position, Quaternion.identity);
            bowU.GetComponent<SkeletonAnimation>().skeleton.flipX = false;
            bowU.GetComponent<ProjectileController>().damage = damagePlayer * 2;
            bowU.GetComponent<ProjectileController>()._ower = gameObject;
            changeDamage();
            bowU.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 600f);
        }
        else
        {
            GameObject bowU = Instantiate(S1Bow, attackBow.transform.position, Quaternion.identity);
            bowU.GetComponent<SkeletonAnimation>().skeleton.flipX = true;
            bowU.GetComponent<ProjectileController>()._ower = gameObject;
            changeDamage();
            bowU.GetComponent<ProjectileController>().damage = damagePlayer * 2;
            bowU.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 600f);
        }
    }
    void Skill2Bow()
    {
        if (isright == false)
        {
            // Spawns with no force 4.5 units ahead and half a unit up on either side. Subtracting
            // (4.5, -0.5) gives the (-4.5, +0.5) offset on the left.
            GameObject s2 = Instantiate(S2Bow, transform.position - new Vector3(4.5f, -0.5f, 0f), Quaternion.identity);
            s2.GetComponent<ProjectileController>()._ower = gameObject;
            changeDamage();
            s2.GetComponent<ProjectileController>().damage = damagePlayer *5/2;
        }
        else
        {
            GameObject s3 = Instantiate(S2Bow, transform.position + new Vector3(4.5f, 0.5f, 0f), Quaternion.identity);
            s3.GetComponent<ProjectileController>()._ower = gameObject;
            changeDamage();
            s3.GetComponent<ProjectileController>().damage = damagePlayer * 5/2;
        }
    }
    void Skill3Bow()
    {
        if (isright == false)
        {
            // Fired from the bow's skill point with 1000 force. The x scale of 1 or -1 faces the
            // sprite along the flight direction.
            GameObject s2 = Instantiate(S3Bow, skillBow.position, Quaternion.identity);
            s2.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 1000f);
            s2.GetComponent<ProjectileController>()._ower = gameObject;
            changeDamage();
            s2.GetComponent<ProjectileController>().damage = damagePlayer / 2;
            s2.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            GameObject s3 = Instantiate(S3Bow, skillBow.position, Quaternion.identity);
            s3.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 1000f);
            s3.GetComponent<ProjectileController>()._ower = gameObject;
            changeDamage();
            s3.GetComponent<ProjectileController>().damage = damagePlayer / 2;
            s3.transform.localScale = new Vector3(-1, 1, 1);
        }
    }
    void AttackBowNone()
    {
        AudioController.Instance.SoundPlayerBow();
        if (isright == false)
        {
            // Basic arrow with 850 force, lasting 0.45 seconds, which bounds how far it flies.
            GameObject BowU = Instantiate(Bow, attackBow.transform.position, Quaternion.identity);
            BowU.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 850f);
            changeDamage();
            BowU.GetComponent<ProjectileController>()._ower = gameObject;
            BowU.GetComponent<ProjectileController>().damage = damagePlayer;
            BowU.transform.localScale = new Vector3(-1, 1, 1);
            Destroy(BowU, 0.45f);
        }
        else
        {
            GameObject BowU = Instantiate(Bow, attackBow.transform.position, Quaternion.identity);
            BowU.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 850f);
            changeDamage();
            BowU.GetComponent<ProjectileController>()._ower = gameObject;
            BowU.GetComponent<ProjectileController>().damage = damagePlayer;
            Destroy(BowU, 0.45f);
        }
    }
    void AttackBowSpecial()
    {
        AudioController.Instance.SoundPlayerBow();
        if (isright == false)
        {
            // Arrow with 1.5 times damage. It lasts 0.45 seconds to the left and 0.35 seconds to
            // the right.
            GameObject BowU = Instantiate(BowSpecial, attackBow.transform.position, Quaternion.identity);
            BowU.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 850f);
            changeDamage();
            BowU.GetComponent<ProjectileController>()._ower = gameObject;
            BowU.GetComponent<ProjectileController>().damage = damagePlayer * 3 / 2;
            Destroy(BowU, 0.45f);
        }
        else
        {
            GameObject BowU = Instantiate(BowSpecial, attackBow.transform.position, Quaternion.identity);
            BowU.transform.localScale = new Vector3(-1, 1, 1);
            BowU.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 850f);
            changeDamage();
            BowU.GetComponent<ProjectileController>()._ower = gameObject;
            BowU.GetComponent<ProjectileController>().damage = damagePlayer * 3 / 2;
            Destroy(BowU, 0.35f);
        }
    }
    void AttackBowJump()
    {
        AudioController.Instance.SoundPlayerBow();
        if (isright == false)
        {
            // Aerial shot rotated by 330 degrees and pushed down diagonally by (1.7, -1) × 350,
            // that is 595 sideways and 350 down.
            GameObject rocketU = Instantiate(S1Bow, attackBow.transform.position, Quaternion.Euler(new Vector3(0, 0, -330)));
            rocketU.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1.7f, -1) * 350);
            rocketU.GetComponent<ProjectileController>()._ower = gameObject;
            changeDamage();
            rocketU.GetComponent<ProjectileController>().damage = damagePlayer * 3 / 2;
            Destroy(rocketU, 0.5f);
        }
        else
        {
            GameObject rocketU = Instantiate(S1Bow, attackBow.transform.position, Quaternion.Euler(new Vector3(0, 0, 330)));
            rocketU.transform.localScale = new Vector3(-1, 1, 1);
            rocketU.GetComponent<Rigidbody2D>().AddForce(new Vector2(1.7f, -1) * 350);
            changeDamage();
            rocketU.GetComponent<ProjectileController>()._ower = gameObject;
            rocketU.GetComponent<ProjectileController>().damage = damagePlayer * 3 / 2;
            Destroy(rocketU, 0.5f);
        }
    }
    IEnumerator countDownSkill(int count, float timeCountDown)
    {
        // Darkens the button, starts its one-second label ticks and disables its collider for the
        // cooldown. The same three are reversed when the wait ends.
        layerMaskBlack[count].SetActive(true);
        switch (count)
        {
            case 0:
                countdown();
                break;
            case 1:
                countdown1();
                break;
            case 2:
                countdown2();
                break;
            case 3:
                countdown3();
                break;
        }
        NumberCD[count].SetActive(true);
        Boxskill[count].GetComponent<Collider>().enabled = false;
        yield return new WaitForSeconds(timeCountDown);
        NumberCD[count].SetActive(false);
        layerMaskBlack[count].SetActive(false);
        Boxskill[count].GetComponent<Collider>().enabled = true;
    }
    void countdown()
    {
        // Jump label ticks: from 5 it shows 4, 3, 2, 1, 0 once per second, then resets to 5 on the
        // sixth call. This matches the four-second wait.
        countdownJump--;
        if (countdownJump >= 0)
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
    void countdown1()
    {
        // From timeCD + 1 it shows timeCD down to 1. For example, 9 shows 8 through 1 for an
        // eight-second cooldown, then reloads 9 when it reaches 0.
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
            texhMeshNumberCountdown[2].text = countdownSkill2.ToString();
            texhMeshNumberCountdown[2].Commit();
        }
        else
        {countdownSkill2 = (int)timeCDskill2[typeOfWeapon] + 1;
            CancelInvoke("countdown2");
        }
    }
    void countdown3()
    {
        // Same scheme as countdown1 for skill 3's label.
        countdownSkill3--;
        if (countdownSkill3 >= 1)
        {
            Invoke("countdown3", 1f);
            texhMeshNumberCountdown[3].text = countdownSkill3.ToString();

            texhMeshNumberCountdown[3].Commit();
        }
        else
        {
            countdownSkill3 = (int)timeCDskill3[typeOfWeapon] + 1;
            CancelInvoke("countdown3");
        }
    }
    IEnumerator InstanceEffBladeLeft()
    {
        if (photonView.isMine)
        {
            CMR.GetComponent<CameraFollowPVP>().ShakeCamera();
        }
        // Five blade effects, 0.1 seconds apart, at 1.5 to 5.5 units ahead. Each gets two thirds
        // of a fresh roll, for example 150 * 2 / 3 = 100.
        for (int i = 0; i < 5; i++)
        {
            AudioController.Instance.SoundSkill2Hammer();
            GameObject bl = Instantiate(EffBlade, transform.position - new Vector3(1.5f + i, 0f, 0f), Quaternion.identity);
            changeDamage();
            bl.GetComponent<ProjectileController>()._ower = gameObject;
            bl.GetComponent<ProjectileController>().damage = (damagePlayer * 2) / 3;
            yield return new WaitForSeconds(0.1f);
        }
    }
    IEnumerator InstanceEffBladeRight()
    {
        if (photonView.isMine)
        {
            CMR.GetComponent<CameraFollowPVP>().ShakeCamera();
        }
        for (int i = 0; i < 5; i++)
        {
            AudioController.Instance.SoundSkill2Hammer();
            GameObject bl = Instantiate(EffBlade, transform.position + new Vector3(1.5f + i, 0f, 0f), Quaternion.identity);
            changeDamage();
            bl.GetComponent<ProjectileController>()._ower = gameObject;
            bl.GetComponent<ProjectileController>().damage = (damagePlayer * 2) / 3;
            yield return new WaitForSeconds(0.1f);
        }
    }
    IEnumerator CanAttackJump()
    {
        // Attacks count as jump attacks only between 0.2 and 0.5 seconds after the jump starts.
        yield return new WaitForSeconds(0.2f);
        isJumping = true;
        yield return new WaitForSeconds(0.3f);
        isJumping = false;
    }
    IEnumerator InstanceEffHammerLeft()
    {
        if (photonView.isMine)
        {
            CMR.GetComponent<CameraFollowPVP>().ShakeCamera();
        }
        // Three hammer strikes at 2, 4.5 and 7 units, 0.15 seconds apart. Each carries five times
        // a fresh roll.
        for (int i = 0; i < 3; i++)
        {
            AudioController.Instance.SoundSkill2Hammer();
            GameObject ham = Instantiate(skillHammer, transform.position - new Vector3(2f + 2.5f * i, 0f, 0f), Quaternion.identity);
            changeDamage();
            ham.GetComponent<ProjectileController>()._ower = gameObject;
            ham.GetComponent<ProjectileController>().damage = damagePlayer * 5;
            if(photonView.isMine)
                CMR.GetComponent<CameraFollowPVP>().ShakeCamera1();
            yield return new WaitForSeconds(0.15f);
        }
    }
    IEnumerator InstanceEffHammerRight()
    {
        for (int i = 0; i < 3; i++)
        {
            AudioController.Instance.SoundSkill2Hammer();
            GameObject ham = Instantiate(skillHammer, transform.position + new Vector3(2f + 2.5f * i, 0f, 0f), Quaternion.identity);
            changeDamage();
            ham.GetComponent<ProjectileController>()._ower = gameObject;
            ham.GetComponent<ProjectileController>().damage = damagePlayer * 5;
            if (photonView.isMine)
                CMR.GetComponent<CameraFollowPVP>().ShakeCamera1();
            yield return new WaitForSeconds(0.15f);
        }
    }

    IEnumerator EndEffDual()
    {
        // Ends weapon 2's critical buff after 15 seconds by clearing the shared flag.
        yield return new WaitForSeconds(15f);
        EffDualBlade.SetActive(false);
        GameManager.isCrit = false;
    }
    void CheckFinish()
    {
        // Clears every action flag so input and Update's branches accept a new action. It also
        // shows weapon 2's Special again and restores normal time.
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
        if(typeOfWeapon == 2)
        {
            Special.SetActive(true);
        }
        Time.timeScale = 1f;
    }
    public void LifeSteal(int damage)
    {
        // The damage argument is replaced. Outside skills the heal is damage × bonus / 300, and
        // during a skill it is / 1200. For example, 150 × 20 gives 10 and 2 with integer division.
        if (!isSkill1 && !isSkill2 & !isSkill3)
        {
            damage = damagePlayer * (int)GameManager.BonusLifesteal / 300;
        }
        else
        {
            damage = damagePlayer * (int)GameManager.BonusLifesteal / 1200;
        }
        // Heals only below the ceiling and clamps at it. The bar offset grows by heal / max, for
        // example 10 / 12000.
        if (HealthMaxPlayer < currentHealthMaxPlayer)
        {
            HealthMaxPlayer = HealthMaxPlayer + damage;
            if (HealthMaxPlayer > currentHealthMaxPlayer)
            {
                HealthMaxPlayer = currentHealthMaxPlayer;
                HealthClipPlayer.ClipRect = new Rect(0, 0, 1, 1);
            }
            else HealthClipPlayer.ClipRect = new Rect(HealthClipPlayer.ClipRect.x + damage / currentHealthMaxPlayer, 0, 1, 1);
        }
    }
    void IncreaseTuto()
    {
        GameManager.TutorialNoSave = 4;
    }
    void IncreaseTuto1()
    {
        GameManager.TutorialNoSave = 6;
    }
    public void InstanceCombo()
    {
        // Each new hit replaces the shown counter and raises the shared combo count. The
        // two-second removal timer restarts, so only a two-second gap ends the combo.
        if(cb != null)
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
        // The shared combo count returns to 0 when the counter expires.
        GameManager.numberCombo = 0;
        CancelInvoke("DestroyCombo");
    }
    void changeDamage()
    {
        // Rerolls the damage between 80 and 100 percent of randomDamage. For example, 150 gives
        // 120 to 150, and damagePlayer keeps the result until the next reroll.
        damagePlayer = (int)Random.Range(8f * randomDamage / 10f, randomDamage);
    }
    IEnumerator IncreaseDefense()
    {
        Shield.SetActive(true);
        yield return new WaitForSeconds(15f);
        Shield.SetActive(false);
        NumberDef = 1;
    }
    public void get_HitPlayerPVP(int currentdamage, GameObject obj)
    {
        // Every incoming hit, from players or enemies, becomes a CallHitPlayer RPC to all copies
        // of this player.
        photonView.RPC("CallHitPlayer", PhotonTargets.All, currentdamage);
    }
    public void get_HitEnemy(int currentdamage, GameObject obj, bool isBoss)
    {
        photonView.RPC("CallHitPlayer", PhotonTargets.All, currentdamage);
    }
    [PunRPC]
    void CallHitPlayer(int currentdamage)
    {
        // Armor and defense scale the hit. For example, 150 × 1 / 2 = 75 while the shield is up.
        int reducedDamage = (int)(currentdamage * rateArmor / NumberDef);
        // The attacker-side critical chance comes from GameManager and gains 40 while
        // isCritPlayerEnemyPVP is set.
        if (GameManager.isCritPlayerEnemyPVP)
        {
            increaseCrit = 40;
        }
        else increaseCrit = 0;
        if (GameManager.CritPlayerEnemyPVP + increaseCrit > 0)
        {
            // A crit happens when a roll of 0 to 99 reaches 100 minus the chance. For example, a
            // 10 percent chance plus 40 crits on 50 to 99, which is half the time, and doubles the
            // damage.
            int check = Random.Range(0, 100);
            if (check >= 100 - (GameManager.CritPlayerEnemyPVP + increaseCrit))
            {
                currentDmg = reducedDamage * 2;
                isCritttt = true;
            }
            else
            {
                currentDmg = reducedDamage;
                isCritttt = false;
            }
        }
        else
        {
            currentDmg = reducedDamage;
            isCritttt = false;
        }
        // Every hit deals at least 50, even a zero-damage one.
        if (currentDmg < 50) currentDmg = 50;
        // Only the owner subtracts health. The bar offset is -1 + health / max, so half health
        // sits at -0.5, and other copies get the new value from the stream.
        if (photonView.isMine)
        {
            HealthMaxPlayer -= currentDmg;
            HealthClipPlayer.ClipRect = new Rect(-1 + (HealthMaxPlayer / currentHealthMaxPlayer), 0, 1, 1);
        }
        // Every copy shows the damage number, while the player is alive.
        if (!isDeath)
        {
            GameObject blo = Instantiate(systemBlood, transform.position + new Vector3(0, 1.5f, 0), Quaternion.identity);
            blo.GetComponent<TextmeshBlood>().Blood = -currentDmg;
            blo.GetComponent<TextmeshBlood>().isCrit = isCritttt;
        }
        CheckHealth();
    }
    public void returnDamage(int currentDamee)
    {
        get_HitPlayerPVP(currentDamee, null);
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo infor)
    {
        if (stream.isWriting)
        {
            // Write and read order must match exactly: animation, loop, flip, facing, then the six
            // stats.
            stream.SendNext(_animName);
            stream.SendNext(_isLoop);
            stream.SendNext(isFlip);
            stream.SendNext(isright);
            //Local
            stream.SendNext(HealthMaxPlayer);
            stream.SendNext(distanceCanAttackAll);
            stream.SendNext(damagePlayer);
            stream.SendNext(armor);
            stream.SendNext(currentHealthMaxPlayer);
            stream.SendNext(rateArmor);
        }
        else
        {
            //Set Animation
            _animName = (string)stream.ReceiveNext();
            _isLoop = (bool)stream.ReceiveNext();
            isFlip = (bool)stream.ReceiveNext();
            isright = (bool)stream.ReceiveNext();
            //Local
            HealthMaxPlayer = (float)stream.ReceiveNext();
            distanceCanAttackAll = (float)stream.ReceiveNext();
            damagePlayer = (int)stream.ReceiveNext();
            armor = (int)stream.ReceiveNext();
            currentHealthMaxPlayer = (float)stream.ReceiveNext();
            rateArmor = (float)stream.ReceiveNext();
            // Remote copies redraw the bar, recompute the armor factor from the streamed armor and
            // roll base, and run the death check on the received health.
            HealthClipPlayer.ClipRect = new Rect(-1 + (HealthMaxPlayer / currentHealthMaxPlayer), 0, 1, 1);
            randomDamage = damagePlayer;
            rateArmor = 100f / (100 + armor);
            CheckHealth();
        }
    }

    void CheckHealth()
    {
        // Death happens once, when health drops below zero. Play slows to half speed, physics and
        // collision are turned off, and the ragdoll bursts to a random side. Only the owner starts
        // the defeat sequence.
        if (HealthMaxPlayer < 0 && !isDeath)
        {
            AudioController.Instance.SoundPlayerdie();
            HPBAR.SetActive(false);
            isDeath = true;
            Time.timeScale = 0.5f;
            GetComponent<Rigidbody2D>().isKinematic = true;
            GetComponent<Collider2D>().enabled = false;
            int ran = Random.Range(0, 2);
            if (ran == 0)
            {
                GetComponentInChildren<Spine.Unity.Modules.ExplosionRagdoll2D>().isLeft = true;
            }
            else
            {
                GetComponentInChildren<Spine.Unity.Modules.ExplosionRagdoll2D>().isLeft = false;
            }
            GetComponentInChildren<Spine.Unity.Modules.ExplosionRagdoll2D>().Apply();
            if (photonView.isMine)
                StartCoroutine(LoseGame());
        }
    }
    void SetAnimNet()
    {
        if (skeletonAnimationHead != null)
        {
            // Runs each frame on every copy. It applies the mirror flag and restarts the track
            // only when the requested name differs from what is playing, using the loop setting
            // recorded with it.
            skeletonAnimationHead.skeleton.flipX = isFlip;

            if (_animName != string.Empty && skeletonAnimationHead.AnimationName != _animName)
            {
                skeletonAnimationHead.state.SetAnimation(0, _animName, _isLoop);
            }
        }
    }
}

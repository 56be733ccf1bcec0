/*
 * Upgrades the selected item through a crafting animation. A click on the button (OnclickBtn)
 * loads the item named by GameManager.idItem, copies its stats, takes the coins and plays "craft".
 * Spine events from that animation then drive the rest: "down" and "up" tween the item box, and
 * "up" raises the item's level, prices and stats and then reloads stUpgrade. When "craft"
 * completes, the button colliders are swapped back and a tutorial step may advance. The copies
 * made in OnclickBtn are read later by the event handler, so the click must come before the "up"
 * event.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;

public class Ren : MonoBehaviour
{
    private SkeletonAnimation skeletonAnim;
    public GameObject Boxitem;
    public SystemUpgradeController stUpgrade;
    private ItemController items;
    /// <summary>
    /// The fields _color through _armor are copied from the item at click time, and SetInformation
    /// builds the new stats on top of these copies rather than on values already written to the
    /// item.
    /// </summary>
    private int _color;
    private int _levelUpgrade;
    private int _typeOfItem;
    private int _coinUpgrade;
    private float _hp;
    private int _atk;
    private int _armor;
    /// <summary>
    /// Level cap for each color, indexed by _color, so the color must be 0 to 4; for example, a
    /// color 2 item can be upgraded while its level is below 15.
    /// </summary>
    private int[] levelMax = new int[]{ 5,10,15,20,25};
    public GameObject btn;
    public GameObject Right;
    public GameObject ShopCon;
    public GameObject EffRen;
    public Transform PointInstance;

    private void OnEnable()
    {
        // Only the first child of Boxitem is destroyed. Resetting idItem to -1 makes a click play
        // the error sound until an item is chosen again.
        if (Boxitem.transform.childCount > 0)
        {
            Destroy(Boxitem.transform.GetChild(0).gameObject);
        }
        GameManager.idItem = -1;
    }

    void Start()
    {
        skeletonAnim = GetComponent<SkeletonAnimation>();
        // Resetting to the setup pose each time an animation starts keeps bones posed by one
        // animation from carrying over into the next.
        skeletonAnim.state.Start += delegate (Spine.AnimationState a, int b) { skeletonAnim.skeleton.SetToSetupPose(); };
        skeletonAnim.state.Complete += AnimationComplete;
        skeletonAnim.state.Event += ActiveSkill;

    }
    /// <summary>
    /// Handles Spine events raised while animations play and matches each event by its text; any
    /// other event is ignored.
    /// </summary>
    void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.ToString()=="down")
        {
            // On "down" the box shrinks to 0.01 and sinks to local y 0.65 over 0.3 s; "up"
            // reverses both tweens before the upgrade is applied.
            Boxitem.transform.DOScale(0.01f, 0.3f).SetEase(Ease.Linear);
            Boxitem.transform.DOLocalMoveY(0.65f, 0.3f).SetEase(Ease.Linear);
        }
        else if (e.ToString() == "up")
        {
            Boxitem.transform.DOScale(1f, 0.3f).SetEase(Ease.Linear);
            Boxitem.transform.DOLocalMoveY(1.5f, 0.3f).SetEase(Ease.Linear);

            // The color cases differ only in the stat percent and the level bound. For example,
            // coinCost 100 and a level going from 2 to 3 give priceUpgrade 100*4 = 400 and add
            // 400*50/100 = 200 to priceSell.
            switch (_color)
            {
                case 0:
                    items.Information.levelUpgrade += 1;
                    items.Information.priceUpgrade = items.Information.coinCost * (items.Information.levelUpgrade + 1);
                    items.Information.priceSell += items.Information.coinCost * (items.Information.levelUpgrade + 1) * 50 / 100; 
                    // Color 0 adds 20 percent of the current stats; colors 1, 2, 3 and 4 use 10,
                    // 7, 5 and 5.
                    SetInformation(20);
                    // typesOfWeapon is raised only when the new level is a multiple of five and
                    // below this bound, and GameManager.typeWeapon follows it only for items of
                    // type 0.
                    if (items.Information.levelUpgrade < 5 && items.Information.levelUpgrade % 5 == 0)
                    {
                        items.typesOfWeapon++;
                        if (_typeOfItem==0)
                        {
                            GameManager.typeWeapon = items.typesOfWeapon;
                        }
                    }
                    // Reloads stUpgrade once the item has been modified.
                    stUpgrade.LoadData();
                    break;
                case 1:
                    items.Information.levelUpgrade += 1;
                    items.Information.priceUpgrade = items.Information.coinCost * (items.Information.levelUpgrade + 1);
                    items.Information.priceSell += items.Information.coinCost * (items.Information.levelUpgrade + 1) * 50 / 100;
                    SetInformation(10);
                     if (items.Information.levelUpgrade < 10 && items.Information.levelUpgrade % 5 == 0)
                    {
                        items.typesOfWeapon++;
                        if (_typeOfItem == 0)
                        {
                            GameManager.typeWeapon = items.typesOfWeapon;
                        }
                    }
                    stUpgrade.LoadData();
                    break;
                case 2:
                    items.Information.levelUpgrade += 1;
                    items.Information.priceUpgrade = items.Information.coinCost * (items.Information.levelUpgrade + 1);
                    items.Information.priceSell += items.Information.coinCost * (items.Information.levelUpgrade + 1) * 50 / 100;
                    SetInformation(7);
                     if (items.Information.levelUpgrade < 15 && items.Information.levelUpgrade % 5 == 0)
                    {
                        items.typesOfWeapon++;
                        if (_typeOfItem == 0)
                        {
                            GameManager.typeWeapon = items.typesOfWeapon;
                        }
                    }
                    stUpgrade.LoadData();
                    break;
                case 3:
                    items.Information.levelUpgrade += 1;
                    items.Information.priceUpgrade = items.Information.coinCost * (items.Information.levelUpgrade + 1);
                    items.Information.priceSell += items.Information.coinCost * (items.Information.levelUpgrade + 1) * 50 / 100;
                    SetInformation(5);
                     if (items.Information.levelUpgrade < 20 && items.Information.levelUpgrade % 5 == 0)
                    {
                        items.typesOfWeapon++;
                        if (_typeOfItem == 0)
                        {
                            GameManager.typeWeapon = items.typesOfWeapon;
                        }
                    }
                    stUpgrade.LoadData();
                    break;
                case 4:
                    items.Information.levelUpgrade += 1;
                    items.Information.priceUpgrade = items.Information.coinCost * (items.Information.levelUpgrade + 1);
                    items.Information.priceSell += items.Information.coinCost * (items.Information.levelUpgrade + 1) * 50 / 100;
                    SetInformation(5);
                    if (items.Information.levelUpgrade < 25 && items.Information.levelUpgrade % 5 == 0)
                    {
                        items.typesOfWeapon++;
                        if (_typeOfItem == 0)
                        {
                            GameManager.typeWeapon = items.typesOfWeapon;
                        }
                    }
                    stUpgrade.LoadData();
                    break;
            }
        }
        else if (e.ToString() == "attack")
        {
            // On "attack" a sound plays and a new EffRen copy is spawned at PointInstance with no
            // rotation.
            AudioController.Instance.SoundRen();
            Instantiate(EffRen, PointInstance.position, Quaternion.identity);
        }
    }
    /// <summary>
    /// Called by the upgrade button; with no item selected it only plays the error sound.
    /// </summary>
    public void OnclickBtn()
    {
        AudioController.Instance.SoundbuttonAll();
        if (GameManager.idItem !=-1)
        {
            {
                items = DataController.GetListItemByID(GameManager.idItem);
                _color = items.Information.color;
                _levelUpgrade = items.Information.levelUpgrade;
                _typeOfItem = items.typeOfItem;
                _coinUpgrade = items.Information.priceUpgrade;
                _hp = items.Information.hp;
                _atk = items.Information.attack;
                _armor = items.Information.armor;
                // stUpgrade.coinUP receives the price even when the upgrade does not start.
                stUpgrade.coinUP = _coinUpgrade;
                // The upgrade starts only below the color's cap and with enough coins. At the cap
                // with enough coins, nothing happens beyond the click sound.
                if (_levelUpgrade < levelMax[_color] && GameManager.totalCoin >= _coinUpgrade)
                {
                    skeletonAnim.state.SetAnimation(0, "craft", false);
                    GameManager.MaxClip[5]++;
                    GameManager.MaxClipDaily[2]++;
                    // Coins are taken now, before the "up" event applies the upgrade, so the
                    // charge and the level change happen at different moments.
                    GameManager.totalCoin -= _coinUpgrade;
                    // The button's collider stays off and Right's stays on until "craft"
                    // completes, so the upgrade cannot be started twice during one animation.
                    btn.GetComponent<Collider>().enabled = false;
                    Right.GetComponent<Collider>().enabled = true;
                }
                else if (GameManager.totalCoin < _coinUpgrade)
                {
                    ShopCon.GetComponent<ShopController>().ChangeColortextCoin();
                }
            }
        }
        else
        {
            AudioController.Instance.SoundError();
        }
       
    }
    /// <summary>
    /// Runs when a track's animation finishes. Only the "craft" completion, matched by the state's
    /// text, restores the colliders and returns to "idle".
    /// </summary>
    private void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        if (state.ToString()=="craft")
        {
            btn.GetComponent<Collider>().enabled = true;
            Right.GetComponent<Collider>().enabled = false;
            skeletonAnim.state.SetAnimation(0, "idle", false);
            // At tutorial step 2 with TutorialNoSave 3, this advances Tutorial to 3, sets
            // TutorialNoSave to 10 and moves the shop tutorial on.
            if (GameManager.Tutorial==2 && GameManager.TutorialNoSave==3)
            {
                GameManager.Tutorial++;
                GameManager.TutorialNoSave = 10;
                ShopCon.GetComponent<ShopController>().Movetutorial(5);
                ShopCon.GetComponent<ShopController>().Instancemantutorialupgrade();
            }
        }
      

    }
    /// <summary>
    /// Adds percent of the current stats to the copied values. Attack and armor use integer
    /// division, so _atk 50, currentATK 30 and percent 20 give 50 + 600/100 = 56. Hp divides by
    /// 100f and truncates, so currentHP 45 at 20 percent adds 9.
    /// </summary>
    void SetInformation(int percent)
    {
        items.Information.attack = _atk + items.currentATK * percent / 100;
        items.Information.armor = _armor + items.currentarmor * percent / 100;
        items.Information.hp = _hp + (int)(items.currentHP * percent / 100f);
    }
}

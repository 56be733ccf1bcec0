/*
 * Places a dragged jewel into the slot under it. Each frame it raycasts at its own position to
 * track the collider beneath, and create_Jewels uses that collider as the target. A matching craft
 * slot or a BoxJoin box gets a fresh equipped-jewel instance as its child. The slot's indexPos
 * keys the GameManager arrays that record the choice. The source item is then removed from
 * GameManager.ListJewels and destroyed, and SystemJewel on the stjewel object re-sorts.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateJewels : MonoBehaviour {

    GameObject pos, jewel, stjewel, ShopCon;
    public GameObject obj;
    public int types, IdJewel, numberInList, Increase;
    public int levelJW;
    public GameObject jewelEquiped,jewelEquipedJoin;
    // Use this for initialization
    void Start()
    {
        // The sprite name is read from GameManager.nameJewel by type and by levelJW - 1, so levels
        // start at 1; type 0 at level 1 reads nameJewel[0][0].
        GetComponent<tk2dSprite>().SetSprite(GameManager.nameJewel[types][(levelJW - 1)]);
        stjewel = GameObject.FindGameObjectWithTag("stjewel");
        // ShopCon is looked up only in tutorial step 3 and stays null otherwise; its one use in
        // create_Jewels sits behind the same Tutorial == 3 check.
        if (GameManager.Tutorial == 3)
        {
            ShopCon = GameObject.FindGameObjectWithTag("Shop");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // A ray with zero direction returns the collider that contains this point, so pos tracks
        // whatever slot is under the jewel right now.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.zero, 100);
        if (hit.collider != null)
        {
            pos = hit.collider.gameObject;
        }
        else
        {
            pos = null;
        }
    }

    public void create_Jewels()
    {
        // Craft branch: it needs a target, a selected item (idItem not -1) and a slot whose
        // indexType equals this jewel's type.
        if (pos != null && GameManager.idItem != -1 && types == pos.GetComponent<IndexJewels>().indexType)
        {
            AudioController.Instance.SoundbuttonAll();
            // Any jewel already shown in the slot is destroyed first, so the slot keeps a single
            // child.
            if (pos.transform.childCount > 0)
            {
                Destroy(pos.transform.GetChild(0).gameObject);
            }
            jewel = Instantiate(jewelEquiped, pos.transform.position, Quaternion.identity);
            // indexPos selects the entry in each craft array. For slot 2, IndexposCraft[2] becomes
            // 2 and index 2 stores this jewel's list number, increase and id.
            int i = pos.GetComponent<IndexJewels>().indexPos;
            GameManager.IndexposCraft[i] = i;
            GameManager.IdjewelCraft[i] = numberInList;
            GameManager.IncreaseCraft[i] = Increase;
            GameManager.IdJewelss[i] = IdJewel;
            jewel.GetComponent<JewelEquiped>().SetData(IdJewel);
            jewel.transform.parent = pos.transform;
            // Disabling the slot's collider keeps later raycasts from picking this filled slot as
            // a target.
            pos.GetComponent<Collider2D>().enabled = false;
            GameManager.ListJewels.Remove(obj);
            Destroy(obj);

            stjewel.GetComponent<SystemJewel>().SapXep();
            if (GameManager.Tutorial == 3 && GameManager.TutorialNoSave == 2)
            {
                ShopCon.GetComponent<ShopController>().DeleteHandAndInstance();
            }
        }else if(pos != null && pos.gameObject.tag == "BoxJoin") { 
            if (pos.transform.childCount > 0)
            {
                Destroy(pos.transform.GetChild(0).gameObject);
            }
            jewel = Instantiate(jewelEquipedJoin, pos.transform.position, Quaternion.identity);
            int i = pos.GetComponent<IndexJewels>().indexPos;
            GameManager.typeJoinJewel[i] = types;
            GameManager.IdjewelJoin[i] = numberInList;
            GameManager.IdJewelss[i] = IdJewel;
            jewel.GetComponent<JewelEquiped>().SetData(IdJewel);
            jewel.GetComponent<JewelEquiped>().IndexPos = i;
            // The stored join level is read from the new instance after SetData, not from levelJW.
            GameManager.levelJoinJewel[i] = jewel.GetComponent<JewelEquiped>().level;
            jewel.transform.parent = pos.transform;
            pos.GetComponent<Collider2D>().enabled = false;
            GameManager.ListJewels.Remove(obj);
            Destroy(obj);
            
            // Join placement calls GEM before SapXep, while the craft branch calls only SapXep.
            stjewel.GetComponent<SystemJewel>().GEM();
            stjewel.GetComponent<SystemJewel>().SapXep();
        }
    }


}

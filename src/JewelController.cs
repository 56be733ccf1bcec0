/*
 * Displays one jewel from the bag. SetData(id) loads the jewel from DataController and copies its
 * fields. SetImage then draws it and copies the same values onto the attached DragJewels
 * component. A click opens the dialog tagged InfoJewel for this jewel.
 */
using UnityEngine;
using DG.Tweening;

public class JewelController : MonoBehaviour
{
    private int ItemID;
    public int postInList;
    public int typeOfItem;
    private int Increase;
    public int level;

    public tk2dSprite spriteItem;
    private InfoJewel Jewels;
    private GameObject Infojw;
    void Start()
    {
        Infojw = GameObject.FindGameObjectWithTag("InfoJewel");
    }


    public void SetData(int id)
    {
        Jewels = DataController.GetJewelByID(id);
        ItemID = id;
        typeOfItem = Jewels.typeOfItem;
        postInList = Jewels.posInList;
        Increase = Jewels.increase;
        level = Jewels.leveJewel;
        SetImage();
    }

    void SetImage()
    {
        // level is 1-based here: level 1 uses column 0 of the type's sprite list, and level 0
        // would index out of range.
        spriteItem.SetSprite(GameManager.nameJewel[typeOfItem][level - 1]);
        GetComponent<DragJewels>().type = typeOfItem;
        GetComponent<DragJewels>().IDjewel = ItemID;
        GetComponent<DragJewels>().postInL = postInList;
        GetComponent<DragJewels>().IncreaseL = Increase;
        GetComponent<DragJewels>().levelJewel = level;
    }

    void OnclickJewel()
    {
        AudioController.Instance.SoundbuttonAll();
        Infojw.GetComponent<DialogJewelController>().typeOfClick = 0;
        Infojw.transform.position = new Vector3(0, 1, -3);
        // IconItem is set after GetInfoItemShop, so during that call the dialog still holds the
        // previous icon.
        Infojw.GetComponent<DialogJewelController>().GetInfoItemShop(ItemID);
        Infojw.GetComponent<DialogJewelController>().IconItem = this.gameObject;
    }


}

/*
 * One jewel slot on an item. SetData(id) loads the jewel and draws its sprite. Both click handlers
 * open the InfoJewel dialog for it and differ only in the click mode they send (1 or 2). IndexPos
 * is passed as the dialog's IdPos and is not set here.
 */
using UnityEngine;
using DG.Tweening;
public class JewelEquiped : MonoBehaviour
{
    private GameObject Infojw;
    private InfoJewel Jws;
    public int types;
    public int IdJewel;
    public int Increase;
    public int level;
    public int IndexPos;
    void Start()
    {
        Infojw = GameObject.FindGameObjectWithTag("InfoJewel");
    }
    public void SetData(int id)
    {
        Jws = DataController.GetJewelByID(id);
        // When no jewel matches id, the slot keeps its previous fields and sprite.
        if (Jws != null)
        {
            IdJewel = id;
            types = Jws.typeOfItem;
            Increase = Jws.increase;
            level = Jws.leveJewel;
            GetComponent<tk2dSprite>().SetSprite(GameManager.nameJewel[types][level - 1]);
        }

    }
    void OnclickJewel()
    {
        Infojw.GetComponent<DialogJewelController>().typeOfClick = 1;
        Infojw.GetComponent<DialogJewelController>().IdPos = IndexPos;
        Infojw.transform.position = new Vector3(0,1,-3);
        // IdPos and typeOfClick are set before GetInfoItemShop runs; IconItem is set after it.
        Infojw.GetComponent<DialogJewelController>().GetInfoItemShop(IdJewel);
        Infojw.GetComponent<DialogJewelController>().IconItem = this.gameObject;
    }
    void OnclickJewelJoin()
    {
        Infojw.GetComponent<DialogJewelController>().typeOfClick = 2;
        Infojw.GetComponent<DialogJewelController>().IdPos = IndexPos;
        Infojw.transform.position = new Vector3(0, 1, -3);
        Infojw.GetComponent<DialogJewelController>().GetInfoItemShop(IdJewel);
        Infojw.GetComponent<DialogJewelController>().IconItem = this.gameObject;
    }
}

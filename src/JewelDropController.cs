/*
 * Adds a dropped jewel to the bag on Start: it rolls the bonus, shows the sprite and name, and
 * tries to add the jewel. A jewel that is added is also recorded in
 * DataController.JewelDropsInGamePlay. If the bag already holds 30 unused jewels, the object
 * tagged InstanceEnemy is notified instead. When the jewel touches a platform it stops falling and
 * rests at a fixed height.
 */
using UnityEngine;
using DG.Tweening;
public class JewelDropController : MonoBehaviour
{
    public int typeOfItem;
    public tk2dSprite spriteItem;
    private InfoJewel Jewels;

    Color[] colorLight = { new Color(1, 0f, 0f, 1f), new Color(0.3f, 1, 0f, 1), new Color(0f, 0.8f, 1, 1), new Color(1, 1, 0f, 1) };
    string[] nameJewel = { "Ruby", "Emerald", "Sapphies", "Citrine" };
    public tk2dTextMesh texhMeshName;
    private int randomIncrease;
    private int countItem;
    private GameObject Instance;
    void Start()
    {
        // Instance is found before AddJewelsToList, which needs it when the bag is full.
        Instance = GameObject.FindGameObjectWithTag("InstanceEnemy");
        RandomInstance();
        SetImage();
        AddJewelsToList();

    }
    void SetImage()
    {
        spriteItem.SetSprite(GameManager.nameJewel[typeOfItem][0]);
        texhMeshName.color = colorLight[typeOfItem];
        texhMeshName.text = nameJewel[typeOfItem];
    }
    void AddJewelsToList()
    {
        countItem = 0;
        for (int i = 0; i < DataController.JewelBags.Count; i++)
        {
            if (DataController.JewelBags[i].isUse == 0)
            {
                countItem++;
            }

        }
        if (countItem < 30)
        {
            GameManager.CountListJewels++;
            Jewels = DataController.GetInfoJewelBytype(typeOfItem);
            // The same jewel value is added to both lists, with its bag index taken before the
            // first Add.
            InfoJewel jewel = InfoJewel.Create(GameManager.CountListJewels, typeOfItem, 0, randomIncrease, Jewels.priceSell, Jewels.nameJewel, DataController.JewelBags.Count, 1);
            DataController.JewelBags.Add(jewel);
            DataController.JewelDropsInGamePlay.Add(jewel);
        }
        else
        {
            Instance.GetComponent<InstanceEnemyController>().NotificeFullItem();
        }
    }
    void RandomInstance()
    {
        switch (typeOfItem)
        {
            case 0:
                // Bonus ranges, since the int Random.Range excludes its maximum: types 0 and 2
                // give 5–7, type 1 gives 3–6, and type 3 gives 1 or 2.
                randomIncrease = Random.Range(5, 8);
                break;
            case 1:
                randomIncrease = Random.Range(3, 7);
                break;
            case 2:
                randomIncrease = Random.Range(5, 8);
                break;
            case 3:
                randomIncrease = Random.Range(1, 3);
                break;
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Platform")
        {
            // Gravity and velocity are cleared so the jewel stays put; y snaps to -1.8 and z to 0.
            GetComponent<Rigidbody2D>().gravityScale = 0;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            transform.position = new Vector3(transform.position.x, -1.8f, 0);
        }
    }
}

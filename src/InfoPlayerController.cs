/*
 * Activates only the InfoPlayer entry matching GameManager.idWeapon, then has its
 * EquipmentClothsController change the wing.
 */
using UnityEngine;

public class InfoPlayerController : MonoBehaviour
{

    public GameObject[] InfoPlayer;

    void Start()
    {

        ChangePlayer();
        ChangeWings();
    }

    public void ChangePlayer()
    {
        // InfoPlayer needs at least 13 entries; if idWeapon is outside 0–12, all 13 stay hidden.
        for (int i = 0; i < 13; i++)
        {
            if (i == GameManager.idWeapon)
            {
                InfoPlayer[i].SetActive(true);
            }
            else
            {
                InfoPlayer[i].SetActive(false);
            }
        }
    }

    public void ChangeWings()
    {
        InfoPlayer[GameManager.idWeapon].GetComponent<EquipmentClothsController>().ChangeWing();
    }

}

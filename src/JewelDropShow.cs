/*
 * Displays the first-level sprite of jewel type typeOfItem on Start.
 */
using UnityEngine;
using DG.Tweening;
public class JewelDropShow : MonoBehaviour
{
    public tk2dSprite spriteJewel;
    public int typeOfItem;
    void Start()
    {
        spriteJewel.SetSprite(GameManager.nameJewel[typeOfItem][0]);
    }

}

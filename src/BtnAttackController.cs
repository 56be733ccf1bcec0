/*
 * Turns a touch on this button into a player attack. While enabled, it listens for EasyTouch
 * touch-down events and calls PlayerController.OnclickAttack on Player when the touched object is
 * this one.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
public class BtnAttackController : MonoBehaviour
{
    public GameObject Player;

    private void OnEnable()
    {
        EasyTouch.On_TouchDown += BtnAttack;
    }

    private void OnDisable()
    {
        EasyTouch.On_TouchDown -= BtnAttack;
    }

    void BtnAttack(Gesture gesture)
    {
        if (gesture.pickedObject!=null)
        {
            if (gesture.pickedObject==this.gameObject)
            {
                Player.GetComponent<PlayerController>().OnclickAttack();
            }
        }
    }
}

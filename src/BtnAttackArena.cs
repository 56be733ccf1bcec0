using UnityEngine;
using HedgehogTeam.EasyTouch;


public class BtnAttackArena : MonoBehaviour {
    public UIArena controller;
    void OnEnable()
    {
        EasyTouch.On_TouchDown += PVPBtnAttack;

    }

    void OnDisable()
    {
        EasyTouch.On_TouchDown -= PVPBtnAttack;

    }
    public void PVPBtnAttack(Gesture gesture)
    {
        // Every touch anywhere raises On_TouchDown, so only touches that picked this button's own
        // object trigger an attack.
        if (gesture.pickedObject != null && gesture.pickedObject == gameObject)
        {
            // Assumes controller._player is set and carries a PlayerPVP; otherwise this throws.
            PlayerPVP player = controller._player.GetComponent<PlayerPVP>();
            player.OnclickAttack();
        }
    }
}

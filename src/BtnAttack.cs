/*
 * Turns a touch-down on this object, reported through EasyTouch's global event, into an attack on
 * the assigned player; the handler is attached only while the component is enabled.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class BtnAttack : MonoBehaviour {
	public GameObject Player;
	void OnEnable()
	{
		EasyTouch.On_TouchDown += PVPBtnAttack;
	}
	
	void OnDisable()
	{
		EasyTouch.On_TouchDown -= PVPBtnAttack;        // unsubscribe the event        
	}

	public void PVPBtnAttack(Gesture gesture)
	{
		if (gesture.pickedObject != null) {
			if (gesture.pickedObject == gameObject) {
				Player.GetComponent<PlayerPVPOffline> ().OnclickAttack ();
			}
		}
	}
}

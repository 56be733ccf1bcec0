using UnityEngine;

public class PickPlayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Loads the prefab at Resources path "Player/" plus idWeapon, e.g. "Player/3", and centres
        // it under this object.
        GameObject obj = Instantiate(Resources.Load("Player/" + GameManager.idWeapon.ToString())) as GameObject;
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
    }
	
}

/*
 * Holds references to the attack and skill bows, an attack transform and a special object; Start
 * and Update are empty.
 */
using DG.Tweening;
using UnityEngine;

public class BowPlayer : MonoBehaviour
{
    public Transform attackBow;
    public Transform skillBow;
    public Transform attack;
    public GameObject Special;
	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}
}

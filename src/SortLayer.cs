/*
 * Holds a layer name and a sort number for a GameObject.
 */
using UnityEngine;

public class SortLayer : MonoBehaviour {

    public string nameLayer;

    public int sort; 


    void Start () {
    }

}

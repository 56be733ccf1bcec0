/*
 * Lets a jewel icon be dragged. On drag start, a copy of the Jewel prefab appears under the finger
 * and receives this icon's type, ID, list position, bonus and level through its CreateJewels
 * component. The copy follows the finger while dragging. On release it is given this icon as obj,
 * runs create_Jewels and is destroyed.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using HedgehogTeam.EasyTouch;
public class DragJewels : MonoBehaviour
{
    

    public GameObject Jewel;
    private GameObject item_clone;
    public int type ;
    public int IDjewel;
    public int postInL;
    public int IncreaseL;
    public int levelJewel;
    /// <summary>
    /// EasyTouch's events are static and fire for every gesture, so the handlers are attached only
    /// while this object is enabled, and each one checks pickedObject against this object.
    /// </summary>
    void OnEnable(){
        EasyTouch.On_Drag += On_Drag;
        EasyTouch.On_DragStart += On_DragStart;
        EasyTouch.On_DragEnd += On_DragEnd;
    }
    
    void OnDisable(){
        EasyTouch.On_Drag -= On_Drag;
        EasyTouch.On_DragStart -= On_DragStart;
        EasyTouch.On_DragEnd -= On_DragEnd;
    }
    #region Created ability

    private void On_DragStart(Gesture gesture){
        
        if (gesture.pickedObject == gameObject) {
            // The touch is projected 5 units into the scene, the same depth On_Drag uses, so the
            // copy does not jump once dragging starts.
            Vector3 finger = gesture.GetTouchToWorldPoint(5f);
            item_clone = Instantiate(Jewel, finger, Quaternion.identity);
            item_clone.GetComponent<CreateJewels>().types = type;
            item_clone.GetComponent<CreateJewels>().IdJewel = IDjewel;
            item_clone.GetComponent<CreateJewels>().numberInList = postInL;
            item_clone.GetComponent<CreateJewels>().Increase = IncreaseL;
            item_clone.GetComponent<CreateJewels>().levelJW = levelJewel;
        }
    }
    private void On_Drag(Gesture gesture) {
        if (gesture.pickedObject == gameObject) {
            Vector3 finger = gesture.GetTouchToWorldPoint(5f);
            item_clone.transform.position = finger;
        }
    }

    private void On_DragEnd(Gesture gesture) {
        if (gesture.pickedObject == gameObject) {
            // obj is set before create_Jewels runs, and the copy is destroyed right after, so it
            // never outlives the gesture.
            item_clone.GetComponent<CreateJewels>().obj = gameObject;
            
            item_clone.GetComponent<CreateJewels>().create_Jewels();
            Destroy(item_clone);
        }
    }
    #endregion


}

/*
 * Holds a position index and a type index for a GameObject.
 */
using UnityEngine;

public class IndexJewels : MonoBehaviour
{
    public int indexPos;
    public int indexType;
}

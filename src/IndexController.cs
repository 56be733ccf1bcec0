/*
 * Holds one integer index for a GameObject, set by other scripts.
 */
using UnityEngine;

public class IndexController : MonoBehaviour
{
    public int index;
}

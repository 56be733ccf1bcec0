/*
 * Destroys its own game object forty seconds after it starts.
 */
using UnityEngine;

public class DestroyLoading : MonoBehaviour
{
    void Start()
    {
        Destroy(this.gameObject, 40f);
    }
}

/*
 * Moves the camera horizontally with the player and plays short DOTween shakes. The follow pauses
 * while a shake runs.
 */
using DG.Tweening;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject Player;
    public Vector3 offset;
    private bool isShake = false;
    private void Update()
    {
        if (Player != null && !isShake)
        {
            // Example: player x 10 with offset x 1 gives 10 - 1 - 2 = 7, which lies inside
            // -6.5..20.4. The y and z values stay fixed at 0 and -10.
            transform.position = new Vector3(Mathf.Clamp(Player.transform.position.x - offset.x - 2, -6.5f, 20.4f), 0, -10);
        }
    }
    public void ShakeCamera()
    {
        isShake = true;
        transform.DOShakePosition(0.7f, 0.4f, 20, 50).SetEase(Ease.Linear).OnComplete(Finish);
    }
    public void ShakeCamera1()
    {
        isShake = true;
        transform.DOShakePosition(0.2f, 0.25f, 20, 40).SetEase(Ease.Linear).OnComplete(Finish);
    }
    void Finish()
    {
        isShake = false;
    }
}

using UnityEngine;
using DG.Tweening;

public class CameraFollowPVP : MonoBehaviour
{
    public UIArena controller;

    public Vector3 offset;
    bool isShake = false;
    void Update()
    {
        // Follow is paused while a shake tween runs, so the tween and the follow never write the
        // position in the same frame.
        if (controller._player != null&&!isShake)
        {
            // X is clamped to -6.5..58.7; e.g. player x 10 with offset.x 1 gives 7. Y and Z are
            // fixed at 0 and -10.
            transform.position = new Vector3(Mathf.Clamp((controller._player.transform.position.x - offset.x) - 2, -6.5f, 58.7f), 0, -10);

        }
    }
    public void ShakeCamera()
    {
        isShake = true;
        // Finish clears isShake when the tween ends, which lets the follow resume.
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

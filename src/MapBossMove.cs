using UnityEngine;
using DG.Tweening;

public class MapBossMove : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Each boss bobs with its own random height and period, so bosses on the map drift out of
        // step.
        transform.DOMoveY(transform.position.y + Random.Range(0.8f, 1.2f), Random.Range(3f, 4f)).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }
}

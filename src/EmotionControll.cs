using UnityEngine;
using DG.Tweening;

public class EmotionControll : MonoBehaviour
{

    public Vector2 indexEmo;
    Tween tweenMove;
    public BoxCollider _box;
    public UIArena _arenaUI;
    public int _id;
    /// <summary>
    /// The box collider is enabled only after the icon reaches its slot, so it can't be picked
    /// while moving.
    /// </summary>
    public void ShowEmo()
    {
        // Killing the old tween stops its OnComplete, so an interrupted hide never disables the
        // box after a show.
        if (tweenMove != null)
        {
            tweenMove.Kill();
        }
        // Slot offset is indexEmo scaled by 0.7 with Y inverted; e.g. (2,1) moves to (1.4,-0.7).
        tweenMove = transform.DOLocalMove(new Vector2((indexEmo.x * 0.7f), indexEmo.y * -0.7f), 0.5f).OnComplete(ActiveBox);
    }
    public void HideEmo()
    {
        if (tweenMove != null)
        {
            tweenMove.Kill();
        }
        tweenMove = transform.DOLocalMove(Vector2.zero, 0.5f).OnComplete(DeActiveBox);
    }

    public void ChoiceIcon()
    {
        _arenaUI.ChoiceEmo(_id);
        _arenaUI.ShowEmo();
    }

    void ActiveBox()
    {
        _box.enabled = true;
    }
    void DeActiveBox()
    {
        _box.enabled = false;
    }

    void Update()
    {
    }

}

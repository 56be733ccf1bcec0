/*
 * Keeps a pet hovering near the player along the x axis. Each frame, Update measures the
 * horizontal gap. Beyond distanceCanFly, it kills any running tween and walks toward the player at
 * speed. Within range, it starts a linear DOTween leg, and FlipMove chains further legs from each
 * completion. Every leg ends distancefly past the player on the far side, with a random duration
 * between timeMin and timeMax. isMove ensures only one chain starts each time the pet comes back
 * into range.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class PetBuff : MonoBehaviour
{
    public GameObject Player;
    private float distance;
    private bool isMove;

    private Tween _tweenMove;

    public float distancefly;

    public float speed;
    public float distanceCanFly;

    public float timeMin;
    public float timeMax;

    private void Start()
    {
    }

    private void Update()
    {
        distance = Mathf.Abs(transform.position.x - Player.transform.position.x);

        if (distance > distanceCanFly)
        {
            // Killing without completing skips OnComplete, so FlipMove cannot restart the chain
            // while the pet walks.
            _tweenMove.Kill(false);

            // Cleared so a new leg starts once the pet is back in range.
            isMove = false;

            if (transform.position.x < Player.transform.position.x)
            {
                transform.Translate(Vector2.right * speed * Time.deltaTime);
                GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FlipX = true;
            }
            else
            {
                transform.Translate(-Vector2.right * speed * Time.deltaTime);
                GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FlipX = false;
            }
        }
        else
        {
            if (!isMove)
            {
                if (transform.position.x < Player.transform.position.x)
                {
                    // The target is fixed when the leg starts: with the player at 0, distancefly 2
                    // and the pet at -1, the pet tweens to x = 2.
                    _tweenMove = transform.DOMoveX(Player.transform.position.x + distancefly, UnityEngine.Random.Range(timeMin, timeMax)).SetEase(Ease.Linear).OnComplete(FlipMove);

                    GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FlipX = true;
                }
                else
                {
                    _tweenMove = transform.DOMoveX(Player.transform.position.x - distancefly, UnityEngine.Random.Range(timeMin, timeMax)).SetEase(Ease.Linear).OnComplete(FlipMove);
                    GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FlipX = false;
                }

                isMove = true;
            }
        }
    }

    private void FlipMove()
    {
        // Runs when a leg completes. The pet now sits past the player, so the next leg heads back
        // across to the other side.
        if (transform.position.x < Player.transform.position.x)
        {
            _tweenMove = transform.DOMoveX(Player.transform.position.x + distancefly, UnityEngine.Random.Range(timeMin, timeMax)).SetEase(Ease.Linear).OnComplete(FlipMove);
            GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FlipX = true;
        }
        else
        {
            _tweenMove = transform.DOMoveX(Player.transform.position.x - distancefly, UnityEngine.Random.Range(timeMin, timeMax)).SetEase(Ease.Linear).OnComplete(FlipMove);
            GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.FlipX = false;
        }

        isMove = true;
    }

}

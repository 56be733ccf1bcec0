/*
 * Destroys this GameObject when its animation completes. It uses Spine's Complete event when
 * typeOFAnim is 0 and tk2d's AnimationCompleted for any other value.
 */
using Spine.Unity;
using UnityEngine;
using Spine;
public class CompleteAnimController : MonoBehaviour
{
    private  tk2dSpriteAnimator animator;
    public int typeOFAnim;
	// Use this for initialization
	void Start ()
    {
        // Only one animator is looked up, so a value of 0 needs a SkeletonAnimation here, and any
        // other value needs a tk2dSpriteAnimator.
        if (typeOFAnim==0)
        {
            this.GetComponent<SkeletonAnimation>().state.Complete += AnimationComplete;
        }
        else
        {
            animator = GetComponent<tk2dSpriteAnimator>();
            animator.AnimationCompleted += AnimationCompleteDelegate;
        }
    }

    private void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        Destroy(gameObject);
    }

    private void AnimationCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        Destroy(gameObject);
    }
}

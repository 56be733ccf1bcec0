/*
 * Plays "socket" on request and, when it finishes, switches to "animation" and calls
 * systemUp.FinishJoin.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class RunJoin : MonoBehaviour
{
    private SkeletonAnimation skeletonAnim;
    public SystemUpgradeController systemUp;
    void Start()
    {
        skeletonAnim = GetComponent<SkeletonAnimation>();
        skeletonAnim.state.Start += delegate (Spine.AnimationState a, int b) { skeletonAnim.skeleton.SetToSetupPose(); };
        skeletonAnim.state.Complete += AnimationComplete;
    }
    public void Socket()
    {
        skeletonAnim.state.SetAnimation(0, "socket", false);

    }
    private void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        // Completion is matched by the state's text; when any other animation finishes, including
        // "animation", nothing further happens.
        if (state.ToString()== "socket")
        {
            skeletonAnim.state.SetAnimation(0, "animation", false);
            systemUp.FinishJoin();
        }
    }
}

/*
 * Returns the boss skeleton to its setup pose each time any track starts an animation, clearing
 * leftover poses.
 */
using UnityEngine;

public class AnimBulletBoss : MonoBehaviour {

	private Spine.Unity.SkeletonAnimation skeletonAnimationBoss;

	void Start () {
		skeletonAnimationBoss = GetComponent<Spine.Unity.SkeletonAnimation>();
		skeletonAnimationBoss.state.Start += delegate (Spine.AnimationState state, int trackIndex) {    
			skeletonAnimationBoss.skeleton.SetToSetupPose();
		};
	}
}

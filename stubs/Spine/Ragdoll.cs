// Stand-in for spine-unity's 2D ragdoll effects (Spine.Unity.Modules): Apply hands the skeleton to a root Rigidbody2D moved by the engine's physics; no bones.
using UnityEngine;

namespace Spine.Unity.Modules
{
    public class SkeletonRagdoll2D : MonoBehaviour
    {
        public float gravityScale = 1f;

        public bool IsActive { get; private set; }

        /// <summary>The body at the skeleton's root once <see cref="Apply"/> has run (else null).</summary>
        public Rigidbody2D RootRigidbody { get; private set; }

        /// <summary>Turns the skeleton into a ragdoll: a "RagdollRoot" child with a Rigidbody2D.</summary>
        public Rigidbody2D Apply()
        {
            if (IsActive) return RootRigidbody;
            RootRigidbody = RagdollRoot.Make(transform, gravityScale);
            IsActive = true;
            return RootRigidbody;
        }
    }

    /// <summary>A ragdoll flung up and away: to the left when <see cref="isLeft"/> is set.</summary>
    public class ExplosionRagdoll2D : MonoBehaviour
    {
        public bool isLeft;
        public float gravityScale = 1f;
        /// <summary>Speed (units per second) given to the root, up and to the side.</summary>
        public float explosionSpeed = 5f;

        public bool IsActive { get; private set; }

        public Rigidbody2D RootRigidbody { get; private set; }

        public Rigidbody2D Apply()
        {
            if (IsActive) return RootRigidbody;
            RootRigidbody = RagdollRoot.Make(transform, gravityScale);
            RootRigidbody.velocity = new Vector2(isLeft ? -explosionSpeed : explosionSpeed, explosionSpeed);
            IsActive = true;
            return RootRigidbody;
        }
    }

    internal static class RagdollRoot
    {
        internal static Rigidbody2D Make(Transform skeleton, float gravityScale)
        {
            var root = new GameObject("RagdollRoot");
            root.transform.SetParent(skeleton, false);
            var body = root.AddComponent<Rigidbody2D>();
            body.gravityScale = gravityScale;
            return body;
        }
    }
}

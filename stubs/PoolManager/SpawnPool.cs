// Stand-in for PoolManager (PathologicalGames): a spawn pool that reuses despawned instances of each prefab.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        // Per prefab: the instances handed out and the ones waiting (inactive) for reuse.
        private readonly Dictionary<GameObject, List<Transform>> spawned = new Dictionary<GameObject, List<Transform>>();
        private readonly Dictionary<GameObject, Queue<Transform>> despawned = new Dictionary<GameObject, Queue<Transform>>();
        private readonly Dictionary<Transform, GameObject> prefabOf = new Dictionary<Transform, GameObject>();

        /// <summary>
        /// An instance of `prefab` at that place: a despawned one reactivated when there is one,
        /// else a new clone, parented under the pool.
        /// </summary>
        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            if (prefab == null)
            {
                Debug.LogError("SpawnPool.Spawn: prefab is null");
                return null;
            }
            Transform inst = TakeDespawned(prefab);
            if (inst != null)
            {
                inst.position = pos;
                inst.rotation = rot;
                inst.gameObject.SetActive(true);
            }
            else
            {
                inst = Object.Instantiate(prefab, pos, rot, transform).transform;
                prefabOf[inst] = prefab;
            }
            List<Transform> list;
            if (!spawned.TryGetValue(prefab, out list))
            {
                list = new List<Transform>();
                spawned[prefab] = list;
            }
            list.RemoveAll(t => t == null);
            list.Add(inst);
            return inst;
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            return prefab == null ? null : Spawn(prefab.gameObject, pos, rot);
        }

        /// <summary>Deactivates a spawned instance and keeps it for the next Spawn of its prefab.</summary>
        public void Despawn(Transform instance)
        {
            GameObject prefab;
            if (instance == null || !prefabOf.TryGetValue(instance, out prefab))
            {
                Debug.LogError("SpawnPool.Despawn: " + (instance == null ? "null" : instance.name) + " was not spawned by this pool");
                return;
            }
            List<Transform> list;
            if (!spawned.TryGetValue(prefab, out list) || !list.Remove(instance)) return; // already despawned
            instance.gameObject.SetActive(false);
            Queue<Transform> queue;
            if (!despawned.TryGetValue(prefab, out queue))
            {
                queue = new Queue<Transform>();
                despawned[prefab] = queue;
            }
            queue.Enqueue(instance);
        }

        private Transform TakeDespawned(GameObject prefab)
        {
            Queue<Transform> queue;
            if (!despawned.TryGetValue(prefab, out queue)) return null;
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if (t != null) return t; // skip instances destroyed while despawned
            }
            return null;
        }
    }
}

// Replacement of the pooling plug-in (PathologicalGames.PoolManager): the pools that the host adds by
// name. Despawn deactivates the instance and sends it OnDespawned, as a pool does.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {
    public static class PoolManager {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool {
        public void Despawn(Transform instance) {
            instance.gameObject.SetActive(false);
            instance.gameObject.Send("OnDespawned", null, false);
        }
    }
}

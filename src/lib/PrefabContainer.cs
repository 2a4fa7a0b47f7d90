using System.Collections.Generic;
using UnityEngine;

namespace lib
{
    /// <summary>
    /// Serializable prefab list that instantiates the first prefab whose name matches exactly, or
    /// returns null when none matches.
    /// </summary>
    [System.Serializable]
    public class PrefabContainer
    {
        public List<GameObject> prefabs = new List<GameObject>();

        public GameObject InstantiatePrefab(string prefabName)
        {
            GameObject tempPrefab = null;

            foreach (var prefab in prefabs)
            {
                if (prefab.name == prefabName)
                {
                    tempPrefab = Object.Instantiate(prefab);
                    // Stops at the first match, so with duplicate names the earlier list entry
                    // wins.
                    break;
                }
            }

            return tempPrefab;
        }
    }
}

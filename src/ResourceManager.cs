using UnityEngine;

namespace LuaFramework {
    public class ResourceManager : MonoBehaviour {
        /// <summary>
        /// The prefab of that name among the game's resources, null when there is none.
        /// </summary>
        public GameObject LoadPrefab(string name) {
            return Resources.Load<GameObject>(name);
        }
    }
}

using UnityEngine;

namespace LuaFramework {
    public class UIPrefab : MonoBehaviour {
        public GameObject target;       // set in the scene
    }
}

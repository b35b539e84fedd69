using UnityEngine;

namespace LuaFramework {
    /// <summary>
    /// The start: the engine wakes it on the game's first object, and it registers the managers
    /// and starts Lua.
    /// </summary>
    public class Main : MonoBehaviour {
        void Awake() {
            AppFacade.Instance.AddManager("ResourceManager", gameObject.AddComponent<ResourceManager>());
            LuaManager luaMgr = gameObject.AddComponent<LuaManager>();
            AppFacade.Instance.AddManager("LuaScriptMgr", luaMgr);
            luaMgr.InitStart();
        }
    }
}

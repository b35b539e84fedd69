using UnityEngine;

namespace LuaFramework {
    /// <summary>
    /// What Util.MoveTo takes from Lua, filled field by field. ease is DOTween's Ease number.
    /// </summary>
    public class TweenArgs {
        public Vector3 target;
        public float duration;
        public int ease;
        public float delay;
    }
}

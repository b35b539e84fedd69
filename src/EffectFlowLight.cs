using DG.Tweening;
using UnityEngine;

namespace LuaFramework {
    /// <summary>
    /// A light that sweeps once across its widget; progress runs from 0 to 1 over duration seconds.
    /// </summary>
    public class EffectFlowLight : MonoBehaviour {
        public delegate void FlowLightCallback();

        public FlowLightCallback flowLightCallback;
        public float duration = 1f;
        public float progress;
        Tween sweep;

        public void Play() {
            Stop();
            sweep = DOTween.To(() => progress, x => progress = x, 1f, duration).SetEase(Ease.Linear).OnComplete(() => {
                sweep = null;
                if (flowLightCallback != null) flowLightCallback();
            });
        }

        /// <summary>
        /// Ends the sweep at once, without the callback.
        /// </summary>
        public void Stop() {
            if (sweep != null) sweep.Kill();
            sweep = null;
            progress = 0;
        }
    }
}

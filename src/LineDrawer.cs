using DG.Tweening;
using UnityEngine;

namespace LuaFramework {
    /// <summary>
    /// A line through the points, in one colour, kept on its object for a while. The renderer
    /// draws it from these fields.
    /// </summary>
    public class LineDrawer : MonoBehaviour {
        public Vector3[] vertexs;
        public Color color;

        public static LineDrawer Draw(GameObject go, Vector3[] vertexs, float duration, Color color) {
            LineDrawer line = go.AddComponent<LineDrawer>();
            line.vertexs = vertexs;
            line.color = color;
            DOTween.To(() => 0f, x => { }, 1f, duration).OnComplete(() => Destroy(line));
            return line;
        }
    }
}

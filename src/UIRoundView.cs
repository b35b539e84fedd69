using UnityEngine;

namespace LuaFramework {
    /// <summary>
    /// The lobby's round of items, its children.
    /// </summary>
    public class UIRoundView : MonoBehaviour {
        /// <summary>
        /// Puts the child at index sort[i] at the local position that child i held.
        /// </summary>
        public void SortNewRound(int[] sort) {
            Vector3[] places = new Vector3[sort.Length];
            for (int i = 0; i < sort.Length; i++) places[i] = transform.GetChild(i).localPosition;
            for (int i = 0; i < sort.Length; i++) transform.GetChild(sort[i]).localPosition = places[i];
        }
    }
}

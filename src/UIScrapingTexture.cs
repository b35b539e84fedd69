using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

namespace LuaFramework {
    /// <summary>
    /// The scratch card: a cover over its UITexture, one cell a pixel, that the player's drags
    /// clear.
    /// </summary>
    public class UIScrapingTexture : MonoBehaviour {
        public float brushSize = 20f;
        public float finishRate = 0.5f;
        readonly List<LuaFunction> callbacks = new List<LuaFunction>();
        bool[] cleared;
        int width, height, clearedCount;
        bool finished;

        void Awake() {
            Reset();
        }

        /// <summary>
        /// Covers the card again and re-arms the callbacks.
        /// </summary>
        public void Reset() {
            UITexture texture = GetComponent<UITexture>();
            width = texture.width;
            height = texture.height;
            cleared = new bool[width * height];
            clearedCount = 0;
            finished = false;
        }

        public void AddScrapingCallBack(LuaFunction func) {
            callbacks.Add(func);
        }

        /// <summary>
        /// Clears the cover within brushSize of a point local to the widget, whose centre is 0, 0.
        /// Once the cleared share reaches finishRate, each callback is called once.
        /// </summary>
        public void Scrape(Vector3 localPos) {
            float cx = localPos.x + width / 2f, cy = localPos.y + height / 2f;
            for (int y = (int)Math.Max(0, cy - brushSize); y < Math.Min(height, cy + brushSize); y++) {
                for (int x = (int)Math.Max(0, cx - brushSize); x < Math.Min(width, cx + brushSize); x++) {
                    float dx = x + 0.5f - cx, dy = y + 0.5f - cy;
                    if (dx * dx + dy * dy > brushSize * brushSize || cleared[y * width + x]) continue;
                    cleared[y * width + x] = true;
                    clearedCount++;
                }
            }
            if (finished || clearedCount < finishRate * cleared.Length) return;
            finished = true;
            foreach (LuaFunction func in callbacks) func.Call();
        }
    }
}

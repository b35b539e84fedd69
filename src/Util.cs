/*
 * Static helpers that Lua scripts call to reach Unity: logging, number conversion and formatting,
 * file reads, scene-graph lookups, UI widget setters, input and click callbacks, DOTween
 * animations, hashing and encryption. Most methods take a GameObject, fetch one component from it
 * and read or write a single property on it. Lua callbacks arrive as LuaFunction objects and are
 * attached to UI events or to tween completion. Prefabs and atlases come from the resource manager
 * returned by LuaHelper. Calls back into Lua go through the LuaManager registered as
 * "LuaScriptMgr". Encrypt depends on InitEncrypt having stored the public key and IV first.
 */
using DG.Tweening;
using LuaInterface;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace LuaFramework {
    public class Util {

        public Util() {

        }
        /// <summary>
        /// Prints only when AppConst.IsDebug is set, so these messages disappear from non-debug
        /// builds; LogError below ignores the flag and always prints.
        /// </summary>
        public static void Log(string str) {
            if(AppConst.IsDebug)
            {
                Debug.Log(str);
            }
        }
        public static void LogError(string str) {
            Debug.LogError(str);
        }
        public static int Int(object o) {
            return Convert.ToInt32(o);
        }
        /// <summary>
        /// Converts the value and rounds it to two decimals, so 3.14159 comes back as 3.14. This
        /// rounding applies to every value passed from Lua through this helper.
        /// </summary>
        public static float Float(object o) {
            float f = Convert.ToSingle(o);
            return (float)Math.Round(f, 2);
        }
        public static long Long(object o) {
            return Convert.ToInt64(o);
        }
        /// <summary>
        /// Unity's integer Range excludes max, so Random(0, 3) yields 0, 1 or 2. The float overload
        /// below includes both ends.
        /// </summary>
        public static int Random(int min, int max) {
            return UnityEngine.Random.Range(min, max);
        }
        public static float Random(float min, float max) {
            return UnityEngine.Random.Range(min, max);
        }
        /// <summary>
        /// Returns seconds since the Unix epoch as a double whose fraction carries milliseconds;
        /// for example, 1.5 seconds after the epoch gives 1.5. Both tick counts are treated as UTC.
        /// </summary>
        public static double GetTime() {
            DateTime UTCBaseTime = new DateTime(1970, 1, 1, 0, 0, 0);
            double timestamp = new TimeSpan(DateTime.UtcNow.Ticks - UTCBaseTime.Ticks).TotalMilliseconds / 1000.0;
            return timestamp;
        }
        public static void Quit() {
            Application.Quit();
        }
        /// <summary>
        /// Returns null rather than throwing when the file is missing, so Lua callers must check
        /// for nil before using the buffer.
        /// </summary>
        public static LuaByteBuffer ReadFile(string path) {
            // 首先判断文件是否存在
            if (File.Exists(path))
            {
                byte[] bytes = File.ReadAllBytes(path);
                return new LuaByteBuffer(bytes);
            }
            return null;
        }
        /// <summary>
        /// The 10x10 size is only a placeholder, because LoadImage resizes the texture to the
        /// decoded image. Nothing happens when the file is absent.
        /// </summary>
        public static void LoadTexture(GameObject go, string path) {
            UITexture map = go.GetComponent<UITexture>();
            if (File.Exists(path))
            {
                byte[] bytes = File.ReadAllBytes(path);
                if (bytes != null)
                {
                    Texture2D t = new Texture2D(10, 10);
                    t.LoadImage(bytes);
                    map.mainTexture = t;
                }
            }
        }
        /// <summary>
        /// The subnode is a Transform.Find path, so "a/b" descends two levels. Returns null if
        /// either the root or the child is missing, or if the child lacks a T.
        /// </summary>
        public static T Get<T>(GameObject go, string subnode) where T : Component {
            if (go != null) {
                Transform sub = go.transform.Find(subnode);
                if (sub != null) return sub.GetComponent<T>();
            }
            return null;
        }
        public static T Get<T>(Transform go, string subnode) where T : Component {
            if (go != null)
            {
                Transform sub = go.Find(subnode);
                if (sub != null) return sub.GetComponent<T>();
            }
            return null;
        }
        /// <summary>
        /// Unlike the two overloads above, this one does no null checks on the object or the found
        /// child.
        /// </summary>
        public static T Get<T>(Component go, string subnode) where T : Component {
            return go.transform.Find(subnode).GetComponent<T>();
        }
        /// <summary>
        /// Existing components of type T are destroyed before a fresh one is added, so the caller
        /// ends up with a newly initialised instance. Returns null for a null object.
        /// </summary>
        public static T Add<T>(GameObject go) where T : Component {
            if (go != null) {
                T[] ts = go.GetComponents<T>();
                for (int i = 0; i < ts.Length; i++) {
                    if (ts[i] != null) GameObject.Destroy(ts[i]);
                }
                return go.gameObject.AddComponent<T>();
            }
            return null;
        }
        public static T Add<T>(Transform go) where T : Component {
            return Util.Add<T>(go.gameObject);
        }

        public static GameObject Child(GameObject go, string subnode) {
            return Child(go.transform, subnode);
        } 

        public static GameObject Child(Transform go, string subnode) {
            Transform tran = go.Find(subnode);
            if (tran == null) return null;
            return tran.gameObject;
        }

        /// <summary>
        /// The index must be in range for GetChild; the null check after it does not cover an
        /// out-of-range index.
        /// </summary>
        public static GameObject Child(GameObject go, int index) {
            Transform tran = go.transform.GetChild(index);
            if (tran == null) return null;
            return tran.gameObject;
        }
        public static int ChildCount(GameObject go) {
            return go.transform.childCount;
        }
        /// <summary>
        /// Hides an object by pushing its local z to 100000 instead of deactivating it, so its
        /// scripts keep running. IsActive reads this back using a threshold of 10000, so any z
        /// below 10000 counts as visible.
        /// </summary>
        public static void SetActive(GameObject go, bool active) {
            Vector3 position = go.transform.localPosition;
            position.z = active ? 0 : 100000;
            go.transform.localPosition = position;
        }
        /// <summary>
        /// Toggles only the widget component; if the object has no widget this does nothing.
        /// </summary>
        public static void SetUIActive(GameObject go, bool active)
        {
            UIWidget widget = go.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.enabled = active;
            }
        }
        public static bool IsActive(GameObject go) {
            return go.transform.localPosition.z < 10000;
        }

        public static void SetLocalX(GameObject go, float x) {
			Vector3 p = go.transform.localPosition;
			p.x = x;
			go.transform.localPosition = p; 
		}

        public static void SetLocalY(GameObject go, float y) {
			Vector3 p = go.transform.localPosition;
			p.y = y;
			go.transform.localPosition = p; 
		}

        public static void SetScale(GameObject go, Vector3 scale) {
			go.transform.localScale = scale; 
		}
        public static Vector3 GetScale(GameObject go) {
            return go.transform.localScale;
        }
		public static Vector3 GetPosition(GameObject go) {
			return go.transform.position; 
		}
        public static void SetPosition(GameObject go, Vector3 pos) {
            go.transform.position = pos;
        }
		public static Vector3 GetLocalPosition(GameObject go) {
			return go.transform.localPosition; 
		}
        public static void SetLocalPosition(GameObject go, Vector3 pos) {
            go.transform.localPosition = pos;
        }
        public static void SetRotation(GameObject go, Vector3 eulerAngle) {
            go.transform.eulerAngles = eulerAngle;
        }
        public static void SetLocalRotation(GameObject go, Vector3 eulerAngle)
        {
            go.transform.localEulerAngles = eulerAngle;
        }
        public static Vector3 GetLocalRotation(GameObject go) {
            return go.transform.localEulerAngles;
        }
        public static Vector3 WorldToLocal(GameObject go, Vector3 pos) {
            return go.transform.InverseTransformPoint(pos);
        }
        public static Vector3 LocalToWorld(GameObject go, Vector3 pos)
        {
            return go.transform.TransformPoint(pos);
        }
        /// <summary>
        /// Rotates the vector about the z axis, which is the screen plane for 2D UI. For example,
        /// (1,0,0) rotated by 90 becomes about (0,1,0).
        /// </summary>
        public static Vector3 RotateVector(Vector3 target, float angle) {
            return Quaternion.AngleAxis(angle, Vector3.forward) * target;
        }

        /// <summary>
        /// Checks that the current atlas contains the sprite before switching to it. On a miss it
        /// returns false and leaves the sprite as it was. On a hit it also resizes the widget to
        /// the sprite's native pixel size.
        /// </summary>
        public static bool TrySetSprite(GameObject go, string spriteName)
        {
            UISprite sprite = go.GetComponent<UISprite>();
            UISpriteData spriteData = sprite.atlas.GetSprite(spriteName);
            if(spriteData != null)
            {
                sprite.spriteName = spriteName;
                sprite.MakePixelPerfect();
                return true;
            }
            return false;
        }
        public static bool TrySetSprite(GameObject go, string spriteName, bool isPerfect)
        {
            UISprite sprite = go.GetComponent<UISprite>();
            UISpriteData spriteData = sprite.atlas.GetSprite(spriteName);
            if (spriteData != null)
            {
                sprite.spriteName = spriteName;
                if(isPerfect)
                {
                    sprite.MakePixelPerfect();
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// The int is cast straight to the sprite's Flip enum, so Lua must pass that enum's numeric
        /// values.
        /// </summary>
        public static void SetSpriteFlip(GameObject go, int flip)
        {
            UISprite sprite = go.GetComponent<UISprite>();
            sprite.flip = (UIBasicSprite.Flip)flip;
        }

        public static void SetSpriteWidth(GameObject go, int width)
        {
            UISprite sprite = go.GetComponent<UISprite>();
            sprite.width = width;
        }
        public static void SetSpriteHeight(GameObject go, int height)
        {
            UISprite sprite = go.GetComponent<UISprite>();
            sprite.height = height;
        }

        /// <summary>
        /// Unlike TrySetSprite, this sets the name without first checking that the atlas contains
        /// it.
        /// </summary>
        public static void SetSprite(GameObject go, string spriteName) {
            UISprite sprite = go.GetComponent<UISprite>();
            sprite.spriteName = spriteName;
            sprite.MakePixelPerfect();
        }
        public static void SetSprite(GameObject go, string spriteName,bool isPerfect)
        {
            UISprite sprite = go.GetComponent<UISprite>();
            sprite.spriteName = spriteName;
            if (isPerfect)
            {
                sprite.MakePixelPerfect();
            }
        }
        /// <summary>
        /// Loads the atlas prefab by name through the resource manager. The sprite is changed only
        /// when both the prefab and its UIAtlas component are found; otherwise it is left as it
        /// was.
        /// </summary>
        public static void SetSprite(GameObject go, string atlasName,string spriteName)
        {
            UISprite sprite = go.GetComponent<UISprite>();
            ResourceManager manager = LuaHelper.GetResManager();
            GameObject bundle = manager.LoadPrefab(atlasName);
            if (bundle != null)
            {
                UIAtlas atlas = bundle.GetComponent<UIAtlas>();
                if (atlas != null)
                {
                    sprite.atlas = atlas;
                    sprite.spriteName = spriteName;
                }
            }
        }
        /// <summary>
        /// Returns early when the sprite already uses an atlas with this name, which skips the
        /// prefab load. The spriteName is left unchanged, so it must also exist in the new atlas.
        /// </summary>
        public static void SetSpriteAtlas(GameObject go,string atlasName)
        {
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite.atlas.name == atlasName)
                return;
            ResourceManager manager = LuaHelper.GetResManager();
            GameObject bundle = manager.LoadPrefab(atlasName);
            if (bundle != null)
            {
                UIAtlas atlas = bundle.GetComponent<UIAtlas>();
                if (atlas != null)
                {
                    sprite.atlas = atlas;
                }
            }
        }
        /// <summary>
        /// The int is cast to Unity's FontStyle enum, so the values follow that enum's order.
        /// </summary>
        public static void SetFontType(GameObject go, int fontType)
        {
            UILabel label = go.GetComponent<UILabel>();
            label.fontStyle = (FontStyle)fontType;
        }
        public static void SetLabel(GameObject go, string text) {
            UILabel label = go.GetComponent<UILabel>();
            label.text = text;
        } 
		public static string GetLabel(GameObject go) {
			UILabel label = go.GetComponent<UILabel>();
			return label.text;
		}
		public static Vector2 GetLabelPrintSize(GameObject go) {
			UILabel label = go.GetComponent<UILabel>();
			return label.printedSize;
		}
        /// <summary>
        /// The int is cast to the label's Overflow enum, so it uses that enum's numeric values.
        /// </summary>
        public static void SetLabelOverFlowMethod(GameObject go, int overflow)
        {
            UILabel label = go.GetComponent<UILabel>();
            label.overflowMethod = (UILabel.Overflow)overflow;
        }
		public static void SelectInput(GameObject go) {
			UIInput input = go.GetComponent<UIInput>();
			input.isSelected = true;
		} 
		public static void SetInput(GameObject go, string text) {
			UIInput input = go.GetComponent<UIInput>();
			input.value = text;
		}
		public static string GetInput(GameObject go) {
			UIInput input = go.GetComponent<UIInput>();
			return input.value;
		}
        public static void SetInputDefault(GameObject go, string text) {
            UIInput input = go.GetComponent<UIInput>();
            input.defaultText = text;
        } 
		/// <summary>
		/// Each call appends another handler, so registering twice makes the Lua function run twice
		/// per submit.
		/// </summary>
		public static void AddInputSubmit(GameObject go, LuaFunction func) {
			UIInput input = go.GetComponent<UIInput>(); 
			input.onSubmit.Add (new EventDelegate(new EventDelegate.Callback(func.Call)));
		} 
		public static void AddInputChangeDelegate(GameObject go, LuaFunction func) {
			UIInput input = go.GetComponent<UIInput>(); 
			input.onChange.Add (new EventDelegate(new EventDelegate.Callback(func.Call)));
		}
		/// <summary>
		/// Returns the widget's local width and height as a Vector2.
		/// </summary>
		public static Vector2 GetUISize(GameObject go) {
			UIWidget widget = go.GetComponent<UIWidget>(); 
			return widget.localSize;
		}
		public static void SetUISize(GameObject go, int w, int h) {
			UIWidget widget = go.GetComponent<UIWidget>(); 
			widget.width = w;
			widget.height = h;
		}
        public static void SetUIHeight(GameObject go, int h)
        {
            UIWidget widget = go.GetComponent<UIWidget>();
            widget.height = h;
        }
		public static int GetDepth(GameObject go) {
			UIWidget widget = go.GetComponent<UIWidget>(); 
			return widget.depth;
		}
		public static void SetDepth(GameObject go, int depth) {
			UIWidget widget = go.GetComponent<UIWidget>(); 
			widget.depth = depth;
		}
        /// <summary>
        /// UIRect is looked up rather than UIWidget so this works on panels as well as widgets; the
        /// Alpha tween helpers below use the same lookup.
        /// </summary>
        public static void SetAlpha(GameObject go, float alpha)
        {
            UIRect widget = go.GetComponent<UIRect>();
            widget.alpha = alpha;
        }
        public static void SetColor(GameObject go, Color color)
        {
            UIWidget widget = go.GetComponent<UIWidget>();
            widget.color = color;
        }
        public static void SetOutlineColor(GameObject go, Color color)
        {
            UILabel label = go.GetComponent<UILabel>();
            label.effectColor = color;
        }
        public static void SetGradientColor(GameObject go, Color top, Color bottom)
        {
            UILabel label = go.GetComponent<UILabel>();
            label.gradientTop = top;
            label.gradientBottom = bottom;
        }
        public static void SetLabelEffect(GameObject go, Color top, Color bottom, Color effect)
        {
            UILabel label = go.GetComponent<UILabel>();
            label.gradientTop = top;
            label.gradientBottom = bottom;
            label.effectColor = effect;
        }

        /// <summary>
        /// GetComponent&lt;MonoBehaviour&gt; returns the first behaviour found on the object, so on
        /// objects with several scripts only that one is toggled.
        /// </summary>
        public static void SetEnable(GameObject go, bool enable) {
            MonoBehaviour behaviour = go.GetComponent<MonoBehaviour>();
            if(behaviour)  behaviour.enabled = enable;
        }
        public static void SetParent(GameObject go, GameObject parent)
        {
            // Assigning transform.parent keeps the world position, so the local position changes
            // to match the new parent.
            go.transform.parent = parent.transform;
        }
        /// <summary>
        /// Position and scale are reset in local space, but rotation is written through world
        /// eulerAngles.
        /// </summary>
        public static void ResetTransform(GameObject go) {
            go.transform.localPosition = Vector3.zero;
            go.transform.eulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }
		/// <summary>
		/// Creates a sibling clone: it is placed under the same parent with the same local
		/// position, rotation, scale and layer as the source.
		/// </summary>
		public static GameObject Copy(GameObject go) {
			GameObject _go = GameObject.Instantiate(go);
			_go.transform.parent = go.transform.parent;
			_go.transform.localPosition = go.transform.localPosition;
			_go.transform.localRotation = go.transform.localRotation;
			_go.transform.localScale = go.transform.localScale;
			_go.layer = go.layer;
			return _go;
		}
		/// <summary>
		/// Instantiates a prefab loaded through the resource manager, puts it under the given
		/// parent, and zeroes its local position and rotation with scale set to one, so it sits at
		/// the parent's origin.
		/// </summary>
		public static GameObject NewPrefab(string name, GameObject parent) {
			ResourceManager manager = LuaHelper.GetResManager();
			GameObject prefab = manager.LoadPrefab(name);
			GameObject _go = GameObject.Instantiate(prefab);
			_go.transform.parent = parent.transform;
			_go.transform.localPosition = Vector3.zero;
			_go.transform.localEulerAngles = Vector3.zero;
			_go.transform.localScale = Vector3.one;
			return _go;
		}

		public static GameObject Peer(GameObject go, string subnode) {
			return Peer(go.transform, subnode);
		}

		/// <summary>
		/// Finds a sibling by searching the object's parent; the object needs a parent.
		/// </summary>
		public static GameObject Peer(Transform go, string subnode) {
			Transform tran = go.parent.Find(subnode);
			if (tran == null) return null;
			return tran.gameObject;
		}

		/// <summary>
		/// Each byte becomes two lowercase hex digits, so the 16-byte digest gives a 32-character
		/// string. The final PadLeft does not change a string that is already 32 characters long.
		/// </summary>
		public static string md5(string source) {
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			byte[] data = Encoding.UTF8.GetBytes(source); 
            byte[] md5Data = md5.ComputeHash(data, 0, data.Length);
            md5.Clear();
			
			string destString = string.Empty;
			for (int i = 0; i < md5Data.Length; i++) {
				destString += System.Convert.ToString(md5Data[i], 16).PadLeft(2, '0');
			}
			destString = destString.PadLeft(32, '0');
            return destString;
		}
        /// <summary>
        /// Any failure, such as a missing file, is rethrown as a plain Exception whose message
        /// carries the original message. The result uses the same lowercase hex form as md5.
        /// </summary>
        public static string md5file(string file)
        {
            try
            {
                FileStream fs = new FileStream(file, FileMode.Open);
                System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(fs);
                fs.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("md5file() fail, error:" + ex.Message);
            }
        }
        /// <summary>
        /// Hashes the current tick count, the device identifier and 16 random bytes, so each call
        /// returns a new 32-character hex string. Encrypt uses that string as its AES key.
        /// </summary>
        public static string RandomMD5()
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(DateTime.Now.Ticks);
            strBuilder.Append(SystemInfo.deviceUniqueIdentifier);
            byte[] randomBytes = new byte[16];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(randomBytes);
            }
            strBuilder.Append(Convert.ToBase64String(randomBytes));
            return md5(strBuilder.ToString());
        }
        /// <summary>
        /// Walks from the last child down to the first. Destroy is deferred until the end of the
        /// frame, so childCount does not shrink during the loop.
        /// </summary>
        public static void ClearChild(Transform go) {
            if (go == null) return;
            for (int i = go.childCount - 1; i >= 0; i--) {
                GameObject.Destroy(go.GetChild(i).gameObject);
            }
        }
        /// <summary>
        /// Runs the .NET collector, then unloads unreferenced Unity assets, then collects garbage
        /// on the Lua side if the Lua manager exists.
        /// </summary>
        public static void ClearMemory() {
            GC.Collect();
            Resources.UnloadUnusedAssets();
            LuaManager mgr = AppFacade.Instance.GetManager<LuaManager>("LuaScriptMgr");
            if (mgr != null) {
                mgr.LuaGC();
            }
        }
        /// <summary>
        /// Mobile uses persistentDataPath/luaframework/. The macOS editor uses the folder that
        /// holds Assets, so "/Proj/Assets" gives "/Proj/luaframework/". Every other platform falls
        /// back to "c:/luaframework/".
        /// </summary>
        public static string DataPath {
            get {
                string game = "LuaFramework".ToLower();
                if (Application.isMobilePlatform)
                {
                    return Application.persistentDataPath + "/" + game + "/";
                }
                if (Application.platform == RuntimePlatform.OSXEditor)
                {
                    int i = Application.dataPath.LastIndexOf('/');
                    return Application.dataPath.Substring(0, i + 1) + game + "/";
                }
                return "c:/" + game + "/";
            }
        }
        public static string AppContentPath() {
            return Application.streamingAssetsPath + "/";
        }
		/// <summary>
		/// Returns the numeric value of Unity's RuntimePlatform enum, so Lua must compare it
		/// against those enum numbers.
		/// </summary>
		public static int GetPlatform() {
			return (int)Application.platform;
		}

		/// <summary>
		/// The handler passes the object it was registered on to Lua, not the event's sender
		/// argument. Handlers accumulate with +=, so repeated calls stack up.
		/// </summary>
		public static void AddClick(GameObject go, LuaFunction func) {
			UIEventListener.Get(go).onClick += delegate(GameObject o) {
				func.Call(go);
			};
		}
		        
        public static void AddDragOver(GameObject go, LuaFunction func)
        {
            UIEventListener.Get(go).onDragOver += delegate (GameObject o) {
                func.Call(go);
            };
        }

        public static void AddDragOut(GameObject go, LuaFunction func)
        {
            UIEventListener.Get(go).onDragOut += delegate (GameObject o) {
                func.Call(go);
            };
        }
        /// <summary>
        /// Lua receives the object and whether the press began (true) or ended (false).
        /// </summary>
        public static void AddPress(GameObject go, LuaFunction func)
        {
            UIEventListener.Get (go).onPress += delegate(GameObject o, bool isPress) {
                func.Call(go, isPress);
			}; 
		}
        /// <summary>
        /// Enables or disables click input by toggling the BoxCollider; it does nothing if the
        /// object has no BoxCollider.
        /// </summary>
        public static void SetButton(GameObject go, bool enable)
        {
            BoxCollider collider = go.GetComponent<BoxCollider>();
            if (collider != null)
            {
                collider.enabled = enable;
            }
        }
		/// <summary>
		/// Bounds are exclusive, so 9999 stays "9999" while 10000 becomes "10K". Values are rounded
		/// to two decimals, away from zero at the midpoint, and trailing zeros are dropped, so
		/// 1234567 becomes "1.23M" and 25000 becomes "25K".
		/// </summary>
		public static string FormatNumber(long num) {
			if (num < 10000 && num > -10000) {
				return num.ToString();
			}else if (num < 1000000 && num > -1000000) {
                return Math.Round((num / 1000.0),2, MidpointRounding.AwayFromZero) + "K";
			}else if (num < 1000000000 && num > -1000000000) {
                return Math.Round((num / 1000000.0),2, MidpointRounding.AwayFromZero) + "M";
			} else {
                return Math.Round((num / 1000000000.0),2, MidpointRounding.AwayFromZero) + "B";
			}
		}
        /// <summary>
        /// Integer division truncates toward zero, so 12999 gives "12K" and -12999 gives "-12K",
        /// with no decimals.
        /// </summary>
        public static string FormatToInteger(long num) {
            if (num < 10000 && num > -10000)
            {
                return num.ToString();
            }
            else if (num < 1000000 && num > -1000000)
            {
                return (num / 1000) + "K";
            }
            else if (num < 1000000000 && num > -1000000000)
            {
                return (num / 1000000) + "M";
            }
            else
            {
                return (num / 1000000000) + "B";
            }
        }
        /// <summary>
        /// Adds group separators using the current culture, so 1234567 usually becomes "1,234,567".
        /// </summary>
        public static string NumberToString(long num) {
            return num.ToString("N0");
        }
        /// <summary>
        /// The size is in K. Values above 1000 are shown in M with one decimal, so 1500 gives
        /// "1.5M", while exactly 1000 still gives "1000K".
        /// </summary>
        public static string FormatSize(float size) {
            if(size > 1000) {
                return Math.Round(size * 0.001f, 1) + "M";
            }else {
                return size + "K";
            }
        }
        /// <summary>
        /// Reports true only for the local-area reachability state, so mobile data counts as not
        /// Wi-Fi.
        /// </summary>
        public static bool IsWifi() {
            return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
        }
        public static void AddBoxCollider(GameObject go, Vector3 size) {
            BoxCollider collider = go.AddComponent<BoxCollider>();
            collider.size = size;
        }
        public static void RemoveBoxCollider(GameObject go) {
            BoxCollider collider = go.GetComponent<BoxCollider>();
            if(collider != null) {
                GameObject.Destroy(collider);
            }
        }

        public static GameObject LoadPrefab(string name) {
            ResourceManager manager = LuaHelper.GetResManager();
            GameObject prefab = manager.LoadPrefab(name);
            return prefab;
        }
        
        /// <summary>
        /// The module and function names are joined with a dot, so ("Game", "Start") calls
        /// "Game.Start". Returns null when the Lua manager is not registered.
        /// </summary>
        public static object[] CallMethod(string module, string func, params object[] args) {
            LuaManager luaMgr = AppFacade.Instance.GetManager<LuaManager>("LuaScriptMgr");
            if (luaMgr == null) return null;
            return luaMgr.CallFunction(module + "." + func, args);
        }

        public static void ShakeRotation(GameObject go, float duration) {
            // Shakes only around z, by up to 30 degrees. When it finishes, the world rotation is
            // set to zero rather than to the rotation the object had before.
            go.transform.DOShakeRotation(duration, new Vector3(0.0f, 0.0f, 30.0f), 100, 90, true).OnComplete(() => {
                go.transform.eulerAngles = Vector3.zero;
            });
        }
        /// <summary>
        /// Saves the local position first and restores it when the shake completes, so accumulated
        /// jitter does not leave the object offset.
        /// </summary>
        public static void ShakePosition(GameObject go, float duration, Vector3 strength) {
            Vector3 pos = go.transform.localPosition;
            go.transform.DOShakePosition(duration, strength, 100, 90, false, true).OnComplete(() =>
            {
                go.transform.localPosition = pos;
            });
        }
        /// <summary>
        /// Same as ShakePosition but with a fixed strength of 5 on x and y and none on z.
        /// </summary>
        public static void ShakePoker(GameObject go, float duration)
        {
            Vector3 pos = go.transform.localPosition;
            go.transform.DOShakePosition(duration, new Vector3(5.0f, 5.0f, 0.0f), 100, 90, false, true).OnComplete(() =>
            {
                go.transform.localPosition = pos;
            });
        }

        /// <summary>
        /// Four yoyo loops run up, down, up, down, so the object ends at its starting scale after
        /// pulsing toward 1.2 twice.
        /// </summary>
        public static void ShakeScale(GameObject go, float duration) {
            Tweener tweener = go.transform.DOScale(1.2f, duration);
            tweener.SetEase(Ease.Linear);
            tweener.SetLoops(4, LoopType.Yoyo);
        }

        /// <summary>
        /// Fades alpha to 1 while scaling to 1 with an overshooting ease; callers typically start
        /// from a smaller scale and zero alpha for the pop-in to show.
        /// </summary>
        public static void ShowWindow(GameObject go, float duration)
        {
            Util.Alpha(go, duration, 1f);
            Tweener tweener = go.transform.DOScale(1.0f, duration);
            tweener.SetEase(Ease.OutBack);
        }
        public static void ShowWindow(GameObject go, float duration, LuaFunction func)
        {
            Util.Alpha(go, duration, 1f);
            Tweener tweener = go.transform.DOScale(1.0f, duration);
            tweener.SetEase(Ease.OutBack);
            tweener.OnComplete(()=> {
                if(func != null) func.CallOnce();
            });
        }
        /// <summary>
        /// The mirror of ShowWindow: fades to 0 while shrinking to 0.3. A null object is ignored,
        /// and the callback runs once after the scale tween ends.
        /// </summary>
        public static void CloseWindow(GameObject go, float duration, LuaFunction func)
        {
            if (go == null) return;
            Util.Alpha(go, duration, 0f);
            Tweener tweener = go.transform.DOScale(0.3f, duration);
            tweener.SetEase(Ease.InBack);
            tweener.OnComplete(() => {
                if (func != null) func.CallOnce();
            });
        }

        public static void OpenURL(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            Application.OpenURL(url);
        }

        public static void OpenWebView(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

			if (url.StartsWith ("market://")) 
			{   
				OpenURL (url);
				return;
			}

            UIWebView webView = UIWebView.Create(null);
            webView.OpenWebView(url, 0, 0);
        }
        /// <summary>
        /// On the market path the Lua function is disposed because it will not be called. Otherwise
        /// it is invoked once when the web view closes.
        /// </summary>
        public static void OpenWebView(string url, LuaFunction func)
        {
            if (url.StartsWith("market://"))
            {
                if(func != null) func.Dispose();
                OpenURL(url);
                return;
            }

				UIWebView webView = UIWebView.Create(new UIWebView.CloseViewDelegate(func.CallOnce));
            webView.OpenWebView(url, 0, 0);
        }

        public static void Move(GameObject go, float duration, Vector3 pos) {
            go.transform.DOLocalMove(pos, duration, false);
        }
        public static void Move(GameObject go, float duration, Vector3 pos, LuaFunction func)
        {
            Tweener tweener = go.transform.DOLocalMove(pos, duration, false);
            if (func != null)
            {
                tweener.OnComplete(func.CallOnce);
            }
        }
        public static void Move(GameObject go, float duration, float delay, Vector3 pos, LuaFunction func)
        {
            Tweener tweener = go.transform.DOLocalMove(pos, duration, false);
            tweener.SetDelay(delay);
            if (func != null)
            {
                tweener.OnComplete(func.CallOnce);
            }
        }

        /// <summary>
        /// The ease arrives as an int and is cast to DOTween's Ease enum, so Lua must use that
        /// enum's numeric values.
        /// </summary>
        public static void MoveTo(GameObject go, TweenArgs args, LuaFunction func)
        {
            Tweener tweener = go.transform.DOLocalMove(args.target, args.duration, false);
            tweener.SetEase((Ease)args.ease);
            tweener.SetDelay(args.delay);
            if (func != null)
            {
                tweener.OnComplete(func.CallOnce);
            }
        }

        public static void Scale(GameObject go, float duration, float scale) {
            go.transform.DOScale(scale, duration);
        }
        public static void Scale(GameObject go, float duration, Vector3 scale)
        {
            go.transform.DOScale(scale, duration);
        }
        public static void Scale(GameObject go, float duration, float delay, float scale, LuaFunction func)
        {
            Tweener tweener = go.transform.DOScale(scale, duration);
            tweener.SetDelay(delay);
            if (func != null)
            {
                tweener.OnComplete(func.CallOnce);
            }
        }
        public static void ScaleY(GameObject go, float duration, float scale, LuaFunction func)
        {
            Tweener tweener = go.transform.DOScaleY(scale, duration);
            if (func != null)
            {
                tweener.OnComplete(func.CallOnce);
            }
        }

        /// <summary>
        /// Starts from zero scale every time, so repeated calls replay the full pop-in to scale 1.
        /// </summary>
        public static void PlayScale(GameObject go, float duration) {
            go.transform.localScale = Vector3.zero;
			Tweener tweener = go.transform.DOScale(1f, duration);
			tweener.SetEase(Ease.OutBack);
        }
        public static void PlayScale(GameObject go, float duration, float scale, LuaFunction func) {
            Tweener tweener = go.transform.DOScale(scale, duration);
            tweener.SetEase(Ease.OutBack);
            if (func != null)
            {
                tweener.OnComplete(func.CallOnce);
            }
        }
        
        /// <summary>
        /// RotateMode.Fast takes the shortest route to the target angles.
        /// </summary>
        public static void Rotation(GameObject go, float duration, Vector3 angle) {
            go.transform.DOLocalRotate(angle, duration, RotateMode.Fast);
        }
        public static void Rotation(GameObject go, float duration, Vector3 angle, LuaFunction func) {
            Tweener tweener = go.transform.DOLocalRotate(angle, duration, RotateMode.Fast);
            if(func != null) {
                tweener.OnComplete(func.CallOnce);
            }
        }
        /// <summary>
        /// LocalAxisAdd treats the angle as an offset, so only z is added; x and y stay as they
        /// are.
        /// </summary>
        public static void RotationZ(GameObject go, float duration, float z, LuaFunction func)
        {
            Vector3 angle = Vector3.zero;
            angle.z = z;
            Tweener tweener = go.transform.DOLocalRotate(angle, duration, RotateMode.LocalAxisAdd);
            if (func != null)
            {
                tweener.OnComplete(func.CallOnce);
            }
        }

        /// <summary>
        /// Tweens through getter and setter lambdas on the UIRect found on the object, which lets
        /// DOTween animate a property that has no built-in shortcut.
        /// </summary>
        public static void Alpha(GameObject go, float duration, float alpha)
        {
            UIRect widget = go.GetComponent<UIRect>();
            DOTween.To(() => widget.alpha, x => widget.alpha = x, alpha, duration);
        }

        public static void Alpha(GameObject go, float duration, float alpha, LuaFunction func)
        {
            UIRect widget = go.GetComponent<UIRect>();
            Tweener tweener = DOTween.To(() => widget.alpha, x => widget.alpha = x, alpha, duration);
            if (func != null)
            {
                tweener.OnComplete(func.CallOnce);
            }
        }

        /// <summary>
        /// Moves through the points in local space along straight segments. MovePath2 differs only
        /// in easing in and out over the whole path.
        /// </summary>
        public static void MovePath(GameObject go, Vector3[] path, float duration, LuaFunction func)
        {
            Tweener tweener = go.transform.DOLocalPath(path, duration, PathType.Linear, PathMode.Full3D, 10);
            if (func != null)
            {
                tweener.OnComplete(func.CallOnce);
            }
        }
        public static void MovePath2(GameObject go, Vector3[] path, float duration, LuaFunction func)
        {
            Tweener tweener = go.transform.DOLocalPath(path, duration, PathType.Linear, PathMode.Full3D, 10);
            tweener.SetEase(Ease.InOutQuart);
            if (func != null)
            {
                tweener.OnComplete(func.CallOnce);
            }
        }
        /// <summary>
        /// Passing true makes DOTween jump the object's tweens to their end state before killing
        /// them, instead of freezing them midway.
        /// </summary>
        public static void DoTweenKill(GameObject go) {
            go.transform.DOKill(true);
        }

        public static void DrawLine(GameObject go, float duration, Vector3[] lineVertexs, Color color) {
            LineDrawer.Draw(go, lineVertexs, duration, color);
        }

        /// <summary>
        /// Must be called before Encrypt, which reads the key and IV stored here.
        /// </summary>
        public static void InitEncrypt(string key, string iv) {
            Encryption.PublicKey = key;
            Encryption.AES_IV = iv;
        }
        /// <summary>
        /// AES-encrypts the text with a fresh random hex key and the stored IV, then RSA-encrypts
        /// the IV followed by that key with the public key. Both results go into a JSON string with
        /// "data" and "sign" fields.
        /// </summary>
        public static string Encrypt(string strText) {
            string iv = Encryption.AES_IV;
            string md5 = Util.RandomMD5();
            string aes_base64 = Encryption.AESEncrypt(strText, md5, iv);
            string rsa_base64 = Encryption.RSAEncrypt(iv + md5, Encryption.PublicKey);
            string str = string.Format("{{\"data\":\"{0}\",\"sign\":\"{1}\"}}", aes_base64, rsa_base64);
            return str;
        }
        /// <summary>
        /// Expects 16 IV bytes, then 16 key bytes, then the ciphertext. For example, a 48-byte
        /// input leaves 16 bytes of data. Inputs shorter than 32 bytes fail when the data array is
        /// created.
        /// </summary>
        public static string Decrypt(byte[] bytes) {
            byte[] aes_iv = new byte[16];
            byte[] aes_md5 = new byte[16];
            byte[] aes_data = new byte[bytes.Length - 32];
            Array.Copy(bytes, 0, aes_iv, 0, 16);
            Array.Copy(bytes, 16, aes_md5, 0, 16);
            Array.Copy(bytes, 32, aes_data, 0, bytes.Length - 32);
            string str = Encryption.AESDecrypt(aes_data, aes_md5, aes_iv);
            return str;
        }
        /// <summary>
        /// Cuts by UTF-16 code units, so a surrogate pair at the boundary can be split.
        /// </summary>
        public static string Substr(string strText, int length) {
            if (strText.Length > length)
            {
                return strText.Substring(0, length);
            }
            return strText;
        }
        /// <summary>
        /// Returns the text between the last slash and the last dot, so "res/ui/icon.png" gives
        /// "icon". The name must contain a dot after the last slash.
        /// </summary>
        public static string UrlToName(string url) {
            int start = url.LastIndexOf("/")+1;
            int end = url.LastIndexOf(".");
            return url.Substring(start, end - start);
        }
        public static void SetProgressValue(GameObject go, float value) {
            UIProgressBar bar = go.GetComponent<UIProgressBar>();
            bar.value = value;
        }

        /// <summary>
        /// A child with its own children is handled by a recursive call, which sets that child's
        /// layer at its end; leaf children are set directly. This way every descendant and the root
        /// receive the layer.
        /// </summary>
        public static void SetLayer(GameObject go, int layer) {
            for (int i = 0; i < go.transform.childCount; i++) {
                Transform t = go.transform.GetChild(i);
                if(t == null) continue;
                if (t.childCount > 0) {
                    SetLayer(t.gameObject, layer);
                }else {
                    t.gameObject.layer = layer;
                }
            }
            go.layer = layer;
        }

        public static void InitVideoAds(LuaFunction func)
        {
            UIVideoAds.Create(func);
        }

        public static void PlayVideoAds()
        {
            UIVideoAds.PlayVideoAds();
        }
        public static void StopVideoAds()
        {
            UIVideoAds.StopVideoAds();
        }
        
        /// <summary>
        /// Returns the object that the UIPrefab component points at.
        /// </summary>
        public static GameObject RefPrefab(GameObject go)
        {
            UIPrefab prefab = go.GetComponent<UIPrefab>();
            return prefab.target;
        }
        public static void PlayFlowLightEff(GameObject go)
        {
            EffectFlowLight flow = go.GetComponent<EffectFlowLight>();
            if (flow != null)
            {
                flow.Play();
            }
        }
        /// <summary>
        /// The callback is attached only when both it and the component exist, and it is attached
        /// before Play so it is in place for that run.
        /// </summary>
        public static void PlayFlowLightEff(GameObject go, LuaFunction func)
        {
            EffectFlowLight flow = go.GetComponent<EffectFlowLight>();
            if (func != null && flow != null)
            {
                flow.flowLightCallback = new EffectFlowLight.FlowLightCallback(func.Call);
            }
            if (flow != null)
            {
                flow.Play();
            }
        }
        public static void StopFlowLightEff(GameObject go)
        {
            EffectFlowLight flow = go.GetComponent<EffectFlowLight>();
            if (flow != null)
            {
                flow.Stop();
            }
        }
        public static void ResetScrapingTexture(GameObject go)
        {
            UIScrapingTexture scraping = go.GetComponent<UIScrapingTexture>();
            if(scraping != null)
            {
                scraping.Reset();
            }
        }
        public static void AddScrapingCallBack(GameObject go, LuaFunction func)
        {
            UIScrapingTexture scraping = go.GetComponent<UIScrapingTexture>();
            if (scraping != null)
            {
                scraping.AddScrapingCallBack(func);
            }
        }

        /// <summary>
        /// Passes the order array straight to the component's SortNewRound method.
        /// </summary>
        public static void SortCustomLobby(GameObject go, int[] sort)
        {
            UIRoundView round = go.GetComponent<UIRoundView>();
            round.SortNewRound(sort);
        }
    }
}

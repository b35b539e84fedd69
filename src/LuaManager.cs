/*
 * Runs the game's Lua code in a MoonSharp script. Awake installs process-wide conversions: Lua
 * functions become LuaFunction, Lua strings become byte data, and LuaByteBuffer becomes a Lua
 * string. Awake also publishes static tables for Util, several engine types and TweenArgs as Lua
 * globals. It must run before the other methods, which all use the script it creates. InitStart
 * loads Main.lua from the content path and calls its global Main, and CallFunction resolves a
 * dotted name through nested tables.
 */
using System;
using System.Linq;
using System.Text;
using LuaInterface;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Interop;
using MoonSharp.Interpreter.Loaders;
using UnityEngine;

namespace LuaFramework {
    /// <summary>
    /// Holds the game's Lua state and binds Util and the types Lua calls it with.
    /// </summary>
    public class LuaManager : MonoBehaviour {
        /// <summary>
        /// Latin-1 pairs each byte 0 to 255 with the char of that code, so bytes pass through Lua
        /// strings unchanged.
        /// </summary>
        static readonly Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");   // one char a byte
        Script lua;

        void Awake() {
            CustomConvertersCollection converters = Script.GlobalOptions.CustomConverters;
            converters.SetScriptToClrCustomConversion(DataType.Function, typeof(LuaFunction), v => new LuaFunction(v.Function));
            converters.SetScriptToClrCustomConversion(DataType.String, typeof(byte[]), v => latin1.GetBytes(v.String));
            converters.SetClrToScriptCustomConversion<LuaByteBuffer>((script, b) => DynValue.NewString(latin1.GetString(b.buffer)));
            lua = new Script();
            lua.Options.ScriptLoader = new FileSystemScriptLoader();
            foreach (Type type in new[] { typeof(Util), typeof(GameObject), typeof(Transform), typeof(Vector2), typeof(Vector3), typeof(Color), typeof(TweenArgs) }) {
                UserData.RegisterType(type);
                lua.Globals[type.Name] = UserData.CreateStatic(type);
            }
        }

        public void InitStart() {
            DoFile("Main.lua");
            CallFunction("Main");
        }

        public void DoFile(string filename) {
            lua.DoFile(Util.AppContentPath() + "lua/" + filename);
        }

        /// <summary>
        /// Calls the function at a dotted path such as "module.func"; null when there is none.
        /// </summary>
        public object[] CallFunction(string funcName, params object[] args) {
            DynValue func = DynValue.Nil;
            Table table = lua.Globals;
            foreach (string name in funcName.Split('.')) {
                // A name before the last that is not a table ends the walk: for "a.b" where a is a
                // number, a's Table is null and null is returned.
                if (table == null) return null;
                func = table.Get(name);
                table = func.Table;
            }
            if (func.Type != DataType.Function) return null;
            DynValue result = lua.Call(func, args);
            // Several return values come as a tuple and none as void, so the result has zero, one
            // or more elements.
            DynValue[] values = result.Type == DataType.Tuple ? result.Tuple : result.IsVoid() ? new DynValue[0] : new[] { result };
            return values.Select(v => v.ToObject()).ToArray();
        }

        public void LuaGC() {
            lua.Call(lua.Globals.Get("collectgarbage"), "collect");
        }
    }
}

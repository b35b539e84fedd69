// Stand-in for ToLua's C# side, a Unity plug-in that no registry serves: the Lua function and
// byte buffer that Util takes and gives, handing on to the MoonSharp interpreter.
using MoonSharp.Interpreter;

namespace LuaInterface {
    public class LuaFunction {
        Closure closure;

        public LuaFunction(Closure closure) {
            this.closure = closure;
        }

        public void Call() {
            closure.Call();
        }

        public void Call<T1>(T1 arg1) {
            closure.Call(arg1);
        }

        public void Call<T1, T2>(T1 arg1, T2 arg2) {
            closure.Call(arg1, arg2);
        }

        public void CallOnce() {
            Call();
            Dispose();
        }

        // Lets go of the Lua function; it can't be called after this.
        public void Dispose() {
            closure = null;
        }
    }

    public class LuaByteBuffer {
        public byte[] buffer;

        public LuaByteBuffer(byte[] buf) {
            buffer = buf;
        }
    }
}

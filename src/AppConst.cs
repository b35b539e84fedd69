namespace LuaFramework {
    public class AppConst {
        public const bool IsDebug = true;       // Util.Log prints only in debug builds
    }
}

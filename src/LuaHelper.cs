/*
 * Looks up the ResourceManager registered in AppFacade, or null when none is.
 */
namespace LuaFramework {
    public static class LuaHelper {
        public static ResourceManager GetResManager() {
            return AppFacade.Instance.GetManager<ResourceManager>("ResourceManager");
        }
    }
}

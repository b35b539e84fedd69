using System.Collections.Generic;

namespace LuaFramework {
    /// <summary>
    /// The one place where the game's managers are registered by name and found again.
    /// </summary>
    public class AppFacade {
        static AppFacade instance;
        readonly Dictionary<string, object> managers = new Dictionary<string, object>();

        public static AppFacade Instance {
            get {
                if (instance == null) instance = new AppFacade();
                return instance;
            }
        }

        public void AddManager(string name, object manager) {
            managers[name] = manager;
        }

        /// <summary>
        /// Null when no manager of that type is registered under the name.
        /// </summary>
        public T GetManager<T>(string name) where T : class {
            object manager;
            managers.TryGetValue(name, out manager);
            return manager as T;
        }
    }
}

// Stand-in for the ad network, which is not rebuilt: no ad network is here, so no ad is shown
// and the Lua callback is told at once that none was watched.
using LuaInterface;

public class UIVideoAds {
    static UIVideoAds instance;
    LuaFunction func;

    public static UIVideoAds Create(LuaFunction func) {
        if (instance == null) instance = new UIVideoAds();
        instance.func = func;
        return instance;
    }

    public static void PlayVideoAds() {
        if (instance != null && instance.func != null) instance.func.Call(false);
    }

    // Stops a playing ad, and none ever plays here.
    public static void StopVideoAds() {
    }
}

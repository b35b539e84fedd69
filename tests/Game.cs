using System;
using System.IO;
using DG.Tweening;
using LuaFramework;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game as the engine starts it, with its own Main, managers and Lua state, run on a Main.lua
// of the tests'; Run calls a Lua chunk through the LuaManager.
static class Game {
    static readonly string lua = Path.Combine(Path.GetTempPath(), "luaframework-tests", "lua");
    static int chunks;
    public static readonly LuaManager Lua = Start();

    static LuaManager Start() {
        Directory.CreateDirectory(lua);
        Application.streamingAssetsPath = Path.GetDirectoryName(lua);
        File.WriteAllText(Path.Combine(lua, "Main.lua"), "function Main() started = true end");
        new GameObject("GameManager").AddComponent<Main>();
        return AppFacade.Instance.GetManager<LuaManager>("LuaScriptMgr");
    }

    public static object[] Run(string body, params object[] args) {
        string name = "chunk" + ++chunks;
        File.WriteAllText(Path.Combine(lua, name + ".lua"), "function " + name + "(...) " + body + " end");
        Lua.DoFile(name + ".lua");
        return Lua.CallFunction(name, args);
    }

    public static void Tick(float seconds) {
        for (int i = 0; i < Math.Round(seconds * 60); i++) DOTween.ManualUpdate(1f / 60, 1f / 60);
    }

    public static GameObject Make<T>(string name = "go") where T : Component {
        GameObject go = new GameObject(name);
        go.AddComponent<T>();
        return go;
    }

    public static string Output(Action action, bool error = false) {
        StringWriter writer = new StringWriter();
        TextWriter old = error ? Console.Error : Console.Out;
        if (error) Console.SetError(writer); else Console.SetOut(writer);
        try { action(); } finally { if (error) Console.SetError(old); else Console.SetOut(old); }
        return writer.ToString();
    }
}

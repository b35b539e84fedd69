using System;
using System.IO;
using LuaFramework;
using UnityEngine;
using Xunit;

public class UtilTests {
    [Fact]
    public void LogPrintsToTheConsoleAndLogErrorToErrors() {
        Assert.Equal("hello\n", Game.Output(() => Game.Run("Util.Log('hello')")));
        Assert.Equal("bad\n", Game.Output(() => Game.Run("Util.LogError('bad')"), true));
    }

    [Fact]
    public void ConvertsNumbersAndRoundsFloatsToTwoDecimals() {
        Assert.Equal(42, Util.Int("42"));
        Assert.Equal(3.14f, Util.Float(3.14159));
        Assert.Equal(9000000000L, Util.Long("9000000000"));
    }

    [Fact]
    public void RandomIntExcludesMaxAndFloatStaysInRange() {
        for (int i = 0; i < 200; i++) {
            Assert.InRange(Util.Random(0, 3), 0, 2);
            Assert.InRange(Util.Random(1f, 2f), 1f, 2f);
        }
    }

    [Fact]
    public void GetTimeIsSecondsSinceTheEpoch() {
        Assert.InRange(Util.GetTime() - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0, -1, 1);
    }

    [Fact]
    public void QuitRaisesQuitting() {
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Game.Run("Util.Quit()");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void ReadFileGivesLuaTheBytesAndNilWhenMissing() {
        string path = Path.GetTempFileName();
        File.WriteAllBytes(path, new byte[] { 0, 255, 97 });
        object[] read = Game.Run("local s = Util.ReadFile(...) return #s, s:byte(2), Util.ReadFile('missing.bin') == nil", path);
        Assert.Equal(new object[] { 3.0, 255.0, true }, read);
    }

    [Fact]
    public void LoadTextureTakesThePngSize() {
        GameObject go = Game.Make<UITexture>();
        string path = Path.GetTempFileName();
        byte[] png = new byte[24];
        new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }.CopyTo(png, 0);
        png[19] = 4;
        png[23] = 2;
        File.WriteAllBytes(path, png);
        Util.LoadTexture(go, path);
        Texture texture = go.GetComponent<UITexture>().mainTexture;
        Assert.Equal(new[] { 4, 2 }, new[] { texture.width, texture.height });
    }

    [Fact]
    public void FindsChildrenPeersAndComponents() {
        GameObject root = new GameObject("root"), a = new GameObject("a"), b = Game.Make<UILabel>("b");
        a.transform.parent = root.transform;
        b.transform.parent = a.transform;
        Assert.Same(b.GetComponent<UILabel>(), Util.Get<UILabel>(root, "a/b"));
        Assert.Null(Util.Get<UILabel>(root, "a/c"));
        Assert.Same(a, Util.Child(root, "a"));
        Assert.Same(a, Util.Child(root, 0));
        Assert.Throws<ArgumentOutOfRangeException>(() => Util.Child(root, 1));
        Assert.Equal(1, Util.ChildCount(a));
        Assert.Null(Util.Peer(b, "a"));
        Assert.Throws<NullReferenceException>(() => Util.Peer(root, "a"));
        BoxCollider first = Util.Add<BoxCollider>(b);
        Util.Add<BoxCollider>(b);
        Assert.Single(b.GetComponents<BoxCollider>());
        Assert.False(first);
    }

    [Fact]
    public void ShowsHidesEnablesAndDisables() {
        GameObject go = Game.Make<UIWidget>();
        go.AddComponent<BoxCollider>();
        Util.SetActive(go, false);
        Assert.False(Util.IsActive(go));
        Util.SetActive(go, true);
        Assert.True(Util.IsActive(go));
        Util.SetUIActive(go, false);
        Assert.False(go.GetComponent<UIWidget>().enabled);
        Util.SetEnable(go, true);
        Assert.True(go.GetComponent<UIWidget>().enabled);
        Util.SetButton(go, false);
        Assert.False(go.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void TransformsThroughTheParentChain() {
        GameObject parent = new GameObject("parent"), child = new GameObject("child"), leaf = new GameObject("leaf");
        Util.SetLocalPosition(parent, new Vector3(10, 0, 0));
        Util.SetLocalRotation(parent, new Vector3(0, 0, 90));
        Util.SetScale(parent, new Vector3(2, 2, 2));
        Util.SetPosition(child, new Vector3(10, 2, 0));
        Util.SetParent(child, parent);
        Assert.Equal("(1.0, 0.0, 0.0)", Util.GetLocalPosition(child).ToString());
        Assert.Equal("(10.0, 2.0, 0.0)", Util.GetPosition(child).ToString());
        Assert.Equal("(10.0, 4.0, 0.0)", Util.LocalToWorld(parent, new Vector3(2, 0, 0)).ToString());
        Assert.Equal("(2.0, 0.0, 0.0)", Util.WorldToLocal(parent, new Vector3(10, 4, 0)).ToString());
        Assert.Equal("(0.0, 1.0, 0.0)", Util.RotateVector(new Vector3(1, 0, 0), 90).ToString());
        Util.SetRotation(child, new Vector3(0, 0, 120));
        Assert.Equal("(0.0, 0.0, 30.0)", Util.GetLocalRotation(child).ToString());
        Util.SetLocalX(child, 3);
        Util.SetLocalY(child, 4);
        Assert.Equal("(3.0, 4.0, 0.0)", Util.GetLocalPosition(child).ToString());
        Util.ResetTransform(child);
        Assert.Equal("(10.0, 0.0, 0.0)", Util.GetPosition(child).ToString());
        Assert.Equal("(0.0, 0.0, 0.0)", child.transform.eulerAngles.ToString());
        Assert.Equal("(1.0, 1.0, 1.0)", Util.GetScale(child).ToString());
        Util.SetParent(leaf, child);
        Util.SetLayer(parent, 5);
        Assert.Equal(new[] { 5, 5, 5 }, new[] { parent.layer, child.layer, leaf.layer });
    }

    [Fact]
    public void SetsSpritesFromAnAtlasPrefab() {
        GameObject atlas = Game.Make<UIAtlas>("Icons");
        atlas.GetComponent<UIAtlas>().spriteList.Add(new UISpriteData { name = "coin", width = 64, height = 32 });
        Resources.assets["Icons"] = atlas;
        GameObject go = Game.Make<UISprite>();
        UISprite sprite = go.GetComponent<UISprite>();
        sprite.atlas = Game.Make<UIAtlas>("Old").GetComponent<UIAtlas>();
        Game.Run("local go = ... Util.SetSpriteAtlas(go, 'Icons') Util.SetSprite(go, 'Missing', 'coin') Util.SetSprite(go, 'Icons', 'coin')", go);
        Assert.Equal(new object[] { atlas.GetComponent<UIAtlas>(), "coin", 100 }, new object[] { sprite.atlas, sprite.spriteName, sprite.width });
        Assert.False(Util.TrySetSprite(go, "gem"));
        Assert.Equal("coin", sprite.spriteName);
        Assert.True(Util.TrySetSprite(go, "coin"));
        Assert.Equal(new[] { 64, 32 }, new[] { sprite.width, sprite.height });
        Util.SetSpriteWidth(go, 10);
        Util.SetSpriteHeight(go, 20);
        Util.SetSpriteFlip(go, 3);
        Assert.Equal(new object[] { 10, 20, UIBasicSprite.Flip.Both }, new object[] { sprite.width, sprite.height, sprite.flip });
    }

    [Fact]
    public void SetsAndMeasuresLabels() {
        GameObject go = Game.Make<UILabel>();
        UILabel label = go.GetComponent<UILabel>();
        Util.SetLabel(go, "ab\nc");
        Assert.Equal("ab\nc", Util.GetLabel(go));
        Assert.Equal("(32.0, 32.0)", Util.GetLabelPrintSize(go).ToString());
        Util.SetFontType(go, 1);
        Util.SetLabelOverFlowMethod(go, 2);
        Util.SetLabelEffect(go, new Color(1, 0, 0, 1), new Color(0, 1, 0, 1), new Color(0, 0, 1, 1));
        Util.SetOutlineColor(go, new Color(0, 0, 0, 1));
        Assert.Equal(new object[] { FontStyle.Bold, UILabel.Overflow.ResizeFreely, 1f, 1f, 0f },
            new object[] { label.fontStyle, label.overflowMethod, label.gradientTop.r, label.gradientBottom.g, label.effectColor.b });
    }

    [Fact]
    public void InputsRunTheirLuaCallbacks() {
        GameObject go = Game.Make<UIInput>();
        Game.Run("local go = ... changes = 0 Util.AddInputChangeDelegate(go, function() changes = changes + 1 end) " +
            "Util.AddInputSubmit(go, function() submitted = Util.GetInput(go) end)", go);
        Util.SetInput(go, "name");
        Util.SetInput(go, "name");
        Util.SetInputDefault(go, "your name");
        Util.SelectInput(go);
        go.GetComponent<UIInput>().Submit();
        Assert.Equal(new object[] { 1.0, "name" }, Game.Run("return changes, submitted"));
        Assert.True(go.GetComponent<UIInput>().isSelected);
        Assert.Equal("your name", go.GetComponent<UIInput>().defaultText);
    }

    [Fact]
    public void SizesAndColoursWidgets() {
        GameObject go = Game.Make<UIWidget>();
        Util.SetUISize(go, 30, 40);
        Util.SetUIHeight(go, 50);
        Assert.Equal("(30.0, 50.0)", Util.GetUISize(go).ToString());
        Util.SetDepth(go, 7);
        Assert.Equal(7, Util.GetDepth(go));
        Util.SetColor(go, new Color(1, 0, 0, 1));
        Util.SetAlpha(go, 0.5f);
        Assert.Equal(new[] { 1f, 0.5f }, new[] { go.GetComponent<UIWidget>().color.r, go.GetComponent<UIWidget>().color.a });
        GameObject bar = Game.Make<UIProgressBar>();
        Util.SetProgressValue(bar, 1.5f);
        Assert.Equal(1f, bar.GetComponent<UIProgressBar>().value);
    }

    [Fact]
    public void CopiesLoadsAndClearsPrefabs() {
        GameObject parent = new GameObject("parent"), panel = Game.Make<UILabel>("Panel");
        Util.SetLocalPosition(parent, new Vector3(5, 0, 0));
        Resources.assets["Panel"] = panel;
        GameObject made = Util.NewPrefab("Panel", parent);
        Assert.Equal("(5.0, 0.0, 0.0)", Util.GetPosition(made).ToString());
        Assert.NotSame(panel.GetComponent<UILabel>(), made.GetComponent<UILabel>());
        Assert.Same(panel, Game.Run("return Util.LoadPrefab('Panel')")[0]);
        Assert.Null(Util.LoadPrefab("Missing"));
        Assert.Throws<NullReferenceException>(() => Util.NewPrefab("Missing", parent));
        Util.SetLocalPosition(made, new Vector3(1, 2, 0));
        made.layer = 3;
        GameObject copy = Util.Copy(made);
        Assert.Equal(new object[] { parent.transform, "(1.0, 2.0, 0.0)", 3 }, new object[] { copy.transform.parent, Util.GetLocalPosition(copy).ToString(), copy.layer });
        copy.AddComponent<UIPrefab>().target = panel;
        Assert.Same(panel, Util.RefPrefab(copy));
        Util.ClearChild(parent.transform);
        Assert.Equal(0, Util.ChildCount(parent));
        Assert.False(copy);
    }

    [Fact]
    public void HashesTextFilesAndRandomKeys() {
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Util.md5("abc"));
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "abc");
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Util.md5file(path));
        Assert.StartsWith("md5file() fail", Assert.Throws<Exception>(() => Util.md5file(path + ".missing")).Message);
        Assert.Matches("^[0-9a-f]{32}$", Util.RandomMD5());
        Assert.NotEqual(Util.RandomMD5(), Util.RandomMD5());
    }

    [Fact]
    public void ClearMemoryCollectsLua() {
        Assert.Equal(true, Game.Run("Util.ClearMemory() return started")[0]);
    }

    [Fact]
    public void TellsPathsPlatformAndNetwork() {
        Assert.Equal("c:/luaframework/", Util.DataPath);
        Application.isMobilePlatform = true;
        Assert.Equal(Application.persistentDataPath + "/luaframework/", Util.DataPath);
        Application.isMobilePlatform = false;
        Assert.Equal(Application.streamingAssetsPath + "/", Util.AppContentPath());
        Assert.Equal(13, Util.GetPlatform());
        Assert.True(Util.IsWifi());
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Assert.False(Util.IsWifi());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    [Fact]
    public void PlayerInputRunsTheLuaHandlers() {
        GameObject go = new GameObject("button");
        Game.Run("local go = ... seen = '' local function add(o, pressed) seen = seen .. o.name .. tostring(pressed) .. ';' end " +
            "Util.AddClick(go, add) Util.AddDragOver(go, add) Util.AddDragOut(go, add) Util.AddPress(go, add)", go);
        UIEventListener input = go.GetComponent<UIEventListener>();
        input.onPress(go, true);
        input.onClick(new GameObject("other"));
        input.onDragOver(go);
        input.onDragOut(go);
        Assert.Equal("buttontrue;buttonnil;buttonnil;buttonnil;", Game.Run("return seen")[0]);
    }

    [Fact]
    public void FormatsNumbersAndText() {
        Assert.Equal("12.35K", Util.FormatNumber(12345));
        Assert.Equal("-12.35K", Util.FormatNumber(-12345));
        Assert.Equal(new[] { "9999", "1000K", "2.5M", "1.23B" }, new[] { Util.FormatNumber(9999), Util.FormatNumber(999999), Util.FormatNumber(2500000), Util.FormatNumber(1234567890) });
        Assert.Equal(new[] { "12K", "2M", "3B" }, new[] { Util.FormatToInteger(12999), Util.FormatToInteger(2999999), Util.FormatToInteger(3000000000) });
        Assert.Equal("1,234,567", Util.NumberToString(1234567));
        Assert.Equal(new[] { "1.5M", "1000K" }, new[] { Util.FormatSize(1500), Util.FormatSize(1000) });
        Assert.Equal(new[] { "hel", "hi" }, new[] { Util.Substr("hello", 3), Util.Substr("hi", 3) });
        Assert.Equal("c", Util.UrlToName("a/b/c.png"));
        Assert.Throws<ArgumentOutOfRangeException>(() => Util.UrlToName("a/b"));
    }

    [Fact]
    public void AddsAndRemovesBoxColliders() {
        GameObject go = new GameObject("go");
        Util.AddBoxCollider(go, new Vector3(2, 3, 0));
        Assert.Equal("(2.0, 3.0, 0.0)", go.GetComponent<BoxCollider>().size.ToString());
        Util.RemoveBoxCollider(go);
        Assert.Null(go.GetComponent<BoxCollider>());
    }

    [Fact]
    public void CallMethodCallsALuaModuleFunction() {
        Game.Run("shop = { price = function(a, b) return a * b, 'coins' end }");
        Assert.Equal(new object[] { 12.0, "coins" }, Util.CallMethod("shop", "price", 3, 4));
        Assert.Null(Util.CallMethod("shop", "missing"));
        Assert.Null(Util.CallMethod("nothing", "price"));
    }
}

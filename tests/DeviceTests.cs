using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using LuaFramework;
using UnityEngine;
using Xunit;

public class DeviceTests {
    [Fact]
    public void StoreLinksGoToTheDeviceAndOtherLinksToAWebViewThatCallsBackOnClose() {
        string output = Game.Output(() => Game.Run("Util.OpenWebView('market://details?id=game', function() end) Util.OpenURL('')"));
        Assert.Equal("OpenURL: market://details?id=game\n", output);
        Assert.Null(GameObject.Find("UIWebView"));
        Game.Run("Util.OpenWebView('https://example.com/help', function() closed = true end)");
        UIWebView view = GameObject.Find("UIWebView").GetComponent<UIWebView>();
        Assert.Equal("https://example.com/help", view.url);
        view.Close();
        Assert.Equal(true, Game.Run("return closed")[0]);
        Assert.Null(GameObject.Find("UIWebView"));
    }

    [Fact]
    public void EncryptSendsTheKeyUnderRsaAndDecryptOpensAFrame() {
        using (RSA rsa = RSA.Create(1024)) {
            Util.InitEncrypt(rsa.ToXmlString(false), "0123456789abcdef");
            JsonElement message = JsonDocument.Parse(Game.Run("return Util.Encrypt('hello')")[0].ToString()).RootElement;
            string sign = Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(message.GetProperty("sign").GetString()), RSAEncryptionPadding.Pkcs1));
            Assert.Equal(48, sign.Length);
            Assert.Equal("hello", Encryption.AESDecrypt(Convert.FromBase64String(message.GetProperty("data").GetString()),
                Encoding.UTF8.GetBytes(sign.Substring(16)), Encoding.UTF8.GetBytes(sign.Substring(0, 16))));
        }
        using (Aes aes = Aes.Create()) {
            byte[] iv = Encoding.UTF8.GetBytes("fedcba9876543210"), key = Encoding.UTF8.GetBytes("0123456789abcdef");
            byte[] body = aes.CreateEncryptor(key, iv).TransformFinalBlock(Encoding.UTF8.GetBytes("héllo"), 0, 6);
            byte[] frame = new byte[32 + body.Length];
            iv.CopyTo(frame, 0);
            key.CopyTo(frame, 16);
            body.CopyTo(frame, 32);
            Assert.Equal("héllo", Game.Run("return Util.Decrypt(...)", Encoding.Latin1.GetString(frame))[0]);
        }
        Assert.Throws<OverflowException>(() => Util.Decrypt(new byte[20]));
    }

    [Fact]
    public void VideoAdsTellLuaThatNoneWasWatched() {
        Game.Run("Util.InitVideoAds(function(watched) ad = watched end) Util.PlayVideoAds() Util.StopVideoAds()");
        Assert.Equal(false, Game.Run("return ad")[0]);
    }
}

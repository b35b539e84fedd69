// Stand-in for the device's web view, which is not rebuilt: it keeps and prints the page it is
// asked to show, and Close() is the user closing it.
using System;
using UnityEngine;

public class UIWebView : MonoBehaviour {
    public delegate void CloseViewDelegate();

    CloseViewDelegate onClose;
    public string url;

    public static UIWebView Create(CloseViewDelegate onClose) {
        UIWebView view = new GameObject("UIWebView").AddComponent<UIWebView>();
        view.onClose = onClose;
        return view;
    }

    public void OpenWebView(string url, int left, int top) {
        this.url = url;
        Console.WriteLine("UIWebView: " + url);
    }

    public void Close() {
        if (onClose != null) onClose();
        Destroy(gameObject);
    }
}

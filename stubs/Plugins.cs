// Stand-ins for two outside plug-ins: the web-view plug-in (WebViewObject: logs the address it is asked to
// open and keeps its visibility) and the Android local-notification plug-in
// (LocalNotification: logs the notification and keeps the last one).
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);
    bool visible;
    public string Url { get; private set; }

    public void Init(Callback cb = null, bool transparent = false, string ua = "", Callback err = null, Callback ld = null, bool enableWKWebView = false) { }
    public void SetMargins(int left, int top, int right, int bottom) { }
    public void LoadURL(string url) { Url = url; Debug.Log("WebView: " + url); }
    public void SetVisibility(bool v) { visible = v; }
    public bool GetVisibility() { return visible; }
}

public class LocalNotification
{
    public enum NotificationExecuteMode { Inexact = 0 }

    // The last notification sent: (id, title, message), or null.
    public static Tuple<int, string, string> Last { get; private set; }

    public static void SendNotification(int id, long delayMs, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "", NotificationExecuteMode executeMode = NotificationExecuteMode.Inexact)
    {
        Last = Tuple.Create(id, title, message);
        Debug.Log("Notification: " + title + " - " + message);
    }

    internal static void Reset() { Last = null; }
}

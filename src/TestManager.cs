/*
 * Logs a rect's offsets at start. Each OnTimer call then shows the current time and the time since
 * the previous call; 65.25 seconds shows as "01 : 05.250".
 */
using UnityEngine;
using UnityEngine.UI;

public class TestManager : MonoBehaviour {

    public RectTransform pos;

    public Text t;
    private float time;

	void Start () {
        Debug.Log("P > " + pos.offsetMin +" / "+ pos.offsetMax);
        time = Time.time;
    }

    public void OnTimer () {
        float now = Time.time;
        float elapsed = now - time;
        System.TimeSpan span = System.TimeSpan.FromMilliseconds(elapsed * 1000);
        t.text = string.Format("Current : {0}, Play : {1}\r\n{2:00} : {3:00}.{4:000}",now,elapsed, span.Minutes, span.Seconds, span.Milliseconds);
        time = now;
    }
}

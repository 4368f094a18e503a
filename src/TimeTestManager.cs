/*
 * Logs the seconds elapsed since Start once per frame.
 */
using UnityEngine;

public class TimeTestManager : MonoBehaviour {

    private float startTime;

	void Start () {
	    startTime = Time.time;
	}
	
	void Update () {
        Debug.Log("Time > " + (Time.time - startTime));
	}
}

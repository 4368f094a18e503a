/*
 * Relays cloud save and load requests to native functions and returns their string results to
 * one-shot callbacks. Each request stores its callback in its own slot and calls the native entry
 * point; the matching On...Complete method, given the result string, calls the stored callback and
 * clears it. Instance is set only in Awake, so it is null before then.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class ExternalPluginManager : MonoBehaviour{
    static ExternalPluginManager _instance;

    public delegate void ExternalPluginDelegate(string data);
    private ExternalPluginDelegate lastSaveTimeEvent;
    private ExternalPluginDelegate cloudSaveEvent;
    private ExternalPluginDelegate cloudLoadEvent;
    public void Awake(){
        _instance = this;
    }

    public static ExternalPluginManager Instance{
        get { return _instance; }
    }

    /// <summary>
    /// 게임 클라우드 로드시 데이터를 전달받음.
    /// </summary>
    public void OnCloudLoadComplete(string result){
        if(cloudLoadEvent != null){
            cloudLoadEvent(result);
            // Clearing after the call makes each callback fire at most once; a completion with
            // nothing pending is ignored.
            cloudLoadEvent = null;
        }
    }

    public void OnCloudSaveComplete(string result){
        if (cloudSaveEvent != null){
            cloudSaveEvent(result);
            cloudSaveEvent = null;
        }
    }

    public void OnCloudSaveTimeLoadComplete(string result){
        Debug.Log("Result > " + result);
        if(lastSaveTimeEvent != null){
            lastSaveTimeEvent(result);
            lastSaveTimeEvent = null;
        }    
    }

    public void LastCloudSaveTime(ExternalPluginDelegate e ){
        // A null callback keeps the pending one; a non-null one replaces it, so only the latest
        // request's callback hears the result.
        if(e != null){
            this.lastSaveTimeEvent = e;
        }
        Debug.Log("데이터 읽기를 요청합니다");
        LoadCloudSaveTime();
    }

    public void SaveCloudData(string saveData, ExternalPluginDelegate e){
        if(e != null){
            this.cloudSaveEvent = e;
        }
        SaveCloudService(saveData, DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss"));
    }
    public void LoadCloudData(ExternalPluginDelegate e){
        if(e != null){
            this.cloudLoadEvent = e;
        }
 
        LoadCloudService();
    }

    


    [DllImport("__Internal", EntryPoint = "SaveCloudService")]
    private static extern float SaveCloudService(string data, string time);

    [DllImport("__Internal", EntryPoint = "LoadCloudService")]
    private static extern float LoadCloudService();

    [DllImport("__Internal", EntryPoint = "LoadCloudSaveTime")]
    private static extern float LoadCloudSaveTime();
}

/*
 * Plays short UI and gameplay sound effects through a scene-wide singleton: each Play method
 * starts its assigned AudioSource only while CommonState.EFFECTState is true, and otherwise does
 * nothing.
 */
using UnityEngine;
using SelvaTec.Common;

public class EffectSoundManager : MonoBehaviour
{

    public AudioSource buttonNormalSound;
    public AudioSource buttonPopupSound;
    public AudioSource buttonMissSound;

    public AudioSource CoinSound;
    public AudioSource JumpSound;

    public AudioSource TimeoverSound;

    static EffectSoundManager _instance;
    public static EffectSoundManager Instance{
        get{
            // Unity's object truth test also treats a destroyed instance as missing, so the getter
            // searches the scene again; if none exists it logs and returns null.
            if(!_instance){
                _instance = FindObjectOfType<EffectSoundManager>();

                if(!_instance){
                    Debug.Log("AlertManager가 없음..");
                }
            }
            return _instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Start overwrites the cached instance with this one, so a lookup made earlier is replaced
        // by the last manager to start.
        _instance = this;
    }

    public void PlayButtonNormalSound(){
        if(CommonState.EFFECTState){
            this.buttonNormalSound.Play();
        }

    }

    public void PlayButtonMissSound(){
        if(CommonState.EFFECTState){
            this.buttonMissSound.Play();
        }
    }

    public void PlayPopupSound(){
        if (CommonState.EFFECTState){
             this.buttonPopupSound.Play();
        }
    }

    public void PlayCoin(){
        if(CommonState.EFFECTState){
            this.CoinSound.Play();
        }
    }

    public void PlayJump(){
        if (CommonState.EFFECTState){
            this.JumpSound.Play();
        }
    }

    public void PlayTimeover(){
        if (CommonState.EFFECTState){
            this.TimeoverSound.Play();
        }
    }




}

/*
 * Plays the box-opening animation and, 0.2 seconds later, the unboxing sound if effects are
 * enabled; OnShowComplete passes the signal on to any OnShowCompleteEvent subscribers.
 */
using UnityEngine;
using System.Collections;
using SelvaTec.Common;

public class BoxAniManager : MonoBehaviour
{
    public delegate void BoxAniManagerDelegate();
    public event BoxAniManagerDelegate OnShowCompleteEvent;

    Animator anim;

    public AudioSource unboxingSound;

    void Start()
    {
        // anim is only assigned here, so SetTouch must not run before Start.
        anim = GetComponent<Animator>();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void SetTouch()
    {
        StartCoroutine(playOpenSound());
        anim.Play("minicarbox_3");
    }

    IEnumerator playOpenSound()
    {
        // The delay lets the open animation start before the sound plays.
        yield return new WaitForSeconds(0.2f);

        if (CommonState.EFFECTState)
        {
            unboxingSound.Play();
        }
    }

    public void OnOpenBox()
    {

    }

    public void OnShowComplete()
    {
        if (OnShowCompleteEvent != null)
        {
            OnShowCompleteEvent();
        }
    }

    public void OnTouchComplete()
    {

    }

}

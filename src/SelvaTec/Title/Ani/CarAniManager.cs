/*
 * On Start, loops the running animation on track 0 of four car skeletons. Only when effect sound
 * is enabled does it start the attached sound looping. Nothing here stops either, so both run for
 * the object's lifetime.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Player;
using UnityEngine.Events;
using Spine.Unity;

namespace SelvaTec.Title.Ani
{
    public class CarAniManager : MonoBehaviour
    {
        public SkeletonAnimation Car11;
        public SkeletonAnimation Car40;
        public SkeletonAnimation Car29;
        public SkeletonAnimation Car47;

        public AudioSource sound;

        void Start()
        {
            Car11.state.SetAnimation(0, "running", true);
            Car40.state.SetAnimation(0, "running", true);
            Car29.state.SetAnimation(0, "running", true);
            Car47.state.SetAnimation(0, "running", true);
            if (CommonState.EFFECTState)
            {
                sound.loop = true;
                sound.Play();
            }
        }
    }
}

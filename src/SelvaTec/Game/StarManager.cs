using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SelvaTec.Game
{
    public class StarManager : MonoBehaviour
    {
        #region variable
        public GameObject[] stars;
        #endregion

        #region events
        public delegate void StarManagerDelegate();
        public event StarManagerDelegate OnDisplayCompleteEvent;
        #endregion

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The object is activated first because Unity cannot start a coroutine on an inactive
        /// GameObject.
        /// </summary>
        public void ShowStar(int star)
        {
            gameObject.SetActive(true);
            StartCoroutine(displayStar(star));
        }

        /// <summary>
        /// Hides every star, then reveals the first count stars one by one. For count = 3 the event
        /// fires after 1 + 3 × 0.5 = 2.5 seconds.
        /// </summary>
        IEnumerator displayStar(int count)
        {
            Debug.Log("스타보자");
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(false);
            }
            

            yield return new WaitForSeconds(1f);

            // count must not exceed stars.Length or stars[i] throws. With count of 0 the event still
            // fires after one second.
            for (int i = 0; i < count; i++)
            {
                stars[i].SetActive(true);

                yield return new WaitForSeconds(0.5f);
            }

            if (OnDisplayCompleteEvent != null) OnDisplayCompleteEvent();
        }
    }
}

/*
 * Deactivates its own GameObject when OnAniComplete is called.
 */
using UnityEngine;

namespace SelvaTec.Game.UI.Popup
{ 
    public class MagnificationManager : MonoBehaviour
    {
        public void OnAniComplete()
        {
            gameObject.SetActive(false);
        }
    }
}

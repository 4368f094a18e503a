/*
 * Show writes the given title into titleText, then activates the panel; Hide only deactivates it
 * and leaves the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelvaTec.Game.UI
{
    public class StageTitleManager : MonoBehaviour
    {
        public Text titleText;

        public void Show(string title)
        {
            titleText.text = title;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}

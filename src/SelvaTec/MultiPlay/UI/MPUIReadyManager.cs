/*
 * Sets the message text before calling the base Show that activates the panel.
 */
using UnityEngine.UI;

namespace SelvaTec.MultiPlay.UI
{
    // READY 화면: 메시지 표시
    public class MPUIReadyManager : BaseMPUIManager
    {
        public Text message;

        public void Show(string msg)
        {
            message.text = msg;
            Show();
        }
    }
}

/*
 * Base for multiplayer UI panels: Show and Hide toggle the whole panel object's active state.
 */
using UnityEngine;

namespace SelvaTec.MultiPlay.UI
{
    // 멀티플레이 화면 UI 공통: 보이기/감추기
    public class BaseMPUIManager : MonoBehaviour
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}

using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.MultiPlay.UI
{
    // 감정표현 패널: 이모티콘 버튼으로 열고 닫으며, 고른 이모티콘을 이벤트로 알린다
    public class EmotionManager : MonoBehaviour
    {
        public delegate void EmotionManagerDelegate(CommonData.EMOTION e);
        public event EmotionManagerDelegate OnEmotionEvent;

        // 이모티콘 목록 패널
        public GameObject emotionPanel;

        #region 패널
        public bool IsEmotionOpen
        {
            get
            {
                return emotionPanel.activeSelf;
            }
        }

        public void SetEmotionVisible(bool isShow)
        {
            emotionPanel.SetActive(isShow);
        }

        // 결과 화면에서는 버튼까지 감춘다
        public void Hide()
        {
            SetEmotionVisible(false);
            gameObject.SetActive(false);
        }
        #endregion

        #region 버튼
        // 이모티콘 버튼: 패널 열기/닫기
        public void OnEmotionButton()
        {
            SetEmotionVisible(!IsEmotionOpen);
        }

        // 패널의 이모티콘 버튼 (인자: CommonData.EMOTION 값)
        public void OnEmotion(int e)
        {
            SetEmotionVisible(false);
            if (OnEmotionEvent != null)
            {
                OnEmotionEvent((CommonData.EMOTION)e);
            }
        }
        #endregion
    }
}

/*
 * Shows each player in their own slot, indexed by player number across slots, avatars, distances,
 * emotions, disconnects and meMarks, so each of those arrays must be at least as long as slots.
 * InitAvatar hides and clears every slot, SetAvatar fills and shows one, and UpdateOrder moves a
 * slot to the spot of a rank.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;

namespace SelvaTec.MultiPlay.UI
{
    // 경기 중 플레이어(최대 4명)의 아바타, 거리, 감정표현, 연결끊김, 순위 표시
    public class MPUIPlayerAvatarManager : BaseMPUIManager
    {
        // 플레이어별 영역 (처음 위치가 1~4등 자리)
        public GameObject[] slots;
        public Image[] avatars;
        public Text[] distances;
        // 감정표현 (Image, Animator 포함; 애니메이션이 끝나면 OnShowComplete)
        public PlayerEmotionManager[] emotions;
        public GameObject[] disconnects;
        // 나 표시
        public GameObject[] meMarks;

        private Vector3[] orderPos;

        #region 초기화
        public void InitAvatar()
        {
            // Start positions are saved only on the first call, so they stay the rank spots even
            // after UpdateOrder has moved slots, and the completion handler is attached once.
            if (orderPos == null)
            {
                orderPos = new Vector3[slots.Length];
                for (int i = 0; i < slots.Length; i++)
                {
                    orderPos[i] = slots[i].transform.localPosition;
                    PlayerEmotionManager pe = emotions[i];
                    // The local copy gives each lambda its own emotion to hide.
                    pe.OnShowCompleteEvent += () => pe.gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].transform.localPosition = orderPos[i];
                slots[i].SetActive(false);
                distances[i].text = string.Empty;
                emotions[i].gameObject.SetActive(false);
                disconnects[i].SetActive(false);
            }
        }

        // path가 없으면 플레이어 인덱스의 사진
        public void SetAvatar(int i, int idx, string path, bool isMe)
        {
            avatars[i].sprite = string.IsNullOrEmpty(path) ? CommonState.GetPicture(idx) : Resources.Load<Sprite>(path);
            meMarks[i].SetActive(isMe);
            slots[i].SetActive(true);
        }
        #endregion

        #region 상태
        public void SetDistance(int i, string str)
        {
            distances[i].text = str;
        }

        // Emo13~ 은 언어별 이미지
        public void SetEmotion(int i, CommonData.EMOTION emo)
        {
            // From Emo13 on, the path puts CommonLanguage.Language in as a folder; earlier
            // emotions ignore argument {0} and use only the enum's name.
            string path = emo >= CommonData.EMOTION.Emo13 ? "Image/Multi/Emotion/{0}/{1}" : "Image/Multi/Emotion/{1}";
            emotions[i].GetComponent<Image>().sprite = Resources.Load<Sprite>(string.Format(path, CommonLanguage.Language, emo));
            emotions[i].gameObject.SetActive(true);
            // Plays from time 0, so a new emotion restarts the animation even while one is still
            // showing.
            emotions[i].GetComponent<Animator>().Play("Emotion", -1, 0f);
        }

        public void SetDisconnected(int i)
        {
            disconnects[i].SetActive(true);
        }

        // userNumber 플레이어를 rankIndex 등 자리로 옮긴다
        public void UpdateOrder(int userNumber, int rankIndex, Rank rank)
        {
            // rankIndex picks one of the positions saved by InitAvatar, so it must be below
            // slots.Length.
            slots[userNumber].transform.localPosition = orderPos[rankIndex];
            distances[userNumber].text = string.Format("{0:F3}m", rank.Distance);
        }
        #endregion
    }
}

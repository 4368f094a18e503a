using UnityEngine;
using UnityEngine.UI;
using SelvaTec.MultiPlay.GameData;

namespace SelvaTec.MultiPlay.UI.Component
{
    /// <summary>
    /// One row of the match results: rank, avatar, nickname, distance, time, rank points, gold and
    /// the retire or disconnect state.
    /// </summary>
    public class ResultItem : MonoBehaviour
    {
        // 등수 텍스트
        public Text rank;
        // 이미지
        public Image avatar;
        // 닉네임 
        public Text nick;
        // 거리
        public Text distance;
        // 시간
        public Text playTime;
        // 랭크포인트
        public Text rankPoint;
        // 골드
        public Text gold;
        // 탈퇴된 플레이어
        public GameObject retireView;
        // 네트워크가 접속이 해제된 플레이어
        public GameObject disconnectView;
        // 플레이타임
        public GameObject playTimeView;

        /// <summary>
        /// A null rd leaves the row as it was. The values are written before the state flags,
        /// because a disconnect then overwrites distance, rank points and gold with "-".
        /// </summary>
        public void SetData(ResultData rd)
        {
            if (rd != null)
            {
                SetDistance(rd.Distance);
                SetNick(rd.NickName);
                SetAvatar(rd.Sprite);
                SetRankPoint(rd.RankPoint);
                SetGold(rd.Gold);

                // Disconnect takes precedence over retire when both are set; only a normal finish
                // shows a play time.
                if (rd.Disconnected)
                {
                    //연결이 끊김
                    IsDisconnected(true);
                    IsRetired(false);
                    SetPlayTime(false);
                }
                else if (rd.Retired)
                {
                    //탈퇴
                    IsDisconnected(false);
                    IsRetired(true);
                    SetPlayTime(false);
                }
                else
                {
                    // 정상
                    IsDisconnected(false);
                    IsRetired(false);
                    SetPlayTime(rd.PlayTime);
                }
            }
        }



        // 아바타 이미지 설정하기
        public void SetAvatar(Sprite p)
        {
            avatar.sprite = p;
            avatar.SetNativeSize();
        }

        // 닉네임 설정하기
        public void SetNick(string n)
        {
            nick.text = n;
        }

        // 거리 설정하기
        public void SetDistance(float d)
        {
            distance.text = string.Format("{0:F3}m", d);
        }

        // 게임 플레이 시간 보이기
        public void SetPlayTime(bool isShow)
        {
            playTimeView.SetActive(isShow);
        }

        // 게임 플레이 시간 설정하기
        public void SetPlayTime(float p)
        {
            // Seconds become a TimeSpan, so 75.25 s shows as minutes 1, seconds 15 and 250 ms; the
            // milliseconds always take three digits.
            System.TimeSpan t = System.TimeSpan.FromMilliseconds(p * 1000);
            playTime.text = string.Format("TIME {0:00}:{1:00}.{2:000}", t.Minutes, t.Seconds, t.Milliseconds);
            SetPlayTime(true);
        }

        // 랭크 포인트 설정하기
        public void SetRankPoint(int rp)
        {
            // Always shows a plus sign, so a negative value displays as "+-5".
            rankPoint.text = string.Format("+{0}", rp);
        }

        // 골드 설정하기
        public void SetGold(int g)
        {
            gold.text = g.ToString();
        }

        // 리타이어(탈퇴)
        public void IsRetired(bool isRetire)
        {
            retireView.SetActive(isRetire);
        }

        // 접속끊김
        public void IsDisconnected(bool isDisconnect)
        {
            // Setting false only hides the marker; fields already set to "-" stay until SetData
            // writes them again.
            disconnectView.SetActive(isDisconnect);

            if (isDisconnect)
            {
                // 끊김으로 표시
                distance.text = "-";
                rankPoint.text = "-";
                gold.text = "-";
            }
        }
    }
}

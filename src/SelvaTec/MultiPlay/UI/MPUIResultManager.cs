/*
 * Result screen filled one row per finisher: Init hides the rows beyond the player count and
 * clears buttons and message, SetRank then takes ResultData in arrival order and records which
 * player each row holds, and UpdateRPRank uses that record to put rank points on the right rows.
 * ShowRank or one of the friend layouts picks which buttons appear, and the buttons only relay
 * taps to the events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.MultiPlay.GameData;
using SelvaTec.MultiPlay.UI.Component;

namespace SelvaTec.MultiPlay.UI
{
    // 경기 결과 화면: 플레이어별 ResultItem 줄, 랭크/친선 버튼, 메시지
    public class MPUIResultManager : BaseMPUIManager
    {
        public delegate void MPUIResultManagerDelegate();
        public event MPUIResultManagerDelegate OnNewGameEvent;
        public event MPUIResultManagerDelegate OnRobbyEvent;
        public event MPUIResultManagerDelegate OnRematchEvent;
        public event MPUIResultManagerDelegate OnRewardEvent;

        // 결과 줄 (위에서부터 1~4등)
        public ResultItem[] items;
        // 랭크 게임 버튼 (새 게임, 로비, 보상)
        public GameObject rankView;
        // 친선 게임 버튼 (로비)
        public GameObject friendView;
        // 방장의 다시하기 버튼
        public GameObject rematchBtn;
        public Text message;

        // 줄마다 플레이어 인덱스
        private int[] playerIndex;
        /// <summary>
        /// Number of rows filled so far; the next SetRank writes row rankCount and shows rank
        /// rankCount + 1.
        /// </summary>
        private int rankCount;

        #region 초기화
        public void Init(int playerCount)
        {
            rankCount = 0;
            playerIndex = new int[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                // -1 marks a row that holds no player yet.
                playerIndex[i] = -1;
                items[i].gameObject.SetActive(i < playerCount);
            }
            rankView.SetActive(false);
            friendView.SetActive(false);
            message.text = string.Empty;
        }
        #endregion

        #region 레이아웃
        public void ShowRank()
        {
            Show();
            rankView.SetActive(true);
            friendView.SetActive(false);
        }

        // 방장: 남은 플레이어가 있을 때만 다시하기
        public void ShowFriendHost(int playerCount)
        {
            // The host gets the rematch button only with two or more players left; for example,
            // playerCount 1 hides it.
            ShowFriend(playerCount > 1, string.Empty);
        }

        // 방장이 아니면 메시지와 함께 방장을 기다린다
        public void ShowFriendClient(string msg)
        {
            ShowFriend(false, msg);
        }

        private void ShowFriend(bool canRematch, string msg)
        {
            Show();
            rankView.SetActive(false);
            friendView.SetActive(true);
            rematchBtn.SetActive(canRematch);
            setMessage(msg);
        }

        public void setMessage(string msg)
        {
            message.text = msg;
        }
        #endregion

        #region 결과
        // 들어온 순서대로 다음 줄에 표시
        public void SetRank(ResultData rd)
        {
            // SetRank may be called at most items.Length times per Init, since only Init resets
            // rankCount.
            ResultItem item = items[rankCount];
            playerIndex[rankCount] = rd.Index;
            rankCount++;
            // The shown rank is 1-based: the first call fills row 0 and shows 1.
            item.rank.text = rankCount.ToString();
            item.SetData(rd);
        }

        public void UpdateRPRank(List<RPResultData> list)
        {
            foreach (RPResultData rp in list)
            {
                // Finds the row holding this player; players without a row are skipped.
                int i = System.Array.IndexOf(playerIndex, rp.Index);
                if (i != -1)
                {
                    items[i].SetRankPoint(rp.RankPoint);
                }
            }
        }
        #endregion

        #region 버튼
        public void OnNewGame()
        {
            // Each button handler only raises its event; the subscribers decide what new game,
            // lobby, rematch or reward do.
            if (OnNewGameEvent != null)
            {
                OnNewGameEvent();
            }
        }

        public void OnRobby()
        {
            if (OnRobbyEvent != null)
            {
                OnRobbyEvent();
            }
        }

        public void OnRematch()
        {
            if (OnRematchEvent != null)
            {
                OnRematchEvent();
            }
        }

        public void OnReward()
        {
            if (OnRewardEvent != null)
            {
                OnRewardEvent();
            }
        }
        #endregion
    }
}

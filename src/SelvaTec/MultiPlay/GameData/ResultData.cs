using UnityEngine;

namespace SelvaTec.MultiPlay.GameData
{
    // 한 플레이어의 경기 결과 (ResultItem 한 줄)
    public class ResultData
    {
        // 플레이어 인덱스
        public int Index;
        // 아바타 이미지
        public Sprite Sprite;
        public string NickName;
        // 거리(m)
        public float Distance;
        // 플레이 시간(초)
        public float PlayTime;
        // 얻은 랭크포인트
        public int RankPoint;
        public int Gold;
        // 리타이어
        public bool Retired;
        // 접속 끊김
        public bool Disconnected;
    }
}

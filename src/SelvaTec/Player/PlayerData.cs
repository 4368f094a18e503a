using System;
using System.Collections.Generic;
using SelvaTec.Common;

namespace SelvaTec.Player
{
    /// <summary>
    /// 플레이어 저장 데이터 (JsonUtility로 저장).
    /// </summary>
    [Serializable]
    public class PlayerData
    {
        // 가진 자동차와 얻은 방법
        [Serializable]
        public class Purchase
        {
            public string Model;
            public CommonData.PurchaseType Type;
        }

        // 박스에서 나온 것: 자동차 또는 코인
        public class Bonus
        {
            public CommonData.BONUS_TYPE BonusType;
            public string Model;
            public int Coin;

            public Bonus(string model)
            {
                BonusType = CommonData.BONUS_TYPE.CAR;
                Model = model;
            }
        }

        public int Coin;
        public string CarModel = "Car1";
        public List<Purchase> Cars = new List<Purchase> { new Purchase { Model = "Car1" } };
        public bool RemoveAD;
        public int MapItem = 3;
        public int RankPoint;
        public int PlayCount, PullbackCount, RetryCount, ExtractCount, ThreeStarCount, AllTireCount;
        // 스테이지별 클리어 횟수 (스테이지 인덱스 0..79)
        public int[] StageClear = new int[80];
        // 달성한 업적, 아직 팝업으로 알리지 않은 보상 업적, 게임 서비스에 알린 업적
        public List<CommonData.ACHIEVEMENT> Achievements = new List<CommonData.ACHIEVEMENT>();
        public List<CommonData.ACHIEVEMENT> RewardAchievements = new List<CommonData.ACHIEVEMENT>();
        public List<CommonData.ACHIEVEMENT> ReportedAchievements = new List<CommonData.ACHIEVEMENT>();
    }
}

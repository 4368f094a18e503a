/*
 * Keeps one PlayerData record as a lazily created singleton, loaded from PlayerPrefs under KEY on
 * first use and written back as JSON by Save. Coin, car, map item, stage and counter methods edit
 * that record. AddBonus, AddStageClear, UpdatePlayerData, InitAll and GetRewardAchievement save at
 * once, and the counter methods save through Check; coin, purchase, map item and property changes
 * wait for a later Save. Check compares totals against a fixed goal table, gives reward cars,
 * queues them for GetRewardAchievement, and reports unreported achievements through
 * GameServiceManager once the local user is signed in.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Service;

namespace SelvaTec.Player
{
    /// <summary>
    /// 플레이어 데이터: 코인, 자동차, 카운터, 스테이지 클리어, 업적. PlayerPrefs에 JSON으로 저장.
    /// </summary>
    public class PlayerDataManager
    {
        const string KEY = "PLAYER_DATA";
        /// <summary>
        /// Refill value used by InitMapItemCount, equal to PlayerData's starting MapItem of 3.
        /// </summary>
        const int MAP_ITEM = 3;
        // 챕터 마지막 스테이지(19, 39, 59, 79)를 처음 깨면 받는 차
        public static readonly string[] CHAPTER_CAR = { "Car29", "Car40", "Car50", "Car58" };

        static PlayerDataManager _instance;
        public static PlayerDataManager Instance {
            get {
                if (_instance == null) _instance = new PlayerDataManager();
                return _instance;
            }
        }

        PlayerData data;

        PlayerDataManager()
        {
            // With no stored key the player starts from PlayerData's defaults: zero coins, three
            // map items, and Car1 owned and selected.
            data = PlayerPrefs.HasKey(KEY) ? JsonUtility.FromJson<PlayerData>(PlayerPrefs.GetString(KEY)) : new PlayerData();
        }

        #region 저장
        public string GetSaveJson()
        {
            // This string is what Save stores under KEY and the format UpdatePlayerData reads
            // back.
            return JsonUtility.ToJson(data);
        }

        public void Save()
        {
            PlayerPrefs.SetString(KEY, GetSaveJson());
            // PlayerPrefs.Save writes to disk now instead of waiting for the application to quit.
            PlayerPrefs.Save();
        }

        // 클라우드 데이터로 바꾼다
        public void UpdatePlayerData(string json)
        {
            // The incoming JSON replaces the whole record, counters and achievement lists
            // included.
            data = JsonUtility.FromJson<PlayerData>(json);
            Save();
        }

        public void InitAll()
        {
            // Resets every field and saves, unlike the InitCoin, InitCar and InitMapItemCount
            // methods, which reset one part and do not save.
            data = new PlayerData();
            Save();
        }
        #endregion

        #region 코인
        public int Coin { get { return data.Coin; } }

        public void AddCoin(int coin)
        {
            // No bound is applied, so a negative amount subtracts coins.
            data.Coin += coin;
        }

        public bool PayCheck(int coin)
        {
            return data.Coin >= coin;
        }

        // 가진 코인보다 많으면 내지 않는다
        public bool PayCoin(int coin)
        {
            // Example: with 100 coins, PayCoin(150) returns false and leaves 100, while
            // PayCoin(100) leaves 0. Nothing is saved here.
            if (!PayCheck(coin)) return false;
            data.Coin -= coin;
            return true;
        }

        public void InitCoin()
        {
            data.Coin = 0;
        }
        #endregion

        #region 자동차
        public string CarModel { get { return data.CarModel; } set { data.CarModel = value; } }

        public bool IsPurchased(string car)
        {
            return data.Cars.Exists(c => c.Model == car);
        }

        public void SetPurchase(string car, CommonData.PurchaseType type)
        {
            // Reusing an existing entry keeps each model listed once; for an owned car only the
            // purchase type is overwritten.
            PlayerData.Purchase p = data.Cars.Find(c => c.Model == car);
            if (p == null) data.Cars.Add(p = new PlayerData.Purchase { Model = car });
            p.Type = type;
        }

        // 보너스 차: 골드로 산 차로 표시하고 저장한다 (이미 가진 차여도 코인은 주지 않는다)
        public void AddBonus(string car)
        {
            SetPurchase(car, CommonData.PurchaseType.GOLD);
            Save();
        }

        public void CarAllUnlock()
        {
            // Cars already owned keep their purchase type; the others are added as gold purchases.
            // Nothing is saved here.
            foreach (CommonCarManager.Car car in CommonCarManager.Instance.Cars)
                if (!IsPurchased(car.Model)) SetPurchase(car.Model, CommonData.PurchaseType.GOLD);
        }

        public void InitCar()
        {
            // A fresh PlayerData supplies the new-player car list (only Car1) and selection;
            // coins, counters and achievements stay as they are.
            PlayerData init = new PlayerData();
            data.Cars = init.Cars;
            data.CarModel = init.CarModel;
        }
        #endregion

        #region 광고, 지도 아이템, 랭크 포인트
        public bool IsRemoveAD { get { return data.RemoveAD; } set { data.RemoveAD = value; } }

        public int MapItemCount { get { return data.MapItem; } }

        public bool UsedMapItem()
        {
            // At zero it returns false, so the count never goes negative.
            if (data.MapItem == 0) return false;
            data.MapItem--;
            return true;
        }

        public void InitMapItemCount()
        {
            data.MapItem = MAP_ITEM;
        }

        public int RankPoint { get { return data.RankPoint; } set { data.RankPoint = value; } }
        #endregion

        #region 스테이지
        public int GetStageClearCount(int idx)
        {
            // No range check: idx must lie within StageClear's 80 entries, or the array access
            // throws.
            return data.StageClear[idx];
        }

        // 클리어를 센다. 챕터 마지막 스테이지를 처음 깨면 그 챕터의 차를 주고 차 이름을 돌려준다.
        public string AddStageClear(int idx)
        {
            string car = string.Empty;
            // The post-increment tests the count from before this clear, so the car is given only
            // on the first clear. The modulo picks the last stage of a chapter: with a chapter
            // size of 20, idx 39 gives 39 % 20 = 19 and 39 / 20 = 1, so CHAPTER_CAR[1], Car40.
            if (data.StageClear[idx]++ == 0 && idx % CommonStage.CHAPTER_SIZE == CommonStage.CHAPTER_SIZE - 1)
            {
                car = CHAPTER_CAR[idx / CommonStage.CHAPTER_SIZE];
                SetPurchase(car, CommonData.PurchaseType.GOLD);
            }
            Save();
            // An empty string means no car was given; otherwise it holds the model name just
            // added.
            return car;
        }
        #endregion

        #region 카운터
        /// <summary>
        /// Each increment runs Check, which also saves, so every counter change is stored.
        /// </summary>
        public void AddPlayCount() { data.PlayCount++; Check(); }
        public void AddPullbackCount() { data.PullbackCount++; Check(); }
        public void AddRetryCount() { data.RetryCount++; Check(); }
        public void AddExtractCount() { data.ExtractCount++; Check(); }
        public void AddClearThreeStarCount() { data.ThreeStarCount++; Check(); }
        public void AddClearAllTireCount() { data.AllTireCount++; Check(); }
        /// <summary>
        /// These three only run Check again; the STAR and PERFECT goals read CommonStage's totals,
        /// which this class does not count.
        /// </summary>
        public void PlayCountCheck() { Check(); }
        public void StarChecker() { Check(); }
        public void PerfectChecker() { Check(); }
        #endregion

        #region 업적
        enum KIND { PLAY, PULLBACK, RETRY, EXTRACT, THREE_STAR, ALL_TIRE, STAR, PERFECT }

        class Goal
        {
            /// <summary>
            /// Car is a number joined to "Car" to make the reward model name; 0 means the goal
            /// gives no car.
            /// </summary>
            public int Id, Count, Car;
            public KIND Kind;
            public Goal(int id, KIND kind, int count, int car = 0) { Id = id; Kind = kind; Count = count; Car = car; }
        }

        // 업적 번호, 조건, 횟수, 보상 차 번호 (AchievementPopupManager의 차 업적)
        static readonly Goal[] GOALS = {
            new Goal(1, KIND.STAR, 10), new Goal(2, KIND.STAR, 50), new Goal(3, KIND.STAR, 100),
            new Goal(4, KIND.STAR, 150, 6), new Goal(103, KIND.STAR, 200, 42), new Goal(104, KIND.STAR, 240, 45),
            new Goal(5, KIND.PERFECT, 1), new Goal(7, KIND.PERFECT, 10), new Goal(9, KIND.PERFECT, 30, 12),
            new Goal(105, KIND.PERFECT, 50, 48), new Goal(106, KIND.PERFECT, 80, 53),
            new Goal(10, KIND.THREE_STAR, 1), new Goal(12, KIND.THREE_STAR, 30), new Goal(14, KIND.THREE_STAR, 100, 21),
            new Goal(107, KIND.THREE_STAR, 200, 56),
            new Goal(15, KIND.PLAY, 3), new Goal(16, KIND.PLAY, 10), new Goal(58, KIND.PLAY, 30, 26),
            new Goal(60, KIND.EXTRACT, 1), new Goal(62, KIND.EXTRACT, 10), new Goal(80, KIND.EXTRACT, 30, 15),
            new Goal(81, KIND.ALL_TIRE, 1), new Goal(83, KIND.ALL_TIRE, 10), new Goal(85, KIND.ALL_TIRE, 30, 35),
            new Goal(86, KIND.PULLBACK, 100), new Goal(87, KIND.PULLBACK, 1000, 37),
            new Goal(88, KIND.RETRY, 10), new Goal(89, KIND.RETRY, 100),
        };

        /// <summary>
        /// PERFECT is the one kind without a case, so it falls through to CommonStage's PowerCount.
        /// </summary>
        int Count(KIND kind)
        {
            switch (kind)
            {
                case KIND.PLAY: return data.PlayCount;
                case KIND.PULLBACK: return data.PullbackCount;
                case KIND.RETRY: return data.RetryCount;
                case KIND.EXTRACT: return data.ExtractCount;
                case KIND.THREE_STAR: return data.ThreeStarCount;
                case KIND.ALL_TIRE: return data.AllTireCount;
                case KIND.STAR: return CommonStage.Instance.StarCount;
            }
            return CommonStage.Instance.PowerCount;
        }

        // 조건을 채운 업적을 달성으로 표시하고, 보상 차를 주고 팝업 대기열에 넣는다
        public void Check()
        {
            foreach (Goal g in GOALS)
            {
                // The Id is cast straight to the enum, so each number in GOALS must equal an
                // ACHIEVEMENT value.
                CommonData.ACHIEVEMENT a = (CommonData.ACHIEVEMENT)g.Id;
                // Goals already earned are skipped, so each one is added and rewarded once;
                // several goals can be earned in a single call.
                if (data.Achievements.Contains(a) || Count(g.Kind) < g.Count) continue;
                data.Achievements.Add(a);
                if (g.Car != 0)
                {
                    // Example: goal 4 has Car 6, so at 150 stars "Car6" is added as a gold
                    // purchase and achievement 4 joins the popup queue.
                    SetPurchase("Car" + g.Car, CommonData.PurchaseType.GOLD);
                    data.RewardAchievements.Add(a);
                }
            }
            // 로그인했으면 달성하고 아직 알리지 않은 업적을 알린다 (로그인 전에 달성한 것도)
            if (Social.localUser.authenticated)
                foreach (CommonData.ACHIEVEMENT a in data.Achievements)
                    if (!data.ReportedAchievements.Contains(a))
                    {
                        // The achievement is marked reported right after the call, without waiting
                        // for a result, so it is not sent again.
                        GameServiceManager.Instance.UpdateAchievement(a);
                        data.ReportedAchievements.Add(a);
                    }
            Save();
        }

        // 알릴 보상 업적을 하나 꺼낸다. 없으면 NONE
        public CommonData.ACHIEVEMENT GetRewardAchievement()
        {
            if (data.RewardAchievements.Count == 0) return CommonData.ACHIEVEMENT.NONE;
            // The queue is first in, first out, and the removal is saved, so each reward is handed
            // out once.
            CommonData.ACHIEVEMENT a = data.RewardAchievements[0];
            data.RewardAchievements.RemoveAt(0);
            Save();
            return a;
        }
        #endregion
    }
}

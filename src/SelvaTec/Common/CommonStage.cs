/*
 * Builds the single-player stage table once, in a fixed order that sets each stage's index,
 * chapter and display number. It also keeps each stage's unlock, star and perfect state. Lookups
 * go by index or scene name and give null or empty text when nothing matches. UnlockStage opens
 * the next stage inside a chapter, plus the first stage of each chapter whose predecessor's last
 * stage is cleared and whose star threshold is met. Progress is saved as JSON in PlayerPrefs, read
 * back when the singleton is built, and can be replaced wholesale from cloud JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SelvaTec.Common
{
    using Data;

    /// <summary>
    /// 싱글 스테이지 80개 (챕터 4개 x 20) 테이블과 진행 상태
    /// </summary>
    public class CommonStage
    {
        /// <summary>
        /// Built on first access. The private constructor fills the stage table and loads saved
        /// progress from PlayerPrefs, so the first call to Instance also reads storage.
        /// </summary>
        static CommonStage instance;
        public static CommonStage Instance { get { if (instance == null) instance = new CommonStage(); return instance; } }

        const string SAVE_KEY = "STAGE_DATA";
        /// <summary>
        /// Stage index / CHAPTER_SIZE gives the chapter and index % CHAPTER_SIZE the position
        /// inside it. UnlockStage and cheat use it to find chapter boundaries.
        /// </summary>
        public const int CHAPTER_SIZE = 20;

        // 챕터 첫 스테이지를 여는 데 필요한 별 (StageLockManager.UnlockStarCount)
        public static readonly int[] ChapterUnlockStar = { 0, 40, 90, 150 };

        #region 테이블
        /// <summary>
        /// One row per chapter, indexed by page, with names in language-index order. Its four rows
        /// limit the table to four chapters of 20 stages.
        /// </summary>
        static readonly string[][] chapterName = {
            new string[] { "Desk", "책상", "机" },
            new string[] { "Kitchen", "주방", "キッチン" },
            new string[] { "Ground", "운동장", "グラウンド" },
            new string[] { "Beach", "해변", "ビーチ" },
        };

        // 팁 (TARGET, DISTANCE, ITEM, TIMEATTACK) x (ENG, KOR, JPN)
        static readonly string[][] tips = {
            new string[] { "Pull back just enough to stop in the center ring.", "중앙 원에 멈출 만큼만 당겨 보세요.", "中央の円に止まるくらいだけ引いてみよう。" },
            new string[] { "Watch the distance and stop right at the target.", "거리를 보면서 목표 지점에 딱 멈추세요.", "距離を見ながらゴールにぴったり止めよう。" },
            new string[] { "Grab the tires, then park in the zone.", "타이어를 모은 뒤 주차 구역에 멈추세요.", "タイヤを集めてから駐車ゾーンに止めよう。" },
            new string[] { "Reach the target before time runs out.", "시간이 끝나기 전에 목표에 도착하세요.", "時間切れになる前にゴールしよう。" },
        };

        /// <summary>
        /// A stage's position in this list is its index for lookups, unlock logic and the save
        /// arrays.
        /// </summary>
        List<Stage> stageList = new List<Stage>();

        // 씬 이름, 종류, 타임어택 별3/별2/별1 제한(초)
        void AddStage(string scene, CommonData.STAGE_TYPE type, int star3 = 0, int star2 = 0, int star1 = 0)
        {
            // The index is taken before the add. e.g. the 25th call gets idx 24, page 1 and n 5,
            // so Stage25 is shown as "Kitchen 5" in English.
            int idx = stageList.Count, page = idx / CHAPTER_SIZE, n = idx % CHAPTER_SIZE + 1;
            string[] cn = chapterName[page];
            stageList.Add(new Stage {
                Name = scene, Index = idx, PageIndex = page, Style = (CommonData.STAGE_STYLE)(page + 1), Type = type,
                DisplayName = new string[] { cn[0] + " " + n, cn[1] + " " + n, cn[2] + " " + n },
                Star3Limit = star3, Star2Limit = star2, Star1Limit = star1
            });
        }

        /// <summary>
        /// The order of the calls below defines each stage's index, chapter and display number.
        /// Moving a line renumbers stages and shifts saved progress onto different stages.
        /// </summary>
        CommonStage()
        {
            // DESK
            AddStage("Stage1", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage2", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage3", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage4", CommonData.STAGE_TYPE.DISTANCE);
            AddStage("Stage5", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage6", CommonData.STAGE_TYPE.ITEM);
            AddStage("Stage7", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage8", CommonData.STAGE_TYPE.TIMEATTACK, 15, 25, 40);
            AddStage("Stage9", CommonData.STAGE_TYPE.DISTANCE);
            AddStage("Stage10", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage11", CommonData.STAGE_TYPE.ITEM);
            AddStage("Stage12", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage13", CommonData.STAGE_TYPE.DISTANCE);
            AddStage("Stage14", CommonData.STAGE_TYPE.TIMEATTACK, 18, 28, 43);
            AddStage("Stage15", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage16", CommonData.STAGE_TYPE.ITEM);
            AddStage("Stage17", CommonData.STAGE_TYPE.DISTANCE);
            AddStage("Stage18", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage19", CommonData.STAGE_TYPE.TIMEATTACK, 20, 30, 45);
            // Stage20, idx 19, closes the Desk chapter. UnlockStage never opens idx 20 from it
            // directly, only through the chapter star check.
            AddStage("Stage20", CommonData.STAGE_TYPE.TARGET);
            // KITCHEN
            AddStage("Stage21", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage22", CommonData.STAGE_TYPE.DISTANCE);
            AddStage("Stage23", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage24", CommonData.STAGE_TYPE.ITEM);
            AddStage("Stage25", CommonData.STAGE_TYPE.TIMEATTACK, 20, 30, 45);
            AddStage("Stage26", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage27", CommonData.STAGE_TYPE.DISTANCE);
            AddStage("Stage28", CommonData.STAGE_TYPE.ITEM);
            AddStage("Stage29", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage30", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage31", CommonData.STAGE_TYPE.TIMEATTACK, 22, 32, 47);
            AddStage("Stage32", CommonData.STAGE_TYPE.DISTANCE);
            AddStage("Stage33", CommonData.STAGE_TYPE.ITEM);
            AddStage("Stage34", CommonData.STAGE_TYPE.DISTANCE);
            AddStage("Stage35", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage36", CommonData.STAGE_TYPE.TIMEATTACK, 25, 35, 50);
            AddStage("Stage37", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage38", CommonData.STAGE_TYPE.ITEM);
            AddStage("Stage39", CommonData.STAGE_TYPE.DISTANCE);
            // Stage40, idx 39: clearing it with 90 or more stars in total opens Stage41.
            AddStage("Stage40", CommonData.STAGE_TYPE.TARGET);
            // GROUND
            AddStage("Stage41", CommonData.STAGE_TYPE.DISTANCE);
            AddStage("Stage42", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage43", CommonData.STAGE_TYPE.ITEM);
            AddStage("Stage44", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage45", CommonData.STAGE_TYPE.TIMEATTACK, 25, 35, 50);
            AddStage("Stage46", CommonData.STAGE_TYPE.DISTANCE);
            AddStage("Stage47", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage48", CommonData.STAGE_TYPE.ITEM);
            AddStage("Stage49", CommonData.STAGE_TYPE.DISTANCE);
            AddStage("Stage50", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage51", CommonData.STAGE_TYPE.TIMEATTACK, 28, 38, 53);
            AddStage("Stage52", CommonData.STAGE_TYPE.ITEM);
            AddStage("Stage53", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage54", CommonData.STAGE_TYPE.DISTANCE);
            AddStage("Stage55", CommonData.STAGE_TYPE.ITEM);
            AddStage("Stage56", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage57", CommonData.STAGE_TYPE.TIMEATTACK, 30, 40, 55);
            AddStage("Stage58", CommonData.STAGE_TYPE.DISTANCE);
            AddStage("Stage59", CommonData.STAGE_TYPE.ITEM);
            AddStage("Stage60", CommonData.STAGE_TYPE.TARGET);
            // BEACH
            AddStage("Stage61", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage62", CommonData.STAGE_TYPE.ITEM);
            AddStage("Stage63", CommonData.STAGE_TYPE.DISTANCE);
            AddStage("Stage64", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage65", CommonData.STAGE_TYPE.TIMEATTACK, 30, 40, 55);
            AddStage("Stage66", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage67", CommonData.STAGE_TYPE.ITEM);
            AddStage("Stage68", CommonData.STAGE_TYPE.DISTANCE);
            AddStage("Stage69", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage70", CommonData.STAGE_TYPE.ITEM);
            AddStage("Stage71", CommonData.STAGE_TYPE.TIMEATTACK, 32, 42, 57);
            AddStage("Stage72", CommonData.STAGE_TYPE.DISTANCE);
            AddStage("Stage73", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage74", CommonData.STAGE_TYPE.ITEM);
            AddStage("Stage75", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage76", CommonData.STAGE_TYPE.DISTANCE);
            AddStage("Stage77", CommonData.STAGE_TYPE.TIMEATTACK, 35, 45, 60);
            AddStage("Stage78", CommonData.STAGE_TYPE.ITEM);
            AddStage("Stage79", CommonData.STAGE_TYPE.TARGET);
            AddStage("Stage80", CommonData.STAGE_TYPE.TARGET);
            // Only the first stage starts open. This runs before apply, so saved data can replace
            // it like any other entry.
            stageList[0].IsUnlock = true;
            if (PlayerPrefs.HasKey(SAVE_KEY)) apply(PlayerPrefs.GetString(SAVE_KEY));
        }
        #endregion

        #region 조회
        public Stage GetSingleStage(int idx)
        {
            return (idx >= 0 && idx < stageList.Count) ? stageList[idx] : null;
        }

        public int GetSingleStageIdx(string scene)
        {
            return stageList.FindIndex(s => s.Name == scene);
        }

        public Stage GetSingleStageByName(string scene)
        {
            return GetSingleStage(GetSingleStageIdx(scene));
        }

        /// <summary>
        /// 다음 스테이지, 마지막(또는 없는 이름)이면 null
        /// </summary>
        public Stage GetNextSingleStageByName(string scene)
        {
            int idx = GetSingleStageIdx(scene);
            // Also steps into the next chapter, e.g. Stage20 gives Stage21, whether or not that
            // stage is unlocked.
            return idx < 0 ? null : GetSingleStage(idx + 1);
        }

        public bool IsSingleUnlock(int idx)
        {
            Stage s = GetSingleStage(idx);
            return s != null && s.IsUnlock;
        }

        /// <summary>
        /// Sum of ClearLevel over all stages, recomputed on each read; e.g. a chapter with every
        /// stage at 3 stars contributes 60.
        /// </summary>
        public int StarCount { get { int c = 0; foreach (Stage s in stageList) c += s.ClearLevel; return c; } }

        // 퍼펙트 클리어 수
        public int PowerCount { get { return stageList.FindAll(s => s.PerfectClear).Count; } }

        public string StageName(string scene)
        {
            Stage s = GetSingleStageByName(scene);
            return s == null ? string.Empty : s.DisplayName[(int)CommonLanguage.Language];
        }

        public string StageTip(string scene)
        {
            Stage s = GetSingleStageByName(scene);
            // The tip row is picked by the numeric value of the stage type, so tips must follow
            // STAGE_TYPE's order, and all stages of one type share a tip.
            return s == null ? string.Empty : tips[(int)s.Type][(int)CommonLanguage.Language];
        }
        #endregion

        #region 해제
        /// <summary>
        /// idx 스테이지를 클리어했을 때: 다음 스테이지를 연다. 챕터 첫 스테이지는 이전 챕터 마지막 스테이지를 깼고
        /// 별이 ChapterUnlockStar 이상일 때 열린다 (별이 늘어날 때마다 다시 확인).
        /// </summary>
        public void UnlockStage(int idx)
        {
            // Opens the next stage only inside a chapter. When idx + 1 is a multiple of 20,
            // nothing opens here; e.g. idx 18 opens idx 19, but idx 19 does not open idx 20.
            if ((idx + 1) % CHAPTER_SIZE != 0 && idx + 1 < stageList.Count) stageList[idx + 1].IsUnlock = true;
            // Counted from the current clear levels, so the caller must set the new ClearLevel
            // before calling for it to count toward the thresholds.
            int star = StarCount;
            // Checks chapters 1 to 3 on every call, so a chapter opens on any later clear once the
            // star total reaches its threshold. The constructor opens chapter 0.
            for (int c = 1; c < ChapterUnlockStar.Length; c++)
            {
                // e.g. c = 2: if idx 39 has at least one star and the total is 90 or more, idx 40
                // opens. Nothing here ever locks a stage again.
                if (stageList[c * CHAPTER_SIZE - 1].ClearLevel > 0 && star >= ChapterUnlockStar[c]) stageList[c * CHAPTER_SIZE].IsUnlock = true;
            }
        }
        #endregion

        #region 저장
        [Serializable]
        public class SaveData
        {
            public bool[] Unlock;
            public int[] Level;
            public bool[] Perfect;
        }

        public string GetSaveJson()
        {
            int n = stageList.Count;
            SaveData d = new SaveData { Unlock = new bool[n], Level = new int[n], Perfect = new bool[n] };
            for (int i = 0; i < n; i++)
            {
                d.Unlock[i] = stageList[i].IsUnlock;
                d.Level[i] = stageList[i].ClearLevel;
                d.Perfect[i] = stageList[i].PerfectClear;
            }
            return JsonUtility.ToJson(d);
        }

        void apply(string json)
        {
            SaveData d = JsonUtility.FromJson<SaveData>(json);
            // Each array in the JSON must hold at least one entry per stage. Every stage's state
            // is overwritten, including stage 0's unlock.
            for (int i = 0; i < stageList.Count; i++)
            {
                stageList[i].IsUnlock = d.Unlock[i];
                stageList[i].ClearLevel = d.Level[i];
                stageList[i].PerfectClear = d.Perfect[i];
            }
        }

        public void Save()
        {
            PlayerPrefs.SetString(SAVE_KEY, GetSaveJson());
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 클라우드에서 받은 진행 상태로 바꾸고 저장
        /// </summary>
        public void UpdateData(string json)
        {
            // Replaces all local progress with the given JSON and then persists it, so local state
            // is lost rather than merged.
            apply(json);
            Save();
        }
        #endregion

        #region 치트
        // 챕터의 앞 count개를 별 level개로 클리어하고 그다음 스테이지를 연다
        void cheat(int chapter, int count, int level, bool perfect)
        {
            int start = chapter * CHAPTER_SIZE;
            // Forces unlock, level and perfect on count stages from the chapter start; earlier
            // chapters are left alone.
            for (int i = start; i < start + count; i++)
            {
                stageList[i].IsUnlock = true;
                stageList[i].ClearLevel = level;
                stageList[i].PerfectClear = perfect;
            }
            // Runs the normal unlock from the last forced stage. e.g. ClearDesk forces idx 0..18,
            // and UnlockStage(18) opens idx 19. AllClearDesk ends at idx 19, so only the star
            // check can open Kitchen 1, which its 60 Desk stars pass against the 40 needed.
            UnlockStage(start + count - 1);
            Save();
        }

        // 챕터 전체 별 3개 + 퍼펙트
        public void AllClearDesk() { cheat(0, CHAPTER_SIZE, 3, true); }
        public void AllClearTable() { cheat(1, CHAPTER_SIZE, 3, true); }
        public void AllClearGround() { cheat(2, CHAPTER_SIZE, 3, true); }
        public void AllClearBeach() { cheat(3, CHAPTER_SIZE, 3, true); }
        // 챕터 전체 별 1개
        public void Star1ClearDesk() { cheat(0, CHAPTER_SIZE, 1, false); }
        public void Star1ClearTable() { cheat(1, CHAPTER_SIZE, 1, false); }
        public void Star1ClearGround() { cheat(2, CHAPTER_SIZE, 1, false); }
        public void Star1ClearBeach() { cheat(3, CHAPTER_SIZE, 1, false); }
        // 보상 스테이지(챕터 마지막) 직전까지 별 3개로 클리어하고 보상 스테이지를 연다
        public void ClearDesk() { cheat(0, CHAPTER_SIZE - 1, 3, false); }
        /// <summary>
        /// Forces idx 20..38, and UnlockStage(38) opens idx 39, the chapter's last stage.
        /// </summary>
        public void ClearTable() { cheat(1, CHAPTER_SIZE - 1, 3, false); }
        public void ClearGround() { cheat(2, CHAPTER_SIZE - 1, 3, false); }
        public void ClearBeach() { cheat(3, CHAPTER_SIZE - 1, 3, false); }
        #endregion
    }
}

namespace SelvaTec.Common.Data
{
    /// <summary>
    /// 싱글 스테이지 한 개 (CommonStage 테이블의 행 + 진행 상태)
    /// </summary>
    public class Stage
    {
        // 씬 이름
        public string Name;
        // 전체 순번 (0~79)
        public int Index;
        // 챕터 (0~3)
        public int PageIndex;
        // 페이지 안 순번 (StageDirector가 설정)
        public int StageIndex;
        public CommonData.STAGE_STYLE Style;
        public CommonData.STAGE_TYPE Type;
        // 표시 이름 (CommonData.Language 순서)
        public string[] DisplayName;
        // 타임어택 제한(초), 타임어택이 아니면 0
        public int Star3Limit, Star2Limit, Star1Limit;

        public bool IsUnlock;
        // 획득 별 (0~3)
        public int ClearLevel;
        public bool PerfectClear;
    }
}

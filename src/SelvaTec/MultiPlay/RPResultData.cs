namespace SelvaTec.MultiPlay
{
    // 랭크포인트 갱신 결과: 플레이어 인덱스와 얻은 포인트
    public class RPResultData
    {
        public int Index;
        public int RankPoint;
    }
}

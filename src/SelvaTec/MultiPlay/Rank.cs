namespace SelvaTec.MultiPlay
{
    // 경기 중 한 플레이어의 순위 정보: 달린 거리
    public class Rank
    {
        public float Distance;
    }
}

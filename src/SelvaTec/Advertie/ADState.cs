namespace SelvaTec.Advertie
{
    /// <summary>
    /// 광고 결과 상태
    /// </summary>
    public class ADState
    {
        public enum STATE { BEFORE, SKIP, FAIL, FINISH }
    }
}

/*
 * Defines the kinds of network game as a nested enum.
 */
namespace SelvaTec.Common
{
    public class CommonNetData
    {
        public enum GAME { NONE, RANK_1ON1, RANK_4P, FRIENDLY }
    }
}

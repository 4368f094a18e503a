// Stand-in for the app store's purchase service (restoring what the player bought): it owns nothing, so
// a restore finds no purchase; only a test's own Give adds a product.
using System;
using System.Collections.Generic;

namespace UnityEngine.Store
{
    public static class AppStore
    {
        static readonly List<string> owned = new List<string>();
        static string failCode;

        // Answers on the next frame with the product ids owned, or the failure a test asked for.
        public static void RestoreTransactions(Action<List<string>> onRestored, Action<string> onFailed)
        {
            string fail = failCode;
            failCode = null;
            var ids = new List<string>(owned);
            FrameLoop.Later(() => { if (fail != null) onFailed(fail); else onRestored(ids); });
        }

        #region Tests
        public static void Give(string productId) { if (!owned.Contains(productId)) owned.Add(productId); }
        public static void FailNextRestore(string code) { failCode = code; }
        #endregion

        internal static void Reset() { owned.Clear(); failCode = null; }
    }
}

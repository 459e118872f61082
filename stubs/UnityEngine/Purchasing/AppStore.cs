// Stand-in for the app store. Every purchase answers unpaid; only a test's own call marks a product bought.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class AppStore
    {
        private static readonly HashSet<string> _bought = new HashSet<string>();

        public static bool IsOwned(string productId)
        {
            return _bought.Contains(productId);
        }

        public static void Purchase(string productId, Action<string, bool> onResult)
        {
            Debug.Log("AppStore.Purchase: " + productId + " -> unpaid");
            onResult(productId, false);
        }

        public static void MarkBought(string productId)
        {
            _bought.Add(productId);
        }

        public static void Reset()
        {
            _bought.Clear();
        }
    }
}

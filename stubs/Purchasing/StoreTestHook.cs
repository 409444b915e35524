// Part of the Unity IAP stand-in: the one way to make a purchase succeed, for tests only.
// Nothing in src/ or example/ may set it; the game and the start program always meet an unpaid store.
namespace UnityEngine.Purchasing
{
    public static class StoreTestHook
    {
        /// <summary>
        /// When a test sets it, the next InitiatePurchase clears it and calls the listener's
        /// ProcessPurchase with that product instead of answering PaymentDeclined.
        /// </summary>
        public static bool ApproveNextPurchase;
    }
}

using UnityEngine;
using UnityEngine.Purchasing;

namespace ColorRush
{
	/// <summary>
	/// Purchases go through the app store; an unpaid answer changes nothing.
	/// </summary>
	public static class ChromaRushIapManager
	{
		public static bool HasPurchased (string productId)
		{
			return AppStore.IsOwned(productId);
		}

		public static void TriggerPurchase (string productId)
		{
			AppStore.Purchase(productId, (id, paid) => {
				if (paid == false)
					Debug.Log("Purchase not paid: " + id);
			});
		}
	}
}

// Stand-ins for the Prime31 ad and billing plug-ins: no ads or store here, each logs what it would do.
using System;
using UnityEngine;

namespace Prime31
{
	public enum AdMobBanner
	{
		SmartBanner
	}

	public enum AdMobLocation
	{
		TopCenter
	}

	public static class AdMob
	{
		public static void init(string androidAppId, string iosAppId)
		{
			Debug.Log("AdMob init");
		}

		public static void setTestDevices(string[] testDevices)
		{
			Debug.Log("AdMob test devices: " + testDevices.Length);
		}

		public static void createBanner(string androidUnitId, string iosUnitId, AdMobBanner type, AdMobLocation placement)
		{
			Debug.Log("AdMob banner shown: " + type + " at " + placement);
		}

		public static void destroyBanner()
		{
			Debug.Log("AdMob banner removed");
		}
	}

	public static class GoogleIAB
	{
		public static void queryInventory(string[] skus)
		{
			Debug.Log("GoogleIAB querying " + skus.Length + " products");
		}
	}

	// the purchase wrapper: there is no store here, so it answers unpaid
	public static class InAppManager
	{
		// set by a test's own call only
		public static bool answerPaid = false;

		public static void init(string publicKey)
		{
			Debug.Log("InAppManager billing started");
		}

		public static void purchaseConsumableProduct(string productId, Action<bool> completionHandler)
		{
			completionHandler(answerPaid);
		}
	}
}

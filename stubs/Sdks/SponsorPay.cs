// Stand-in for the SponsorPay rewarded-video plugin. No ad network is reached: an offer request answers "no offers" unless a
// test sets StandInOffersAvailable; a started video ends with StandInVideoResult. Answers come on a later frame.
using UnityEngine;

namespace SponsorPay
{
	public delegate void NativeExceptionHandler(string message);
	public delegate void BrandEngageRequestResponseReceivedHandler(bool offersAvailable);
	public delegate void BrandEngageRequestErrorReceivedHandler(string message);
	public delegate void BrandEngageResultHandler(string message);

	public class SponsorPayPlugin
	{
		public static bool StandInOffersAvailable;
		static string _result;
		public static string StandInVideoResult { get { return _result ?? "CLOSE_ABORTED"; } set { _result = value; } }
		public static int RequestsMade, VideosStarted;

		public event NativeExceptionHandler OnNativeExceptionReceived;
		public event BrandEngageRequestResponseReceivedHandler OnBrandEngageRequestResponseReceived;
		public event BrandEngageRequestErrorReceivedHandler OnBrandEngageRequestErrorReceived;
		public event BrandEngageResultHandler OnBrandEngageResultReceived;

		/// <summary>
		/// These three have empty bodies in this stub; in the plugin they pass the setting on to
		/// its native SDK.
		/// </summary>
		public void ShowBrandEngageRewardNotification(bool show) { }
		public void ShowVCSNotifications(bool show) { }
		public void EnableLogging(bool enable) { }
		public void Start(string appId, string userId, string securityToken) { Debug.Log("[SponsorPay stand-in] Start " + appId); }

		public void RequestBrandEngageOffers(string currencyName, bool queryVCS)
		{
			RequestsMade++;
			bool offers = StandInOffersAvailable;
			Debug.Log("[SponsorPay stand-in] request: " + (offers ? "offers available" : "no offers available"));
			Later.Run(() => OnBrandEngageRequestResponseReceived?.Invoke(offers));
		}

		public void StartBrandEngage()
		{
			VideosStarted++;
			string result = StandInVideoResult;
			Debug.Log("[SponsorPay stand-in] video ends " + result);
			Later.Run(() => OnBrandEngageResultReceived?.Invoke(result));
		}
	}

	public static class SponsorPayPluginMonoBehaviour
	{
		static SponsorPayPlugin _plugin;
		public static SponsorPayPlugin PluginInstance { get { return _plugin ?? (_plugin = new SponsorPayPlugin()); } }
	}
}

using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class GameScenes
	{
		// The ads manager as the first scene holds it: the bundled ads config, the rewarded video manager and the internet check,
		// which probes the content server (this machine) and the loopback address.
		static partial void MakeAdsObjects()
		{
			MakeAdsManager();
		}

		public static AdsManager MakeAdsManager()
		{
			return Make<AdsManager>("AdsManager", null, a =>
			{
				a.gameObject.AddComponent<DontDestroyOnLoadGameObject>();
				a.localConfig = EngineHost.MakeAsset<AdsConfigAsset>(c => c.localConfig = Resources.Load<TextAsset>("adsConfiguration"));
				a.scenesWithoutBanner = new List<string> { ScenesDefinitions.SCENE_SPLASH, ScenesDefinitions.SCENE_TITLE };
				a.sponsorPayManager = Make<SponsorPayManager>("SponsorPay", a.transform);
				a.internetChecker = Make<InternetChecker>("InternetChecker", a.transform, i =>
				{
					i.startCheckingOnStart = false;
					i.urlAddress = AppDefinitions.SERVER_ROOT_URL + "/";
					i.ipAddress = "127.0.0.1";
				});
			});
		}
	}
}

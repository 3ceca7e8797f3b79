using com.CYNORIX.GameManagerFramework;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class GameScenes
	{
		// The payments manager as the first scene holds it, its config assets over the shipped JSON files.
		static partial void MakeStoreObjects()
		{
			MakePaymentsManager();
		}

		public static PaymentsManager MakePaymentsManager()
		{
			return Make<PaymentsManager>("PaymentsManager", null, p =>
			{
				p.gameObject.AddComponent<DontDestroyOnLoadGameObject>();
				p.localConfig = EngineHost.MakeAsset<PaymentsConfigAsset>(a => a.localConfig = Resources.Load<TextAsset>("paymentsConfig"));
				p.currentVersionConfig = EngineHost.MakeAsset<PaymentsVersionDataConfigAsset>(a => a.defaultConfig = Resources.Load<TextAsset>("paymentsVersionData"));
				p.paymentPopUpManager = p.gameObject.AddComponent<PaymentPopUpManager>();
			});
		}
	}
}

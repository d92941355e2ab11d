using NorteNia.Utilities;
using UnityEngine;

/// <summary>
/// The game's start: the behaviour the host runs.
/// </summary>
public class MainGame : MonoBehaviour {

	public static MainGame instance;
	public static Player player;
	public static Billing billing;
	public static SavedPurchase saved_purchases;
	public static VideoOfferSystem video_offers;

	void Awake() {
		instance = this;
		player = new Player();
		billing = new Billing();
		tk2dUITime.Init();
	}

	void Start() {
		video_offers = new VO_SuperSonic();
		video_offers.Init();
		saved_purchases = new SavedPurchase();
		saved_purchases.Load();
		saved_purchases.ProcessQueue();
	}

	void Update() {
		tk2dUITime.Update();
		ThreadUtility.Update();
	}

	void OnApplicationQuit() {
		ThreadUtility.Dispose();
	}
}

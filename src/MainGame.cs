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

	void Awake() {
		instance = this;
		player = new Player();
		billing = new Billing();
		tk2dUITime.Init();
	}

	void Start() {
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

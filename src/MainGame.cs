using NorteNia.Utilities;
using UnityEngine;

/// <summary>
/// The game's start: the behaviour the host runs.
/// </summary>
public class MainGame : MonoBehaviour {

	public static MainGame instance;
	public static Player player;

	void Awake() {
		instance = this;
		player = new Player();
		tk2dUITime.Init();
	}

	void Update() {
		tk2dUITime.Update();
		ThreadUtility.Update();
	}

	void OnApplicationQuit() {
		ThreadUtility.Dispose();
	}
}

// The host's part, as Unity plays it: the scene's objects are made in code, frames run with time
// advancing, the application quits, and what each object shows is printed.
using UnityEngine;

GameObject game = new GameObject("MainGame");
game.AddComponent<MainGame>();
WaitingCircle circle = new GameObject("WaitingCircle").AddComponent<WaitingCircle>();
GameObject stats = new GameObject("Stats");
GUIText text = stats.AddComponent<GUIText>();
stats.AddComponent<StatsTextField>();
tk2dUISpriteAnimator animator = new GameObject("Animator").AddComponent<tk2dUISpriteAnimator>();

for (int frame = 0; frame < 60; frame++) {
	FrameLoop.Frame(1f / 60f);
}
FrameLoop.Quit();

Debug.Log("Player id: " + MainGame.player.unique_id);
Debug.Log("Waiting circle angle: " + circle.transform.rotation.eulerAngles.z);
Debug.Log("Stats text: " + text.text);
Debug.Log("Animator clip time: " + animator.clipTime);
Debug.Log("Purchases awaiting verification: " + MainGame.saved_purchases.items.Count + ", sent to billing: " + MainGame.billing.requests.Count);
Debug.Log("Video offers available: " + MainGame.video_offers.IsAvailable() + ", for user " + IronSource.Agent.user_id);

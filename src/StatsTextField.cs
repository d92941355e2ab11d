using UnityEngine;

public class StatsTextField : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		// The text is rebuilt every frame, so it follows the current counter.
		GetComponent<GUIText>().text = ("Objs: " + GJIsoEngine.stats_objects);
	}
}

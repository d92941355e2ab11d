/*
 * Tracks an unscaled per-frame delta for UI. Init seeds the clock, then Update, called each frame,
 * sets deltaTime.
 */
using UnityEngine;

public static class tk2dUITime
{
    static double lastRealTime = 0;
    
    static float _deltaTime = 1.0f/60;
    public static float deltaTime { get { return _deltaTime; } }
    public static void Init() {
        lastRealTime = Time.realtimeSinceStartup;
        _deltaTime = Time.maximumDeltaTime;
    }
    
    public static void Update() {
    	float realTime = Time.realtimeSinceStartup;
    	if (Time.timeScale < 0.001f) {
			// When timeScale is near zero, real elapsed time is used, capped at 1/15 s.
			_deltaTime = Mathf.Min(1.0f / 15.0f, (float)(realTime - lastRealTime));
    	}
    	else {
    		// Undoes scaling: 0.01 s at timeScale 0.5 gives 0.02 s.
    		_deltaTime = Time.deltaTime / Time.timeScale;
    	}
		lastRealTime = realTime;
    }
}

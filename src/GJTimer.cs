/*
 * Schedules delayed callbacks through the game engine, silently ignoring a missing callback.
 */
using UnityEngine;

public class GJTimer {
	public static void AddTimer(float time, System.Action on_end) {
		if (on_end != null) 
		{
			GJGameEngine.GetMe().AddTimer (time, null, on_end);
		}
	}

	public static void AddTimerEveryFrame(float time, System.Action<float> on_every_frame, System.Action on_end) {
		if (on_every_frame != null) 
		{
			// Wrapping on_end lets a null end callback pass harmlessly.
			GJGameEngine.GetMe().AddTimer(time, on_every_frame, () => {
				if (on_end != null) 
				{
					on_end();
				}
			});
		}
	}
}

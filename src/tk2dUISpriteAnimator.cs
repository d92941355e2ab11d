using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator {
	// In your LateUpdate, use tk2dUITime.deltaTime instead of Time.deltaTime
    public override void LateUpdate() {
    	// Drives the animation with unscaled UI time, so it keeps playing while gameplay is paused
    	// or slowed.
    	UpdateAnimation(tk2dUITime.deltaTime);
    }
}

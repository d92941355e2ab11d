// Stand-in for 2D Toolkit (tk2d), a Unity plug-in: its sprites and the sprite animator.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
}

public class tk2dSlicedSprite : MonoBehaviour
{
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	// Seconds into the playing clip.
	public float clipTime;

	public virtual void LateUpdate()
	{
		UpdateAnimation(Time.deltaTime);
	}

	public void UpdateAnimation(float deltaTime)
	{
		clipTime += deltaTime;
	}
}

using System;

/// <summary>
/// A rewarded-video provider. Show keeps the caller's callback in cf, and the provider calls it
/// when the video's reward arrives.
/// </summary>
public abstract class VideoOfferSystem
{
	protected Action cf;

	public abstract void Init();
	public abstract bool IsAvailable();
	public abstract void Show(Action callback);
}

// Stand-in for IronSource, an ad service that can't be reached here. A rewarded video is
// available once init named REWARDED_VIDEO; showing it raises the rewarded event with the
// placement's reward, reward_amount, a setting that a test may change.
using System;
using System.Collections.Generic;

public class IronSource
{
	public static readonly IronSource Agent = new IronSource();

	public int reward_amount = 10;
	public string user_id;
	readonly List<string> ad_units = new List<string>();

	public void setUserId(string userId)
	{
		user_id = userId;
	}

	public void init(string appKey, params string[] adUnits)
	{
		ad_units.AddRange(adUnits);
	}

	public bool isRewardedVideoAvailable()
	{
		return ad_units.Contains(IronSourceAdUnits.REWARDED_VIDEO);
	}

	public void showRewardedVideo()
	{
		if (isRewardedVideoAvailable() && IronSourceEvents.onRewardedVideoAdRewardedEvent != null)
		{
			IronSourceEvents.onRewardedVideoAdRewardedEvent(new IronSourcePlacement(reward_amount));
		}
	}
}

public static class IronSourceAdUnits
{
	public const string REWARDED_VIDEO = "rewardedvideo";
	public const string INTERSTITIAL = "interstitial";
	public const string OFFERWALL = "offerwall";
}

public static class IronSourceEvents
{
	// A field rather than an event, so that a test can clear the handlers of earlier starts.
	public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
}

public class IronSourcePlacement
{
	readonly int rewardAmount;

	public IronSourcePlacement(int rewardAmount)
	{
		this.rewardAmount = rewardAmount;
	}

	public int getRewardAmount()
	{
		return rewardAmount;
	}
}

/*
 * Rewarded-video provider backed by the IronSource SDK. Init sets the player id and registers the
 * reward handler, Show stores a callback and plays a video, and the reward event records the
 * amount and fires that callback.
 */
using System;
using UnityEngine;

public class VO_SuperSonic : VideoOfferSystem
{
	private static string appKey = "YOUR_IRONSOURCE_APP_KEY";

	public VO_SuperSonic() : base()
	{
	}
	
	public override void Init()
	{
		IronSource.Agent.setUserId(MainGame.player.unique_id);
		IronSource.Agent.init(appKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.OFFERWALL);
		IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
	}
			
	public override bool IsAvailable()
	{
		bool avail = IronSource.Agent.isRewardedVideoAvailable();
		Debug.Log("SuperSonic avail = " + avail);
		return avail;
	}
	
	public override void Show(Action callback)
	{		
		cf = callback;
		IronSource.Agent.showRewardedVideo();
	}

	private void RewardedVideoAdRewardedEvent(IronSourcePlacement ssp)
	{
		Debug.Log("SuperSonic: OnAdWatchedOK, rew = " + ssp.getRewardAmount());
		// Zero or negative rewards leave the amount unchanged and skip the callback.
		if ( ssp.getRewardAmount() > 0 )
		{			
			VideoOffers.amount = ssp.getRewardAmount();			
			cf();
		}
	}
}

/*
 * Tests GpgsHelper sign-in and sign-out, GpgsAchievements progress, and rewarded video offers
 * started through MainGame. The tests steer PlayGamesPlatform and IronSource.Agent through their
 * public fields and then read those fields back.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	/// <summary>
	/// Resets the refusal flag after the attempt so later sign-ins succeed, and returns whether the
	/// callback ran.
	/// </summary>
	static bool SignIn(bool refuse)
	{
		PlayGamesPlatform.refuse_sign_in = refuse;
		bool called = false;
		GpgsHelper.Authenticate(() => called = true);
		PlayGamesPlatform.refuse_sign_in = false;
		return called;
	}

	[Fact]
	public void SignInSetsTheStateAndCallsBackSignOutLeavesThePlatform()
	{
		Assert.True(SignIn(false));
		Assert.True(GpgsHelper.IsAuthenticated);
		// A successful sign-in stores gpgs_enabled as 1; a refused one stores 0 and skips the
		// callback.
		Assert.Equal(1, PlayerPrefs.GetInt("gpgs_enabled"));
		GpgsHelper.SignOut();
		Assert.False(PlayGamesPlatform.Instance.authenticated);

		Assert.False(SignIn(true));
		Assert.False(GpgsHelper.IsAuthenticated);
		Assert.Equal(0, PlayerPrefs.GetInt("gpgs_enabled"));
	}

	[Fact]
	public void AchievementsAreReportedOrIncrementedOnlyWhenSignedIn()
	{
		SignIn(false);
		// Expected after these calls: one_step reads 100 and steps reads 6.
		GpgsAchievements.SetAchievementProgress("one_step", 1, false);
		GpgsAchievements.SetAchievementProgress("steps", 5, false);
		GpgsAchievements.SetAchievementProgress("steps", 5, true);
		GpgsAchievements.SetAchievementProgress("", 1, true);
		var progress = PlayGamesPlatform.Instance.progress;
		Assert.Equal(100, progress["one_step"]);
		Assert.Equal(6, progress["steps"]);

		// After a refused sign-in, neither an increment nor a report reaches the platform.
		SignIn(true);
		GpgsAchievements.SetAchievementProgress("steps", 5, true);
		GpgsAchievements.SetAchievementProgress("late", 1, false);
		Assert.Equal(6, progress["steps"]);
		Assert.False(progress.ContainsKey("late"));
	}

	[Fact]
	public void RewardedVideoFromTheStartPaysAndCallsBackUnlessTheRewardIsZero()
	{
		// Clears handlers left by earlier tests, so the reward event only reaches what this start
		// registers.
		IronSourceEvents.onRewardedVideoAdRewardedEvent = null;
		new GameObject("MainGame").AddComponent<MainGame>();
		FrameLoop.Frame(0.02f);
		FrameLoop.Quit();
		Assert.Equal(MainGame.player.unique_id, IronSource.Agent.user_id);
		Assert.True(MainGame.video_offers.IsAvailable());

		int calls = 0;
		// Amount starts at 0. A reward of 25 adds 25 and calls back once; a reward of 0 leaves 25
		// and gives no callback. The last line sets the reward to 10 for later tests.
		VideoOffers.amount = 0;
		IronSource.Agent.reward_amount = 25;
		MainGame.video_offers.Show(() => calls++);
		Assert.Equal(25, VideoOffers.amount);
		Assert.Equal(1, calls);

		IronSource.Agent.reward_amount = 0;
		MainGame.video_offers.Show(() => calls++);
		Assert.Equal(25, VideoOffers.amount);
		Assert.Equal(1, calls);
		IronSource.Agent.reward_amount = 10;
	}
}

/*
 * Tests components stepped frame by frame with FrameLoop: MainGame start-up, UI time, the worker
 * thread in ThreadUtility, the waiting circle, the stats label and daily bonus selection. Dispose
 * runs after each test. It quits the frame loop and sets the time scale back to 1, so no test
 * inherits another's loop or slowed clock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using NorteNia.Utilities;
using UnityEngine;
using Xunit;

public class StartTests : IDisposable
{
	public void Dispose()
	{
		FrameLoop.Quit();
		Time.timeScale = 1f;
	}

	[Fact]
	public void StartCreatesThePlayerAndDrivesUiTimeAndThreads()
	{
		new GameObject("MainGame").AddComponent<MainGame>();
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, MainGame.player.unique_id);
		// UI time must ignore the time scale: at 0.5, a 0.1 s frame still reads as 0.1.
		Time.timeScale = 0.5f;
		FrameLoop.Frame(0.1f);
		Assert.Equal(0.1f, tk2dUITime.deltaTime, 5);

		bool ran = false;
		// Quit waits for queued work: this action sleeps 50 ms, yet ran is true as soon as Quit
		// returns.
		ThreadUtility.QueueAction(() => { Thread.Sleep(50); ran = true; }, "start");
		FrameLoop.Quit();
		Assert.True(ran);
	}

	[Fact]
	public void WaitingCircleTurnsBySpeedTimesTimeUntilHidden()
	{
		WaitingCircle circle = new GameObject("circle").AddComponent<WaitingCircle>();
		circle.speed = 90f;
		// Two 0.25 s frames at 90 degrees per second give 45 degrees. Once hidden, another frame
		// adds nothing and the object is inactive.
		FrameLoop.Frame(0.25f);
		FrameLoop.Frame(0.25f);
		Assert.Equal(45f, circle.transform.rotation.eulerAngles.z, 3);
		circle.SetActive(false);
		FrameLoop.Frame(0.25f);
		Assert.Equal(45f, circle.transform.rotation.eulerAngles.z, 3);
		Assert.False(circle.gameObject.activeSelf);
	}

	[Fact]
	public void StatsTextFieldShowsTheObjectCounter()
	{
		GameObject go = new GameObject("stats");
		GUIText text = go.AddComponent<GUIText>();
		go.AddComponent<StatsTextField>();
		// The counter is static, so it is set back to 0 after the check.
		GJIsoEngine.stats_objects = 12;
		FrameLoop.Frame(0.1f);
		Assert.Equal("Objs: 12", text.text);
		GJIsoEngine.stats_objects = 0;
	}

	[Fact]
	public void UiTimeIgnoresTimeScaleAndUsesCappedRealTimeWhilePaused()
	{
		new GameObject("MainGame").AddComponent<MainGame>();
		tk2dUISpriteAnimator animator = new GameObject("anim").AddComponent<tk2dUISpriteAnimator>();
		// While paused, a 0.05 s frame passes unchanged and a 0.5 s frame is capped at 1/15 s. The
		// animator advances by their sum, so it runs on UI time.
		Time.timeScale = 0f;
		FrameLoop.Frame(0.05f);
		Assert.Equal(0.05f, tk2dUITime.deltaTime, 5);
		FrameLoop.Frame(0.5f);
		Assert.Equal(1f / 15f, tk2dUITime.deltaTime, 5);
		Assert.Equal(0.05f + 1f / 15f, animator.clipTime, 5);
	}

	[Fact]
	public void WorkerRunsActionsInOrderOnItsOwnThreadAndReportsFailures()
	{
		List<int> order = new List<int>();
		int worker_thread = 0;
		// Three actions on one named queue, the second of which throws. Expected: 1 then 2 in
		// order on a thread other than the test's, with the failure not stopping the third.
		ThreadUtility.QueueAction(() => { Thread.Sleep(30); order.Add(1); worker_thread = Thread.CurrentThread.ManagedThreadId; }, "w");
		ThreadUtility.QueueAction(() => { throw new InvalidOperationException("boom"); }, "w");
		ThreadUtility.QueueAction(() => order.Add(2), "w");
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured around Update and Dispose, and it must contain the exception
		// message.
		Console.SetOut(log);
		try
		{
			while (order.Count < 2) Thread.Sleep(5);
			ThreadUtility.Update();
			ThreadUtility.Dispose();
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Equal(new List<int> { 1, 2 }, order);
		Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, worker_thread);
		Assert.Contains("boom", log.ToString());
	}

	/// <summary>
	/// MainGame.player is replaced with one that has the given streaks, and five day entries of two
	/// bonuses each are added.
	/// </summary>
	static DailyBonusData Bonuses(int days, int weeks)
	{
		MainGame.player = new Player { days_in_row = days, weeks_in_row = weeks };
		DailyBonusData data = new DailyBonusData();
		for (int i = 0; i < 5; i++) data.AddDayBonus(new List<GameRes> { new GameRes(), new GameRes() });
		return data;
	}

	[Fact]
	public void DailyBonusPicksTheDayAndTheWeekWithFallBacks()
	{
		// For 7 days and 5 weeks the expected values are day 2 and week index 1. The day's bonus
		// comes from entry 1, and the week bonus is the last entry's second one.
		DailyBonusData d = Bonuses(7, 5);
		Assert.Equal(2, d.day_in_week);
		Assert.Equal(1, d.week_in_list);
		Assert.Contains(d.GetCurDayBonuses(), d.daily_bonuses[1].bonuses_list);
		Assert.Same(d.daily_bonuses[4].bonuses_list[1], d.GetThisWeekBonus());

		// For 5 days and 4 weeks the expected values are day 5 and week index 4. The day's bonus
		// comes from entry 4, and the week bonus is the last entry's first one.
		d = Bonuses(5, 4);
		Assert.Equal(5, d.day_in_week);
		Assert.Equal(4, d.week_in_list);
		Assert.Contains(d.GetCurDayBonuses(), d.daily_bonuses[4].bonuses_list);
		Assert.Same(d.daily_bonuses[4].bonuses_list[0], d.GetThisWeekBonus());
		// No prize for a day past the list: the last day's pool is used.
		d.daily_bonuses.RemoveAt(4);
		Assert.Contains(d.GetCurDayBonuses(), d.daily_bonuses[3].bonuses_list);

		// For 21 days and 1 week, the week bonus is the last entry's second one.
		d = Bonuses(21, 1);
		Assert.Same(d.daily_bonuses[4].bonuses_list[1], d.GetThisWeekBonus());
	}
}

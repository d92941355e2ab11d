/*
 * Holds serializable bonus tables: one prize pool per streak day, weekly prizes and fourth-week
 * extras. The player's streak counters are folded into a day slot 1–5 and a week slot 1–4.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DailyBonusData {

	public List<OneDayBonusData> daily_bonuses = new List<OneDayBonusData>();
	public List<GameRes> weeks_bonuses = new List<GameRes>();
	public List<string> week4_left_icon_ids = new List<string>();
	public List<GameRes> week4_mega_bonuses = new List<GameRes>();

	public static int DAY_IN_ROW = 5;
	public static int WEEK_IN_ROW = 4;

	public DailyBonusData(){}
	
	public int day_n {
		get { return MainGame.player.days_in_row; }	
	}

	public int week_n {
		get { return MainGame.player.weeks_in_row; }	
	}

	public int day_in_week {
		get {
			// Multiples of five map to slot five; for example, day 10 gives 0, which becomes 5.
			int day_in_week = day_n % DAY_IN_ROW;
			if(day_in_week == 0) day_in_week = DAY_IN_ROW;
			return day_in_week;
		}
	}

	public int week_in_list {
		get {
			int week_in_list = week_n % WEEK_IN_ROW;
			if(week_in_list == 0) week_in_list = WEEK_IN_ROW;
			return week_in_list;
		}
	}

	public GameRes GetCurDayBonuses(){
		int day_n = this.day_in_week;
		// If fewer pools than days are configured, later days reuse the last pool.
		if(day_n > daily_bonuses.Count){
			Debug.Log("No prize for dat n = "+day_n);
			day_n = daily_bonuses.Count;
		}
		return daily_bonuses[day_n-1].GetBonus();
	}

	public GameRes GetThisWeekBonus(){
		// This indexes the fifth day's pool by completed five-day blocks; for example, day 6 gives
		// (6-1)/5 = 1.
		int id = (int)Mathf.Floor((day_n-1)/DAY_IN_ROW);
		if(id >= daily_bonuses[4].bonuses_list.Count){
			Debug.Log("No prize for dat n = "+id);
			// Past the end of the list, the last entry is reused.
			id = daily_bonuses[4].bonuses_list.Count-1;
		}
		return daily_bonuses[4].bonuses_list[id];
	}

	public void AddDayBonus(List<GameRes> list){
		OneDayBonusData new_dat = new OneDayBonusData();
		new_dat.bonuses_list = list;
		daily_bonuses.Add(new_dat);
	}
}

[System.Serializable]
public class OneDayBonusData{
	
	public List<GameRes> bonuses_list = new List<GameRes>();
	
	public OneDayBonusData(){}
	
	public GameRes GetBonus(){
		// The integer Range excludes its maximum, so n stays within 0..Count-1.
		int n = Random.Range(0,bonuses_list.Count);
		return bonuses_list[n];
	}
	
}

[System.Serializable]
public class DayReward {
	public List<int> day_list = new List<int>();
	public List<GameRes> day_reward = new List<GameRes>();

	public DayReward(){}
}

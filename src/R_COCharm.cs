/*
 * Each update walks the city objects of the first type group and skips those with ignore_rules,
 * unavailable ones and temporarily disabled ones. For each remaining object it runs CheckCharm and
 * then TryToUncharm, both with the same timestamp. CheckCharm starts the uncharm progress bar once
 * an uncharm has finished. It also charms a built object once its phase's delay has passed since
 * last_action_time. TryToUncharm acts on clicks on charmed objects only in the MAP state.
 */
using UnityEngine;

// почти idle, но проверка только результата
// если начало isCharm==false и пришло время стать charmed — charm

public class R_COCharm : GJGameRule
{
	public R_COCharm( params int[] ge_types)
	{
		GJGameObjectTypeGroup ge_group = new GJGameObjectTypeGroup( ge_types );
		groups.Add( ge_group );
		
		
		
	}


	/// <summary>
	/// Static, so every instance shares it; CheckCharm sets it on each call and nothing here resets
	/// it.
	/// </summary>
	public static bool charming_checked = false;
	
	public override void Update ()
	{
		int now = GJCommon.current_timestamp;
		
		for (int obj_n=0; obj_n < groups[0].objects.Count; obj_n++)
		{
			GJGameObject cur_obj = groups[0].objects[obj_n];
			
			if (cur_obj.ignore_rules)
			{
				continue;
			}
			
			CityObject cit_obj = cur_obj as CityObject;
			
			if (!cit_obj.is_object_available || cit_obj.temporary_disabled)
				continue;
			
			CheckCharm(cit_obj, now);
			
			TryToUncharm(cit_obj, now);
		}
	}
	
	
	private void CheckCharm(CityObject cur_obj, int now)
	{
		charming_checked=true;
		
		if ( cur_obj.is_build_ready )
		{
			CityObjectPhase build_phase = cur_obj.GetCurBuildPhase();
			
			if (build_phase == null)
			{
				Debug.LogError("Null phase, build step = " +  cur_obj.build_step + ", id = " + cur_obj.id);
				return;
			}
			
			// The pb_uncharm_processing flag stops a new 1.2f progress bar from being created on
			// every update while a finished uncharm waits for DoForcedUncharm.
			if ( cur_obj.uncharm_processing && cur_obj.IsUncharmFinished() && !cur_obj.pb_uncharm_processing )
			{
				cur_obj.pb_uncharm_processing = true;
				ProgressBar.Create(cur_obj,1.2f,cur_obj.DoForcedUncharm);
			}
			
			
			// A phase with all_charm_start_time of -1 never charms.
			if (build_phase.all_charm_start_time == -1)
			{
				return;
			}
			
			// вот наступило время очарования
			if ( !cur_obj.is_charmed && now - cur_obj.last_action_time > build_phase.all_charm_start_time )
			{
				// The comparison is strict: with last_action_time 1000 and a delay of 300,
				// charming happens once now reaches 1301.
				cur_obj.Charm();
				
				// пересчёт квартир
				MainGame.player.RecalcPopulation();
				
				MainGame.player.SetDirty();
				
			}
		} 
	}
	
	
	
	
	private void TryToUncharm( CityObject cur_obj, int now )
	{
		if ( !MainGame.IfGlobalStateIs(MainGame.State.MAP))
		{
			cur_obj.UnClick();
			return;
		}
		
		
		
		// очарованный
		if (cur_obj.is_charmed)
		{
			// A click shows a hint while the uncharm is still running, or opens the uncharm dialog
			// if none is running; either way the click is cleared.
			if (cur_obj.is_clicked)
			{
				if (cur_obj.uncharm_processing)
				{
					// проверка задержки
					if (!cur_obj.IsUncharmFinished())
					{
						new CityObjectHint(cur_obj,false);
					}
				}
				else
				{
					// юзер кликнул по нему и не ждёт uncharming'а
					if ( cur_obj.IsObjectAvailable() )
					{
						new UncharmDialog(cur_obj);
					}					
				}

				cur_obj.UnClick();
			}
		}
	}
	

}

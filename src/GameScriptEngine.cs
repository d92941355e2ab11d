/*
 * Keeps a shared list of running game scripts and passes each frame update and game event to every
 * one of them, in list order. Scripts with bit 1 of options set (immediate) start as soon as they
 * are added; the other scripts form a queue in which only the first one in the list runs. When
 * TerminateScript removes a non-immediate script, the next queued one starts. The list can be
 * saved and restored as dictionaries, as binary data or as '?'-separated text. Each restore path
 * clones scripts by id from MainGame.game_data, appends them, and then calls
 * RunFirstQueuedScript(true) so that they resume from their saved positions.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NorteNia.Utilities;

/// <summary>
/// Core game logic. Has support for multiple scripts.
/// </summary>
public class GameScriptEngine
{
	/// <summary>
	/// Order matters here, because the first non-immediate entry is the one that runs.
	/// </summary>
	public static List<GameScript> running = new List<GameScript>();
	
	public static void Update()
	{
		// Count is read again on each pass, so a script added during an Update call is also
		// updated in this same loop. If an entry is removed during the loop, later entries shift
		// down and the entry just after it is not visited this time.
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.Update();
		}
	}
	
	/// <summary>
	/// Builds one entry per running script, in list order; ToDecode reads each entry back as a
	/// dictionary with "id" and "pos".
	/// </summary>
	public static List<object> ToEncode()
	{
		var list = new List<object>();
		for(int i=0; i<running.Count; i++)
			list.Add(running[i].ToEncode());
		return list;
	}
	
	public static void ToDecode(ArrayList list)
	{
		foreach(Dictionary<string,object> obj in list)
		{
			// An id missing from script_ids returns null here; it is logged and dropped while the
			// rest still load.
			var script = GetScriptByID(obj.GetInt("id"));
			if(script==null)
			{
				Debug.LogError("GameScriptEngine.ToDecode error: no script "+obj.GetInt("id"));
				continue;
			}
			script.SetPosAfterLoad(obj.GetInt("pos"));
			running.Add(script);
		}
		
		RunFirstQueuedScript(true);
	}
	
	/// <summary>
	/// The layout is an Int16 count, then for each script its id and a flag byte: 1 followed by
	/// pos, or 0 alone when pos is 0. For example, id 7 at pos 0 and id 9 at pos 3 give 2, 7, 0, 9,
	/// 1, 3.
	/// </summary>
	public static void ToBinary(BinaryWriter writer)
	{
		writer.Write((short)running.Count);
		for(int i=0, n=running.Count; i<n; i++)
		{
			var script = running[i];
			writer.Write(script.id);
			if(script.pos!=0)
			{
				writer.Write((byte)1);
				writer.Write(script.pos);
			}
			else
				writer.Write((byte)0);
		}
	}
	
	/// <summary>
	/// Rebuilds the dictionaries that ToDecode expects; the "pos" key is left out when the flag
	/// byte is 0.
	/// </summary>
	public static ArrayList ToArrayList(BinaryReader reader)
	{
		var list = new ArrayList();
		var n = reader.ReadInt16();
		for(int i=0; i<n; i++)
		{
			var obj = new Dictionary<string,object>();
			obj["id"] = reader.ReadInt32();
			if(reader.ReadByte()!=0)
				obj["pos"] = reader.ReadInt32();
			list.Add(obj);
		}
		
		return list;
	}
	
	/// <summary>
	/// The '?' separator goes only between entries, so scripts A and B give A's code, '?', B's
	/// code.
	/// </summary>
	public static void ToGJCode(StringBuilder sb)
	{
		for(int i=0; i<running.Count; i++)
		{
			if(i!=0)
				sb.Append("?");
			running[i].ToGJCode(sb);
		}
	}
	
	/// <summary>
	/// Each non-empty piece is split on '['; parts[0] is parsed as the id and parts[1] as pos, so
	/// "12[3" gives id 12 at pos 3. Text after a second '[' is ignored, and a non-numeric id or pos
	/// makes int.Parse throw, which stops the whole load.
	/// </summary>
	public static void FromGJCode(string s)
	{
		var bits = s.Split('?');
		foreach(var bit in bits)
		{
			if(bit.Length==0)
				continue;
			var parts = bit.Split('[');
			if(parts.Length<2)
			{
				Debug.LogError("GameScriptEngine.FromGJCode error: "+bit);
				continue;
			}
			
			var id = int.Parse(parts[0]);
			var script = GetScriptByID(id);
			if(script==null)
			{
				Debug.LogError("GameScriptEngine.FromGJCode error: "+bit);
				continue;
			}
			script.SetPosAfterLoad(int.Parse(parts[1]));
			running.Add(script);
		}

		RunFirstQueuedScript(true);
	}
	
	// callbacks
	
	public static void FadeDone()
	{
		// Like every callback below, this forwards the event to each running script in list order.
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnFadeDone();
		}
	}
	
	public static void Tap()
	{
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnTap();
		}
	}
	
	public static void TextIDEvent(string id)
	{
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnTextIDEvent(id);
		}
	}
	
	public static void DoEvent(int state)
	{
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnEvent(state);
		}
	}
	
	public static void FairyReached()
	{
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnFairyReached();
		}
	}
	
	public static void Uncharm(int co_id)
	{
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnUncharm(co_id);
		}
	}
	
	public static void BuildPlace(int co_id)
	{
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnBuildPlace(co_id);
		}
	}
	
	public static void Build2(int co_id)
	{
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnBuild2(co_id);
		}
	}
	
	public static void BuildFinish(int co_id)
	{
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnBuildFinish(co_id);
		}
	}
	
	public static void OpenedUncharm(int co_id)
	{
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnOpenedUncharm(co_id);
		}
	}
	
	public static void OpenedBuildCOWindow(int co_id)
	{
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnOpenedBuildCOWindow(co_id);
		}
	}
	
	public static void CityObjectHint(int co_id)
	{
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnCityObjectHint(co_id);
		}
	}
	
	public static void CastleOpened()
	{
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnCastleOpened();
		}
	}
	
	public static void CastleClosed()
	{
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnCastleClosed();
		}
	}
	
	public static void QuestClosed()
	{
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnQuestClosed();
		}
	}
	
	public static void QuestCompleteClosed()
	{
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnQuestCompleteClosed();
		}
	}
	
	public static void TaxCollected()
	{
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnTaxCollected();
		}
	}
	
	public static void Tend(int co_id)
	{
		// Tutorial arrows are hidden and the quest objective is checked before any script receives
		// OnTend.
		GameGUI.HideAllTutorialArrows();
		MainGame.player.quests.CheckQuestObjective(25/*Tend*/, co_id);		
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnTend(co_id);
		}
	}
	
	public static void TendStart(int co_id)
	{
		GameGUI.HideAllTutorialArrows();
		for(int i=0; i<running.Count; i++)
		{
			var script = running[i];
			script.OnTendStart(co_id);
		}
	}
	
	public static void TerminateScript(GameScript script)
	{
		Debug.Log("TerminateScript "+script);
		
		// OnTerminate runs while the script is still in the list.
		script.OnTerminate();
		running.Remove(script);
		string s = string.Empty;
		for(int i=0; i<running.Count; i++)
			s = s+"#"+running[i].id+" ";
		Debug.Log("script pool size = "+running.Count+", "+s);
		
		// Only the end of a non-immediate script starts the next queued one, because immediate
		// scripts never held the queue.
		if((script.options & 1)==0)
			RunFirstQueuedScript(false);
	}
	
	/// <summary>
	/// With the flag set (on load), immediate scripts and the first non-immediate script resume
	/// from pos. Without it, only the first non-immediate script starts fresh. For example, with [A
	/// immediate, B, C] on load, A and B run from their pos while C waits.
	/// </summary>
	private static void RunFirstQueuedScript(bool run_also_all_immidiate_scripts)
	{
		if(running.Count==0)
			return;
		bool first = false;
		foreach(var script in running)
		{
			if((script.options & 1)!=0)
			{
				if(run_also_all_immidiate_scripts)
					script.OnExecute(script.pos);
				continue;
			}
			
			if(first)
				continue;
			first = true;
			
			if(run_also_all_immidiate_scripts)
				script.OnExecute(script.pos);	// when loading game from file, so every script is loaded from its pos
			else
				script.OnExecute();
		}
	}
	
	public static GameScript GetScriptByID(int id)
	{
		// script_ids and scripts are parallel lists, so the index found in one selects the entry
		// in the other; a Clone of that entry is returned rather than the stored entry.
		int index = MainGame.game_data.script_ids.IndexOf(id);
		if(index == -1)
			return null;
		
		return MainGame.game_data.scripts[index].Clone();
	}

	public static GameScript ExecuteScriptByID(int id)
	{
		Debug.Log("<color='#FFFF00'>ExecuteScriptByID("+id+")</color>");
		var script = GetScriptByID(id);
		if(script==null)
		{
			Debug.LogError("Script not found!");
			return null;
		}
		
		//do it right away if immediate script, that way we skip window and any skip behaviours
		if((script.options & 1)!=0)
			ExecuteScript(script);
		else
			WindowStacker.OpenWindow(
				delegate
				{
					ExecuteScript(script);
				});
		return script;
	}
	
	public static void ExecuteScript(GameScript script)
	{
		Debug.Log("ExecuteScript "+script+", queue = "+running.Count);
	
		if(script==null)
		{
			Debug.LogError("ExecuteScript script is null");
			return;
		}
		
		// Example: with [A immediate] running, adding B makes FindIndex return 1, which equals
		// Count-1, so B starts; adding C afterwards returns 1 against 2, so C waits.
		running.Add(script);
		
		// A script starts at once if it is immediate or no other queued script is ahead of it;
		// otherwise it waits for TerminateScript to promote it.
		if(running.FindIndex(s => (s.options & 1)==0)==running.Count-1 || (script.options & 1)!=0)
		{
			Debug.Log("Executing right now");
			script.OnExecute();
		}
	}
}

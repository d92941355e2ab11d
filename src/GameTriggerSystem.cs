/*
 * Holds the game's triggers in a flat list and also in a two-level index keyed by trigger type,
 * then by object id. Every indexed trigger is filed both under its own obj_id and under -1 for its
 * type. Triggers come in through the add-or-link methods (used for quest start triggers) or
 * through three loaders: dictionary, binary, and '!'-separated text. Each of these appends to the
 * list and updates the index in the same way. CheckGameTrigger reads the index, while every
 * serializer walks only the flat list, so the index is rebuilt as data is loaded rather than
 * stored.
 */
using System.Collections.Generic;
using System;
using System.IO;
using NorteNia.Utilities;
using System.Text;

[Serializable]
public class GameTriggerSystem
{
	/// <summary>
	/// The flat list of all registered triggers; ToEncode, ToBinary and ToGJCode read only this
	/// list.
	/// </summary>
	public List<GameTrigger> ingame_trigger = new List<GameTrigger>();

	/// <summary>
	/// Maps type to obj_id to triggers; the -1 bucket of a type collects every trigger of that type
	/// so it can be checked as a whole.
	/// </summary>
	Dictionary<int, Dictionary<int, List<GameTrigger>>> gtdic = new Dictionary<int, Dictionary<int, List<GameTrigger>>>();

	public GameTriggerSystem()
	{
		
	}

	public void CheckGameTrigger(int type){
		// Id -1 selects the catch-all bucket, so every trigger of this type is checked.
		CheckGameTrigger (type, -1);
	}

	public void CheckGameTrigger(int type, int id){
		Dictionary<int, List<GameTrigger>> array_dic;
		List<GameTrigger> dict;
		// An unknown type or id falls through and nothing is checked.
		if(gtdic.TryGetValue(type, out array_dic))
		if(array_dic.TryGetValue(id, out dict)){
			for (int i = 0, imax = dict.Count; i < imax; i++) {
				dict [i].CheckState ();
				// The player is marked dirty once per checked trigger, not once per call.
				MainGame.player.SetDirty ();
			}
		}
	}

	public GameTrigger GetTrigger (GameTrigger gt){
		Dictionary<int, List<GameTrigger>> array_dic;
		List<GameTrigger> dict;
		// Only the bucket matching gt's type and obj_id is searched; a match is decided by
		// IsEqualTo, not by reference.
		if(gtdic.TryGetValue(gt.type, out array_dic))
		if(array_dic.TryGetValue(gt.obj_id, out dict)){
			for (int i = 0, imax = dict.Count; i < imax; i++) {
				if (dict [i].IsEqualTo (gt))
					return dict[i];
			}
		}
		return null;
	}

	public void ClearAllTriggersLink ()
	{
		// Only quest links are cleared; the triggers stay in both the list and the index.
		foreach (GameTrigger trigger in ingame_trigger) {
			trigger.linked_quest.Clear();
		}
	}

	public GameTrigger TryToAddTrigerIfItAlreadyExistThenJustLink (GameTrigger g_t)
	{
		// If an equal trigger is already indexed it is returned unchanged, and this overload adds
		// no quest link to it.
		GameTrigger existed_one = GetTrigger (g_t);
		if (existed_one == null) {
			// The stored trigger is a clone, so the caller's object never enters the list or
			// index.
			existed_one = g_t.Clone();
			ingame_trigger.Add (existed_one);

			Dictionary<int, List<GameTrigger>> dicarray;
			if(!gtdic.TryGetValue(existed_one.type, out dicarray)){
				dicarray = new Dictionary<int, List<GameTrigger>>();
				gtdic.Add(existed_one.type, dicarray);
			}
			List<GameTrigger> array;
			if(!dicarray.TryGetValue(existed_one.obj_id, out array)){
				array = new List<GameTrigger>();
				dicarray.Add(existed_one.obj_id, array);
			}
			array.Add(existed_one);
			// A second registration under -1 lets CheckGameTrigger(type) reach this trigger.
			if(!dicarray.TryGetValue(-1, out array)){
				array = new List<GameTrigger>();
				dicarray.Add(-1, array);
			}
			array.Add (existed_one);
		}
		return existed_one;
	}

	public void TryToAddTrigerIfItAlreadyExistThenJustLink(QuestDescription q_d){
		for (int i = 0; i < q_d.start_triggers.Count; i++) {
			GameTrigger existed_one = GetTrigger (q_d.start_triggers[i]);
			if (existed_one == null) {
				existed_one = q_d.start_triggers[i].Clone();
				// A newly created trigger starts linked to this quest's id.
				existed_one.linked_quest.Add (q_d.id);
				ingame_trigger.Add (existed_one);
				
                Dictionary<int, List<GameTrigger>> dictarray;
                if (!gtdic.TryGetValue(existed_one.type, out dictarray))
                {
                    dictarray = new Dictionary<int, List<GameTrigger>>();
                    gtdic.Add(existed_one.type, dictarray);
                }
                List<GameTrigger> array;
                if (!dictarray.TryGetValue(existed_one.obj_id, out array))
                {
                    array = new List<GameTrigger>();
                    dictarray.Add(existed_one.obj_id, array);
                }
                array.Add(existed_one);
                if (!dictarray.TryGetValue(-1, out array))
                {
                    array = new List<GameTrigger>();
                    dictarray.Add(-1, array);
                }
                array.Add(existed_one);
            }
            else if (!existed_one.linked_quest.Contains(q_d.id)){
				existed_one.linked_quest.Add (q_d.id);
			}
		}
	}

	public Dictionary<string, object> ToEncode(){
		Dictionary<string, object> serializable = new Dictionary<string, object>();
		for (int i = 0; i < ingame_trigger.Count; i++) {
			// Triggers are grouped under their type as a string key; two of type 3 and one of type
			// 5 give "3" with two entries and "5" with one.
			string key = ingame_trigger[i].type.ToString();
			List<object> array = null;
			if(!serializable.ContainsKey(key)){
				serializable.Add(key, new List<object>());
			}
			array = serializable[key] as List<object>;
			array.Add(ingame_trigger[i].ToEncode());
		}
		return serializable;
	}

	public void ToBinary(BinaryWriter writer){
		// Groups triggers by type in the order their types first appear in the list.
		Dictionary<int, List<GameTrigger>> array_getter = new Dictionary<int, List<GameTrigger>>();
		for (int i = 0, imax = ingame_trigger.Count; i < imax; i++) {
			GameTrigger g_t = ingame_trigger[i];
			List<GameTrigger> array = null;
			if(!array_getter.TryGetValue(g_t.type, out array)){
				array = new List<GameTrigger>();
				array_getter.Add(g_t.type, array);
			}
			array.Add(g_t);
		}
		// Layout is a short group count, then for each group a byte type and a short count
		// followed by each trigger's own record; types must fit in a byte and counts in a short to
		// read back correctly.
		writer.Write((short)array_getter.Count);
		foreach (KeyValuePair<int, List<GameTrigger>> keyvalue in array_getter) {
			writer.Write((byte)keyvalue.Key);
			List<GameTrigger> array = keyvalue.Value;
			writer.Write((short)array.Count);
			for (int i = 0, imax = array.Count; i < imax; i++) {
				array[i].ToBinary(writer);
			}
		}
	}

	public void FromBinary(BinaryReader reader){
		int len = reader.ReadInt16 ();
		for (int i = 0; i < len; i++) {
			int type = reader.ReadByte();
			int len_of_array = reader.ReadInt16();
			for (int j = 0; j < len_of_array; j++) {
				// The group's type is passed into each trigger's constructor alongside the reader.
				GameTrigger g_t = new GameTrigger(type, reader);
				// Loaded triggers are appended to whatever is already held; nothing is cleared
				// first.
				ingame_trigger.Add(g_t);

				Dictionary<int, List<GameTrigger>> dicarray;
				if(!gtdic.TryGetValue(g_t.type, out dicarray)){
					dicarray = new Dictionary<int, List<GameTrigger>>();
					gtdic.Add(g_t.type, dicarray);
				}
				List<GameTrigger> array;
				if(!dicarray.TryGetValue(g_t.obj_id, out array)){
					array = new List<GameTrigger>();
					dicarray.Add(g_t.obj_id, array);
				}
				array.Add(g_t);
				if(!dicarray.TryGetValue(-1, out array)){
					array = new List<GameTrigger>();
					dicarray.Add(-1, array);
				}
				array.Add(g_t);
			}
		}
	}

	public void ToDecode(Dictionary<string, object> table){
		if (table != null) {
			foreach (string key in table.Keys) {
				// Keys must be integer strings, or int.Parse throws.
				int item = int.Parse(key);
				List<object> dictarray = table.GetArray(key);
				// Each element is cast to a dictionary by foreach, so any other element type
				// throws InvalidCastException.
				foreach (Dictionary<string, object> dict in dictarray) {
					GameTrigger g_t = new GameTrigger(item, dict);
					ingame_trigger.Add(g_t);

					Dictionary<int, List<GameTrigger>> dic;
					if(!gtdic.TryGetValue(g_t.type, out dic)){
						dic = new Dictionary<int, List<GameTrigger>>();
						gtdic.Add(g_t.type, dic);
					}
					List<GameTrigger> array;
					if(!dic.TryGetValue(g_t.obj_id, out array)){
						array = new List<GameTrigger>();
						dic.Add(g_t.obj_id, array);
					}
					array.Add(g_t);
					if(!dic.TryGetValue(-1, out array)){
						array = new List<GameTrigger>();
						dic.Add(-1, array);
					}
					array.Add(g_t);
				}
			} 
		}
	}

	public void ToGJCode(StringBuilder sb){
		for (int i = 0; i < ingame_trigger.Count; i++) {
			// '!' goes only between triggers, giving "A!B!C" with no leading or trailing
			// separator.
			if(i !=0 )
				sb.Append('!');
			ingame_trigger[i].ToGJCode(sb);
		}
	}

	public bool FromGJCode(string input){

		string[] array = input.Split (new char[]{'!'});
		for (int i = 0; i < array.Length; i++) {
			string a_trigger = array[i];
			// Empty pieces, as from "A!!B" or an empty input, are skipped.
			if(a_trigger.Length > 0){
				GameTrigger n_trigger = new GameTrigger();
				bool success = n_trigger.FromGJCode(a_trigger);
				if(!success)
					return false;
				
				ingame_trigger.Add(n_trigger);
				
				Dictionary<int, List<GameTrigger>> g_a_d;
				if(!gtdic.TryGetValue(n_trigger.type, out g_a_d)){
					g_a_d = new Dictionary<int, List<GameTrigger>>();
					gtdic.Add(n_trigger.type, g_a_d);
				}
				List<GameTrigger> g_a;
				if(!g_a_d.TryGetValue(n_trigger.obj_id, out g_a)){
					g_a = new List<GameTrigger>();
					g_a_d.Add(n_trigger.obj_id, g_a);
				}
				g_a.Add(n_trigger);
				if(!g_a_d.TryGetValue(-1, out g_a)){
					g_a = new List<GameTrigger>();
					g_a_d.Add(-1, g_a);
				}
				g_a.Add(n_trigger);
			}
		}
		return true;
	}
}

/*
 * Keeps one start timestamp per timed item in two parallel lists, where index i of the id list
 * pairs with index i of the time list, so every add and remove touches both lists. The pairs can
 * be saved as a dictionary, as a binary stream of a count followed by id/time pairs, or as an
 * "id%time" string joined by "&". The static Update takes the expired entries through ResToRemove,
 * runs each item's timer script, and subtracts those items from the player's resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using NorteNia.Utilities;
using UnityEngine;

[Serializable]
public class ItemTimes
{
	private List<int> items_id = new List<int>();

	private List<int> items_time = new List<int>();

	public ItemTimes()
	{
	}

	public bool NeedSave()
	{
		return items_id.Count > 0;
	}

	public Dictionary<string, object> ToEncode()
	{
		Dictionary<string, object> table = new Dictionary<string, object>();
		table.Add("id", this.items_id);
		table.Add("t", this.items_time);
		return table;
	}

	public void ToDecode(Dictionary<string, object> table)
	{
		if (table != null)
		{
			this.items_id.Clear();
			this.items_time.Clear();
			ArrayList ids = DictionaryExtensions.GetArray(table, "id");
			ArrayList times = DictionaryExtensions.GetArray(table, "t");
			// Pairs are matched by position, so entry i of "t" belongs to entry i of "id".
			for (int i = 0; i < ids.Count; i++)
			{
				this.items_id.Add(Convert.ToInt32(ids[i]));
				this.items_time.Add(Convert.ToInt32(times[i]));
			}
		}
	}

	public void ToBinary(BinaryWriter writer)
	{
		writer.Write(this.items_id.Count);
		int count = this.items_id.Count;
		for (int i = 0; i < count; i++)
		{
			writer.Write(this.items_id[i]);
			writer.Write(this.items_time[i]);
		}
	}

	public void FromBinary(BinaryReader reader)
	{
		this.items_id.Clear();
		this.items_time.Clear();
		int count = reader.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			this.items_id.Add(reader.ReadInt32());
			this.items_time.Add(reader.ReadInt32());
		}
	}

	public string ToGJCode()
	{
		string code = string.Empty;
		for (int i = 0; i < this.items_id.Count; i++)
		{
			if (code.Length != 0)
			{
				code = string.Concat(code, "&");
			}
			code = string.Concat(code, this.items_id[i], "%", this.items_time[i]);
		}
		return code;
	}

	public void FromGJCode(string input)
	{
		this.items_id.Clear();
		this.items_time.Clear();
		// For example, "3%100&5%250" gives ids 3 and 5 with times 100 and 250. Empty entries, such
		// as the one an empty input produces, are skipped.
		string[] entries = input.Split(new char[] { '&' });
		for (int i = 0; i < entries.Length; i++)
		{
			string entry = entries[i];
			if (entry.Length != 0)
			{
				string[] parts = entry.Split(new char[] { '%' });
				UnityEngine.Debug.LogWarning(entry);
				this.items_id.Add(int.Parse(parts[0]));
				this.items_time.Add(int.Parse(parts[1]));
			}
		}
	}

	/// <summary>
	/// Both arguments go unused. The result is the smallest remaining life over every stored entry,
	/// or 0 when none are stored. For example, life_time 100, stored at 40 and now 90 leaves 50.
	/// </summary>
	public int GetItemTimeLeft(int id, int n)
	{
		int min_left = 0;
		for (int i = 0; i < this.items_id.Count; i++)
		{
			int left = MainGame.game_data.GetItem(this.items_id[i]).life_time - (GJCommon.current_timestamp - this.items_time[i]);
			if (i == 0 || min_left > left)
			{
				min_left = left;
			}
		}
		return min_left;
	}

	public void AddNewItemTime(int id)
	{
		this.items_id.Add(id);
		this.items_time.Add(GJCommon.current_timestamp);
	}

	public void RemoveItemTime(int id)
	{
		// Finds the oldest entry for this id. Because the comparison is strict, a tie keeps the
		// first index found.
		int earliest_time = int.MaxValue;
		int idx = -1;
		for (int i = 0; i < this.items_id.Count; i++)
		{
			if (this.items_id[i] == id && this.items_time[i] < earliest_time)
			{
				idx = i;
				earliest_time = this.items_time[i];
			}
		}
		if (idx == -1)
		{
			UnityEngine.Debug.LogError(string.Concat("Couldn't find item time for item id = ", id));
			return;
		}
		this.items_time.RemoveAt(idx);
		this.items_id.RemoveAt(idx);
	}

	public GameRes ResToRemove()
	{
		GameRes res = null;
		int i = 0;
		// The index advances only when an entry is kept, because RemoveAt shifts the later entries
		// down.
		while (i < this.items_id.Count)
		{
			if (MainGame.game_data.GetItem(this.items_id[i]).life_time - (GJCommon.current_timestamp - this.items_time[i]) <= 0)
			{
				if (res == null)
				{
					res = new GameRes();
				}
				res.AddItem(this.items_id[i], 1);
				// Each expired entry adds one unit, but the unit is taken back when the player no
				// longer holds enough. The entry is dropped either way. The method returns null
				// when nothing expired.
				if (!MainGame.player.IsEnoughRes(res))
				{
					res.Substract(new GameRes(this.items_id[i], 1));
				}
				this.items_time.RemoveAt(i);
				this.items_id.RemoveAt(i);
			}
			else
			{
				i++;
			}
		}
		return res;
	}

	public static void Update()
	{
		if (MainGame.player == null || MainGame.player.items_time == null)
		{
			return;
		}
		GameRes res = MainGame.player.items_time.ResToRemove();
		// Ensures a pack item is handled once per id. Later entries with the same id are zeroed so
		// they are not subtracted again.
		List<int> handled_ids = new List<int>();
		if (res != null && res.items.Count > 0)
		{
			int idx = -1;
			foreach (ItemsCount item in res.items)
			{
				idx++;
				if (item.count <= 0)
				{
					continue;
				}
				if (handled_ids.Contains(item.item.id))
				{
					res.items[idx].count = 0;
				}
				else
				{
					if (item.item.script_timer_id == -1)
					{
						continue;
					}
					// With pack_use 3, a count of 7 gives floor(7/3) = 2 runs. A count of 2 is
					// raised to 3 and gives one run. If the player holds fewer than 3, no script
					// runs, but the count is still subtracted.
					int runs = 1;
					if (item.item.pack_use > 1)
					{
						if (MainGame.player.resources.GetItemsCount(item.item.id) < item.item.pack_use)
						{
							runs = 0;
						}
						else if (res.items[idx].count < item.item.pack_use)
						{
							res.items[idx].count = item.item.pack_use;
						}
						else
						{
							runs = Mathf.FloorToInt(res.items[idx].count / item.item.pack_use);
						}
						handled_ids.Add(item.item.id);
					}
					for (int i = 0; i < runs; i++)
					{
						GameScriptEngine.ExecuteScriptByID(item.item.script_timer_id).check_item_use_after_end = item.item.id;
					}
				}
			}
			// Subtraction happens after the scripts have run, and it uses the adjusted counts.
			MainGame.player.resources.Substract(res);
			if (InventoryDialog.visible)
			{
				InventoryDialog.Redraw(0, null);
			}
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using NorteNia.Utilities;
using UnityEngine;

/// <summary>
/// Keeps two parallel lists: index i of items_id pairs with index i of items_time, the timestamp
/// when that item was gained. Every add and remove must touch both lists at the same index.
/// </summary>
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
		Dictionary<string, object> dictionaries = new Dictionary<string, object>();
		dictionaries.Add("id", this.items_id);
		dictionaries.Add("t", this.items_time);
		return dictionaries;
	}

	public void ToDecode(Dictionary<string, object> table)
	{
		if (table != null)
		{
			this.items_id.Clear();
			this.items_time.Clear();
			ArrayList array = DictionaryExtensions.GetArray(table, "id");
			ArrayList arrayLists = DictionaryExtensions.GetArray(table, "t");
			for (int i = 0; i < array.Count; i++)
			{
				this.items_id.Add(Convert.ToInt32(array[i]));
				this.items_time.Add(Convert.ToInt32(arrayLists[i]));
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
		int num = reader.ReadInt32();
		for (int i = 0; i < num; i++)
		{
			this.items_id.Add(reader.ReadInt32());
			this.items_time.Add(reader.ReadInt32());
		}
	}

	public string ToGJCode()
	{
		string str = string.Empty;
		for (int i = 0; i < this.items_id.Count; i++)
		{
			if (str.Length != 0)
			{
				str = string.Concat(str, "&");
			}
			int num = this.items_id[i];
			int num1 = this.items_time[i];
			str = string.Concat(str, num, "%", num1);
		}
		return str;
	}

	public void FromGJCode(string input)
	{
		this.items_id.Clear();
		this.items_time.Clear();
		string[] strArray = input.Split(new char[] { '&' });
		for (int i = 0; i < (int)strArray.Length; i++)
		{
			string str = strArray[i];
			if (str.Length != 0)
			{
				string[] strArrays = str.Split(new char[] { '%' });
				UnityEngine.Debug.LogWarning(str);
				this.items_id.Add(int.Parse(strArrays[0]));
				this.items_time.Add(int.Parse(strArrays[1]));
			}
		}
	}

	/// <summary>
	/// Returns the smallest time left over all tracked items, or 0 when none are tracked. The id
	/// and n arguments do not filter anything.
	/// </summary>
	public int GetItemTimeLeft(int id, int n)
	{
		int num = 0;
		for (int i = 0; i < this.items_id.Count; i++)
		{
			// Time left is life_time minus the time elapsed since gain. For example, life_time
			// 3600 gained at 1000 with the clock at 1600 leaves 3000. It is negative once expired.
			int num1 = MainGame.game_data.GetItem(this.items_id[i]).life_time - (GJCommon.current_timestamp - this.items_time[i]);
			if (i == 0 || num > num1)
			{
				num = num1;
			}
		}
		return num;
	}

	public void AddNewItemTime(int id)
	{
		this.items_id.Add(id);
		this.items_time.Add(GJCommon.current_timestamp);
	}

	public void RemoveItemTime(int id)
	{
		int num = 2147483647;
		int num1 = -1;
		int num2 = 0;
		// Picks the earliest-gained entry for this id, so the oldest copy is removed first. Only a
		// strictly smaller time replaces the choice, so on equal times the first index wins.
		for (int i = 0; i < this.items_id.Count; i++)
		{
			if (this.items_id[i] == id && this.items_time[i] < num)
			{
				num1 = num2;
				num = this.items_time[i];
			}
			num2++;
		}
		if (num1 == -1)
		{
			UnityEngine.Debug.LogError(string.Concat("Couldn't find item time for item id = ", id));
			return;
		}
		this.items_time.RemoveAt(num1);
		this.items_id.RemoveAt(num1);
	}

	public GameRes ResToRemove()
	{
		GameRes gameRe = null;
		int num = 0;
		// The index only advances when nothing is removed, because RemoveAt shifts the next entry
		// into the current slot.
		while (num < this.items_id.Count)
		{
			if (MainGame.game_data.GetItem(this.items_id[num]).life_time - (GJCommon.current_timestamp - this.items_time[num]) <= 0)
			{
				if (gameRe == null)
				{
					gameRe = new GameRes();
				}
				gameRe.AddItem(this.items_id[num], 1);
				// If the player no longer holds this copy, it is taken back out of the result, but
				// its timer entry is still dropped.
				if (!MainGame.player.IsEnoughRes(gameRe))
				{
					gameRe.Substract(new GameRes(this.items_id[num], 1));
				}
				this.items_time.RemoveAt(num);
				this.items_id.RemoveAt(num);
			}
			else
			{
				num++;
			}
		}
		return gameRe;
	}

	public static void Update()
	{
		if (MainGame.player == null || MainGame.player.items_time == null)
		{
			return;
		}
		GameRes gameRe = MainGame.player.items_time.ResToRemove();
		List<int> nums = new List<int>();
		if (gameRe != null && gameRe.items.Count > 0)
		{
			int num = -1;
			foreach (ItemsCount item in gameRe.items)
			{
				num++;
				if (item.count <= 0)
				{
					continue;
				}
				// An id whose pack was already handled in this pass has its remaining count
				// zeroed, so it is neither run again nor subtracted twice.
				if (nums.Contains(item.item.id))
				{
					gameRe.items[num].count = 0;
				}
				else
				{
					if (item.item.script_timer_id == -1)
					{
						continue;
					}
					int num1 = 1;
					if (item.item.pack_use > 1)
					{
						if (MainGame.player.resources.GetItemsCount(item.item.id) < item.item.pack_use)
						{
							num1 = 0;
						}
						else if (gameRe.items[num].count < item.item.pack_use)
						{
							gameRe.items[num].count = item.item.pack_use;
						}
						else
						{
							// Runs the script once per whole pack. For example, 7 expired with
							// pack_use 3 runs it 2 times.
							num1 = Mathf.FloorToInt((float)(gameRe.items[num].count / item.item.pack_use));
						}
						nums.Add(item.item.id);
					}
					for (int i = 0; i < num1; i++)
					{
						GameScriptEngine.ExecuteScriptByID(item.item.script_timer_id).check_item_use_after_end = item.item.id;
					}
				}
			}
			// The subtraction comes after the loop so the pack checks above read counts from
			// before this removal.
			MainGame.player.resources.Substract(gameRe);
			if (InventoryDialog.visible)
			{
				InventoryDialog.Redraw(0, null);
			}
		}
	}
}

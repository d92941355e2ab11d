/*
 * Keeps a queue of store purchases waiting for verification, stored in PlayerPrefs under
 * "saved_purchases" as a JSON list of item dictionaries. Add records a new order and saves it.
 * Load reads the stored string back and accepts either JSON or a "~"-joined code string.
 * ProcessQueue passes the first usable item to billing verification. Remove deletes an item by
 * order id and saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Commons;
using UnityEngine;

[Serializable]
public class SavedPurchase
{
	public SavedPurchase()
	{
	}

	/// <summary>
	/// Puts "~" between item codes, so items A and B give "A~B" and an empty list gives "".
	/// </summary>
	public string ToGJCode()
	{
		StringBuilder sb = new StringBuilder();
		foreach (SavedPurchaseItem item in this.items)
		{
			if (sb.Length > 0)
			{
				sb.Append("~");
			}
			sb.Append(item.ToGJCode());
		}
		return sb.ToString();
	}

	internal string ToJson()
	{
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>(this.items.Count);
		foreach (SavedPurchaseItem item in this.items)
		{
			list.Add(item.ToDict());
		}
		return new StreamingJsonEncoder().Encode(list);
	}

	internal void FromJson(string val)
	{
		// Any "~" in the string sends all of it to the code parser instead of the JSON decoder.
		if (val.Contains("~"))
		{
			this.FromGJCode(val);
		}
		else
		{
			ArrayList list = new StreamingJsonDecoder().Decode(val) as ArrayList;
			// If decoding does not give a list, the current items stay as they are.
			if (list != null)
			{
				this.items.Clear();
				foreach (object obj in list)
				{
					// Each element must be a dictionary, or the cast throws.
					Dictionary<string, object> dict = (Dictionary<string, object>)obj;
					this.items.Add(SavedPurchaseItem.FromDict(dict));
				}
			}
		}
	}

	public void FromGJCode(string s)
	{
		string[] codes = s.Split(new char[] { '~' });
		this.items.Clear();
		for (int i = 0; i < codes.Length; i++)
		{
			// Empty pieces from leading, trailing or doubled "~" are skipped.
			if (codes[i].Length != 0)
			{
				SavedPurchaseItem item = new SavedPurchaseItem();
				item.FromGJCode(codes[i]);
				// A later entry with an order id already seen is dropped, so the first one wins.
				if (this.GetPurchaseByID(item.order_id) == null)
				{
					this.items.Add(item);
				}
			}
		}
	}

	public SavedPurchaseItem GetPurchaseByID(string order_id)
	{
		foreach (SavedPurchaseItem item in this.items)
		{
			if (item.order_id == order_id)
			{
				return item;
			}
		}
		return null;
	}

	public void Add(string order_id, string pur_body, string sig, string prod_id, SavedPrePurchase pre)
	{
		Debug.Log("Add Saved Purchase order_id = " + order_id);
		SavedPurchaseItem item = this.GetPurchaseByID(order_id);
		// A known order is not replaced; only a missing pre-purchase record is filled in, and
		// nothing is saved in that case.
		if (item != null)
		{
			if (pre != null && item.PreSaved == null)
			{
				item.PreSaved = pre;
			}
			return;
		}
		item = new SavedPurchaseItem();
		item.order_id = order_id;
		item.body = pur_body;
		item.pid = prod_id;
		item.sig = sig;
		item.PreSaved = pre;
		this.items.Add(item);
		this.Save();
	}

	public void Load()
	{
		if (PlayerPrefs.HasKey("saved_purchases"))
		{
			this.FromJson(PlayerPrefs.GetString("saved_purchases"));
		}
	}

	public void Save()
	{
		PlayerPrefs.SetString("saved_purchases", this.ToJson());
	}

	public void ProcessQueue()
	{
		if (this.items.Count == 0)
		{
			return;
		}
		Debug.Log("ProcessQueue, count = " + this.items.Count);
		// Each call handles only the head. Entries without an order id or product id are dropped
		// unsaved, and the next one is tried recursively.
		SavedPurchaseItem item = this.items[0];
		if (string.IsNullOrEmpty(item.order_id) || string.IsNullOrEmpty(item.pid))
		{
			this.items.RemoveAt(0);
			this.ProcessQueue();
		}
		else
		{
			MainGame.billing.Verify(item.order_id, item.pid, item.body, item.sig);
		}
	}

	public SavedPurchaseItem Remove(string order_id)
	{
		Debug.Log("Remove Saved Purchase: " + order_id);
		SavedPurchaseItem item = this.GetPurchaseByID(order_id);
		if (item != null)
		{
			this.items.Remove(item);
			ValneLinLogger.LogWarning(this, "Removed item", item.ToDict());
		}
		else
		{
			ValneLinLogger.LogWarning(this, "Removed item is null");
		}
		// Saves even when no item matched.
		this.Save();
		return item;
	}

	public List<SavedPurchaseItem> items = new List<SavedPurchaseItem>();
}

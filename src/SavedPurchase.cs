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

	public string ToGJCode()
	{
		StringBuilder stringBuilder = new StringBuilder();
		foreach (SavedPurchaseItem savedPurchaseItem in this.items)
		{
			// Separators go only between items, so two items give "a~b" and no items give an empty
			// string.
			if (stringBuilder.Length > 0)
			{
				stringBuilder.Append("~");
			}
			stringBuilder.Append(savedPurchaseItem.ToGJCode());
		}
		return stringBuilder.ToString();
	}

	internal string ToJson()
	{
		List<Dictionary<string, object>> o = new List<Dictionary<string, object>>(this.items.Count);
		foreach (SavedPurchaseItem savedPurchaseItem in this.items)
		{
			o.Add(savedPurchaseItem.ToDict());
		}
		StreamingJsonEncoder streamingJsonEncoder = new StreamingJsonEncoder();
		return streamingJsonEncoder.Encode(o);
	}

	internal void FromJson(string val)
	{
		// Any "~" marks the tilde code, so a single-item tilde code without a separator would fall
		// through to the JSON branch.
		if (val.Contains("~"))
		{
			this.FromGJCode(val);
		}
		else
		{
			StreamingJsonDecoder streamingJsonDecoder = new StreamingJsonDecoder();
			ArrayList arrayList = streamingJsonDecoder.Decode(val) as ArrayList;
			// If the text does not decode to a JSON array, the current items are kept unchanged.
			if (arrayList != null)
			{
				this.items.Clear();
				foreach (object obj in arrayList)
				{
					Dictionary<string, object> dict = (Dictionary<string, object>)obj;
					this.items.Add(SavedPurchaseItem.FromDict(dict));
				}
			}
		}
	}

	public void FromGJCode(string s)
	{
		string[] array = s.Split(new char[]
		{
			'~'
		});
		this.items.Clear();
		for (int i = 0; i < array.Length; i++)
		{
			// Empty segments from leading, trailing or doubled "~" are skipped.
			if (array[i].Length != 0)
			{
				SavedPurchaseItem savedPurchaseItem = new SavedPurchaseItem();
				savedPurchaseItem.FromGJCode(array[i]);
				// Duplicate order IDs keep only the first occurrence.
				if (this.GetPurchaseByID(savedPurchaseItem.order_id) == null)
				{
					this.items.Add(savedPurchaseItem);
				}
			}
		}
	}

	public SavedPurchaseItem GetPurchaseByID(string order_id)
	{
		foreach (SavedPurchaseItem savedPurchaseItem in this.items)
		{
			if (savedPurchaseItem.order_id == order_id)
			{
				return savedPurchaseItem;
			}
		}
		return null;
	}

	public void Add(string order_id, string pur_body, string sig, string prod_id, SavedPrePurchase pre)
	{
		Debug.Log("Add Saved Purchase order_id = " + order_id);
		SavedPurchaseItem purchaseByID = this.GetPurchaseByID(order_id);
		if (purchaseByID != null)
		{
			// A repeated order only gains a pre-saved record it lacked, and is not saved again.
			if (pre != null && purchaseByID.PreSaved == null)
			{
				purchaseByID.PreSaved = pre;
			}
			return;
		}
		purchaseByID = new SavedPurchaseItem();
		purchaseByID.order_id = order_id;
		purchaseByID.body = pur_body;
		purchaseByID.pid = prod_id;
		purchaseByID.sig = sig;
		purchaseByID.PreSaved = pre;
		this.items.Add(purchaseByID);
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
		SavedPurchaseItem savedPurchaseItem = this.items[0];
		// An entry without an order ID or product ID cannot be verified, so it is dropped and the
		// next one is tried. The drop is not saved here.
		if (string.IsNullOrEmpty(savedPurchaseItem.order_id) || string.IsNullOrEmpty(savedPurchaseItem.pid))
		{
			this.items.RemoveAt(0);
			this.ProcessQueue();
		}
		else
		{
			// Only the head of the queue is sent; it stays queued until Remove is called with its
			// order ID.
			MainGame.billing.Verify(savedPurchaseItem.order_id, savedPurchaseItem.pid, savedPurchaseItem.body, savedPurchaseItem.sig);
		}
	}

	public SavedPurchaseItem Remove(string order_id)
	{
		Debug.Log("Remove Saved Purchase: " + order_id);
		SavedPurchaseItem purchaseByID = this.GetPurchaseByID(order_id);
		if (purchaseByID != null)
		{
			this.items.Remove(purchaseByID);
			ValneLinLogger.LogWarning(this, "Removed item", purchaseByID.ToDict());
		}
		else
		{
			ValneLinLogger.LogWarning(this, new string[]
			{
				"Removed item is null"
			});
		}
		// Saves even when nothing was removed.
		this.Save();
		return purchaseByID;
	}

	public List<SavedPurchaseItem> items = new List<SavedPurchaseItem>();
}

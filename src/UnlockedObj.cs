/*
 * Tracks unlocked orders and unlocked objects, storing each object id with its highest unlocked
 * upgrade level. The add methods skip ids already present, and the upgrade overload raises a
 * stored level but never lowers it. The object list round-trips through a comma-separated
 * "id:upgrade" text code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public class UnlockedObj
{	
	/// <summary>
	/// Each entry holds the object id in x and its upgrade level in y.
	/// </summary>
	public List<Vector2> unlock_co = new List<Vector2>();
	public List<int> unlock_order = new List<int>();
	
	public UnlockedObj()
	{
	}
	
	public void AddUnlockOrder(int o_id)
	{
		if (IsOrderUnlocked(o_id) == false)
		{
			unlock_order.Add(o_id);
		}
	}

	public void AddUnlockCo(int co_id)
	{
		if (IsCoUnlocked(co_id) == false)
		{
			unlock_co.Add(new Vector2(co_id, 0));
		}
	}
	
	/// <summary>
	/// Raises the stored level only when it is lower; e.g. stored 5:1 with upgrade 3 becomes 5:3,
	/// while upgrade 0 leaves it.
	/// </summary>
	public void AddUnlockCo(int co_id, int upgrade)
	{
		for (int i=unlock_co.Count-1; i >= 0; i--) 
		{
			Vector2 v = unlock_co[i];
			if (v.x == co_id)
			{
				if (v.y < upgrade)
				{
					v.y = upgrade;
					unlock_co[i] = v;
				}
				return;
			}
		}
		unlock_co.Add(new Vector2(co_id, upgrade));
	}

	public bool IsCoUnlocked(int co_id)
	{
		foreach(Vector2 v in unlock_co)
		{
			if (v.x == co_id)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsCoUpUnlocked(int co_id, int upgrade)
	{
		foreach(Vector2 v in unlock_co)
		{
			if (v.x == co_id && v.y >= upgrade)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsOrderUnlocked(int o_id)
	{
		return unlock_order.Contains(o_id);
	}

	/// <summary>
	/// Each unlocked object as "id:upgrade", joined by commas, e.g. "5:0,9:2".
	/// </summary>
	public string ToObjGJCode()
	{
		StringBuilder sb = new StringBuilder();
		foreach(Vector2 v in unlock_co)
		{
			if (sb.Length > 0) sb.Append(",");
			sb.Append((int)v.x).Append(":").Append((int)v.y);
		}
		return sb.ToString();
	}
	
	public void FromObjGJCode(string s)
	{
		// Replaces rather than merges the list, and a repeated id keeps its highest level.
		unlock_co.Clear();
		foreach(string pair in s.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = pair.Split(':');
			AddUnlockCo(int.Parse(parts[0]), int.Parse(parts[1]));
		}
	}
}

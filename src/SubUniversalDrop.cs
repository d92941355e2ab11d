/*
 * Groups a list of drop items into one serializable object; the constructor keeps the given list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SubUniversalDrop 
{
	public List<UniversalDropItem> item = new List<UniversalDropItem>();
	
	public SubUniversalDrop(List<UniversalDropItem> it)
	{
		item = it;
	}
}

/*
 * Keeps one static list of preset start times, shared by every caller.
 */
using UnityEngine;
using System.Collections.Generic;

public class SavedPreset
{
	public static List<int> preset_start_time = new List<int>();

	public SavedPreset()
	{
		
	}

	public static void FromGJCodeToList(string s, Player player)
	{		
	}	
}

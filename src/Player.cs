using UnityEngine;

/// <summary>
/// The player's profile: the device's id and the daily-visit streak.
/// </summary>
public class Player {

	public string unique_id = SystemInfo.deviceUniqueIdentifier;
	public int days_in_row;
	public int weeks_in_row;
}

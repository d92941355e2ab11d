using System;

public class GJCommon {

	/// <summary>
	/// The current time in whole seconds since 1970 (UTC).
	/// </summary>
	public static int current_timestamp {
		get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
	}
}

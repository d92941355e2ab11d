using UnityEngine;

public static class GJAndroidWorkaround
{
	/// <summary>
	/// Calls Java through JNI, so only works on an Android player.
	/// </summary>
	public static string GetAndroidLocale()
	{
		// Returns the language code of the device's default Java locale.
		AndroidJavaObject j_locale = new AndroidJavaClass("java/util/Locale").CallStatic<AndroidJavaObject>("getDefault");
		// Language:
		string language = j_locale.Call<string>("getLanguage");
		
		return language;
	}
}

/*
 * Provides one static entry point, LogInEditor, which accepts a string and returns at once.
 */
using UnityEngine;

public class GJDebug {

	public static void LogInEditor(string s) {
		
	}

}

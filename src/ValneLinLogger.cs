using System.Collections;
using System.Text;
using Commons;
using UnityEngine;

public class ValneLinLogger {

	/// <summary>
	/// Logs the parts after the sender's class name; collections are written as JSON.
	/// </summary>
	public static void LogWarning(object sender, params object[] parts) {
		StringBuilder sb = new StringBuilder("[" + sender.GetType().Name + "]");
		foreach (object part in parts) {
			sb.Append(" ");
			sb.Append(part is ICollection ? new StreamingJsonEncoder().Encode(part) : part);
		}
		Debug.LogWarning(sb.ToString());
	}
}

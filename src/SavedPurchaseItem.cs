using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A purchase awaiting verification. Its code joins the fields with "|", each in Base64, so it
/// holds no "~", which SavedPurchase puts between items. PreSaved is kept only while the game runs.
/// </summary>
[Serializable]
public class SavedPurchaseItem
{
	public string order_id;
	public string body;
	public string pid;
	public string sig;
	public SavedPrePurchase PreSaved;

	public string ToGJCode()
	{
		string[] fields = new string[] { order_id, body, pid, sig };
		return string.Join("|", Array.ConvertAll(fields, f => Convert.ToBase64String(Encoding.UTF8.GetBytes(f ?? ""))));
	}

	public void FromGJCode(string s)
	{
		string[] fields = Array.ConvertAll(s.Split('|'), f => Encoding.UTF8.GetString(Convert.FromBase64String(f)));
		order_id = fields[0];
		body = fields[1];
		pid = fields[2];
		sig = fields[3];
	}

	public Dictionary<string, object> ToDict()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["order_id"] = order_id;
		dict["body"] = body;
		dict["pid"] = pid;
		dict["sig"] = sig;
		return dict;
	}

	public static SavedPurchaseItem FromDict(Dictionary<string, object> dict)
	{
		SavedPurchaseItem item = new SavedPurchaseItem();
		item.order_id = Field(dict, "order_id");
		item.body = Field(dict, "body");
		item.pid = Field(dict, "pid");
		item.sig = Field(dict, "sig");
		return item;
	}

	static string Field(Dictionary<string, object> dict, string key)
	{
		object value;
		return dict.TryGetValue(key, out value) ? value as string : null;
	}
}

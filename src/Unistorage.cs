/*
 * Keeps string key/value pairs and converts them to and from a text of comma-separated key:value
 * pairs. FromGJCode replaces every entry, and ToGJCode appends them to the caller's builder.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Unistorage
{
  private Dictionary<string, string> dict = new Dictionary<string, string>();

  public Unistorage()
  {
  }


  public void FromGJCode(string s)
  {
    dict.Clear();
    string[] chunks = s.Split(new char[] { ',' });
    foreach (string c in chunks)
    {
      if (c == String.Empty)
        continue;

      string[] parts = c.Split(new char[] { ':' });
      if (parts.Length != 2)
      {
        continue;
      }
      // For example, "a:1,,b:2" yields a→1 and b→2, while "c:1:2" splits into three parts and is
      // dropped. A key that appears twice makes Add throw.
      dict.Add(parts[0], parts[1]);
    }
  }

  public void ToGJCode(System.Text.StringBuilder sb)
  {
    // A comma goes before every entry except the first, so the output has no trailing separator.
    bool first = true;
    foreach (var k in dict.Keys)
    {
      if(!first)
        sb.Append(",");
      sb.Append (k);
      sb.Append(":");
      sb.Append(dict[k]);
      first = false;
    }
  }

  public string GetValueOrDefault(string key, string def)
  {
    if ( ! dict.ContainsKey (key))
    {
      return def;
    }
    return dict [key];
  }

  public int GetIntValueOrDefault(string key, int def)
  {
    if ( ! dict.ContainsKey (key))
    {
      return def;
    }
    // Parse throws if the stored text isn't an integer, because the default covers only a missing
    // key.
    return Int32.Parse (dict[key]);
  }

  public void SetValue(string key, string value)
  {
    dict [key] = value;
  }

  public string GetValue(string key)
  {
    if ( ! dict.ContainsKey (key))
    {
      Debug.LogWarning("Key '"+key+"' not found in unistorage!");
      return String.Empty;
    }
    return dict [key];
  }
}

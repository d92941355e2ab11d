using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// A wrapper to make it easier to use Lists of CityObjects in MMO code.  The dictionary this creates when serialized should have the format:  { city_id: [ encoded_co, ...]}
/// </summary>

[System.Serializable]
public class ListOfCityObjects
{
	public List<CityObject> objs = new List<CityObject>();
	private bool dirty = true; // used to check if we need to regein sb for future ToGJCode() calls
	private StringBuilder sb = new StringBuilder();
	
	public ListOfCityObjects()
	{}
	
	/// <summary>
	/// Produces { id: [encoded, ...] }, with the int id turned into a string key.
	/// </summary>
	public Dictionary<string, object> ToEncode()
	{
		Dictionary<string, object> ret = new Dictionary<string, object>();
		
		foreach(CityObject co in objs)
		{
			string city_id = co.id.ToString();
			if(!ret.ContainsKey(city_id))
				ret.Add(city_id, new List<object>());
			List<object> city_cos = ret[city_id] as List<object>;
			city_cos.Add(co.ToEncode());
		}
		
		return ret;
	}
	
	public void ToBinary(BinaryWriter writer)
	{
		Dictionary<int, List<CityObject>> type_dict = new Dictionary<int, List<CityObject>>();
		
		// Group our types
		foreach(CityObject co in objs)
		{
			// Objects are grouped by co.id, so all objects sharing an id are written under one key
			// and read back with that id.
			int city_id = co.id;
			List<CityObject> cos;
			if(!type_dict.TryGetValue(city_id, out cos))
			{
				cos = new List<CityObject>();
				type_dict.Add(city_id, cos);
			}
			cos.Add(co);
		}

		// Counts are written as 16-bit values, so more than 32767 groups or objects per group
		// would not round-trip; FromBinary reads them back with ReadInt16.
		writer.Write((short) type_dict.Count);
		foreach(KeyValuePair<int, List<CityObject>> kvp in type_dict)
		{
			// write the type
			writer.Write(kvp.Key);
			
			// serialize all the CO's
			List<CityObject> cos = kvp.Value;
			writer.Write((short) cos.Count);
			for(int i=0,al=cos.Count; i<al; i++)
				cos[i].ToBinary(writer);
		}
	}
	
	/// <summary>
	/// Every object read here is built with the same type, since the stream itself stores no
	/// per-object type. Objects are appended to objs, so calling this twice accumulates rather than
	/// replaces.
	/// </summary>
	public void FromBinary(int type, BinaryReader reader, ushort version)
	{
		int num_types = reader.ReadInt16();
		
		// For each type
		for(int j=0; j<num_types; j++)
		{
			int city_id = reader.ReadInt32();
			int num_ents = reader.ReadInt16();
			for(int i=0; i<num_ents; i++)
				objs.Add(CityObjectFactory.create(type, city_id, reader, version));
		}
	}
	
	public void ToGJCode(StringBuilder builder)
	{
		// The cached text is reused until SetDirty is called; changing objs or any object without
		// calling it leaves stale output.
		if(dirty)
		{
			sb.Length = 0;
			bool first = true;
			foreach(CityObject co in objs)
			{
				if(!first)
					sb.Append("|");
				co.ToGJCode(sb);
				first = false;
			}
			// The trailing "#" terminates the list even when objs is empty, giving just "#".
			sb.Append("#");
			dirty = false;
		}
		builder.Append(sb.ToString());
	}
	
	/// <summary>
	/// Refreshs the object level availability cache.
	/// </summary>
	public void RefreshAvailabilityCache()
	{
		foreach(CityObject co in objs)
			co.is_object_available = co.IsObjectAvailable();
	}
	
	public void SetDirty()
	{
		dirty = true;
	}
}

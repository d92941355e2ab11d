using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// A friend request: its payload, its ids and its times in seconds since 1970. FBRequestsList
/// keeps it as a dictionary, in binary or in its own text code.
/// </summary>
[Serializable]
public class FBRequest
{
	public string data;
	public int date;
	public string request_id;
	public string receiver_id;
	public string sender_id;
	public int req_time;

	public FBRequest()
	{
	}

	public FBRequest( Dictionary<string, object> dict )
	{
		data = dict["data"] as string;
		date = Convert.ToInt32( dict["date"] );
		request_id = dict["request_id"] as string;
		receiver_id = dict["receiver_id"] as string;
		sender_id = dict["sender_id"] as string;
		req_time = Convert.ToInt32( dict["req_time"] );
	}

	public Dictionary<string, object> ToEncode()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["data"] = data;
		dict["date"] = date;
		dict["request_id"] = request_id;
		dict["receiver_id"] = receiver_id;
		dict["sender_id"] = sender_id;
		dict["req_time"] = req_time;
		return dict;
	}

	public FBRequest( BinaryReader reader )
	{
		data = reader.ReadString();
		date = reader.ReadInt32();
		request_id = reader.ReadString();
		receiver_id = reader.ReadString();
		sender_id = reader.ReadString();
		req_time = reader.ReadInt32();
	}

	public void ToBinary( BinaryWriter writer )
	{
		writer.Write( data );
		writer.Write( date );
		writer.Write( request_id );
		writer.Write( receiver_id );
		writer.Write( sender_id );
		writer.Write( req_time );
	}
}

/*
 * Holds a list of FBRequest objects and converts it to and from three forms: dictionaries, a
 * binary stream and a delimited string. The delimited string joins records with '|' and fields
 * with '~'. ToDecode and FromBinary add to whatever the list already holds, while FromGJCode
 * clears the list first and skips short or stale records.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.IO;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;


[Serializable]
public class FBRequestsList
{
	public List<FBRequest> list = new List<FBRequest>();
	
	public FBRequestsList()
	{
		
	}
	
	public void ToDecode( ArrayList list )
	{
		if( list != null )
		{
			// Each element must be a Dictionary<string, object>, because foreach casts it and any
			// other element type throws InvalidCastException.
			foreach( Dictionary<string, object> item in list )
			{
				this.list.Add( new FBRequest( item ) );
			}
		}
	}
	
	public List<object> ToEncode()
	{
		List<object> list = new List<object>();
		
		foreach( FBRequest item in this.list )
		{
			list.Add( item.ToEncode() );
		}
		
		return list;
	}
	
	public void ToBinary( BinaryWriter writer )
	{
		// The count is written as a 16-bit value, which matches the ReadInt16 in FromBinary.
		writer.Write( (short)list.Count );
		for( int i = 0, imax = list.Count; i < imax; i++ )
		{
			list[ i ].ToBinary( writer );
		}
	}
	
	public void FromBinary( BinaryReader reader )
	{
		int count = reader.ReadInt16();
		for( int i = 0; i < count; i++ )
		{
			list.Add( new FBRequest( reader ) );
		}
	}
	
	public bool NeedSave()
	{
		return list.Count > 0;
	}
	
	public string ToGJCode()
	{
		Debug.Log( "Save Request " + list.Count );
		
		StringBuilder sb = new StringBuilder();
		// cnt starts at -1, so only records after the first get a leading '|'. Two records give
		// "a~…|b~…".
		int cnt = -1;
		foreach( FBRequest req in list )
		{
			cnt++;
			if( cnt > 0 )
			{
				sb.Append( "|" );
			}
			sb.Append( req.data );
			sb.Append( "~" );
			sb.Append( req.date );
			sb.Append( "~" );
			sb.Append( req.request_id );
			sb.Append( "~" );
			sb.Append( req.receiver_id );
			sb.Append( "~" );
			sb.Append( req.sender_id );
			sb.Append( "~" );
			sb.Append( req.req_time );
		}
		Debug.Log( sb.ToString() );
		return sb.ToString();
	}

	public bool HasRequestWithId( string str_id )
	{
		foreach( FBRequest req in list )
		{
			Debug.Log( "HasRequestWithId " + req.request_id + " = " + str_id );
			if( req.request_id == str_id )
			{
				return true;
			}
		}
		
		return false;
	}
	
	public void FromGJCode( string s )
	{
		Debug.Log( "Load Request " + s );
		list.Clear();
		if( s == string.Empty )
			return;
		// Field values are not escaped, so a value containing '|' or '~' comes back split into
		// extra records or fields.
		string[] ss = s.Split( new char[]{'|'} );
		
		foreach( string sr in ss )
		{
			string[] data = sr.Split( new char[]{'~'} );
			FBRequest obj = new FBRequest();
			if( data.Length < 6 )
			{
				Debug.LogError( "Error parsing FB requests list! " + s );
				continue;
			}
			obj.data = data[0];
			obj.date = int.Parse( data[1] );
			obj.request_id = data[2];
			obj.receiver_id = data[3];
			obj.sender_id = data[4];
			obj.req_time = int.Parse( data[5] );
			// Records whose req_time is more than 259200 below GJCommon.current_timestamp are
			// dropped. The int.Parse calls above throw on non-numeric date or req_time.
			if( GJCommon.current_timestamp - obj.req_time > 259200 )
			{
				continue;
			}
			list.Add( obj );
		}
	}
}

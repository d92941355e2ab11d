/*
 * Reports the managed heap size from GC.GetTotalMemory without forcing a collection.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

public class GJUtils
{
	// Gets memory size
	public static long GetFreeMemory()
	{
		return GC.GetTotalMemory( false );
	}
}

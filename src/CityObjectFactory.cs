/*
 * Builds a concrete CityObject subclass from an integer type code from 0 to 10, either from a
 * decoded key/value table or from a binary stream at a given format version. Both overloads share
 * the same code-to-class mapping, so a new type must be added to both switches in step.
 */
using System.IO;
using System.Collections.Generic;

public class CityObjectFactory
{
	public CityObjectFactory() {}
	
	static public CityObject create(int type, int id, Dictionary<string, object> table)
	{
		switch(type)
		{
			case 0: return new CityObject(id, table);
			case 1: return new COHouse(id, table);
			case 2: return new COProduct(id, table);
			case 3: return new COJunk(id, table);
			case 4: return new COExpansion(id, table);
			case 5: return new COFarm(id, table);
			case 6: return new CODecoration(id, table);
			case 7: return new CORoad(id, table);
			case 8: return new COPopHouse(id, table);
			case 9: return new CODummy(id, table);
			case 10: return new COMarket(id, table);
		}
		// Codes outside 0 to 10 fall through to null rather than throwing, so create(11, ...)
		// returns null.
		return null;
	}
	
	static public CityObject create(int type, int id, BinaryReader reader, ushort version)
	{
		switch(type)
		{
			case 0: return new CityObject(id, reader, version);
			case 1: return new COHouse(id, reader, version);
			case 2: return new COProduct(id, reader, version);
			case 3: return new COJunk(id, reader, version);
			case 4: return new COExpansion(id, reader, version);
			case 5: return new COFarm(id, reader, version);
			case 6: return new CODecoration(id, reader, version);
			case 7: return new CORoad(id, reader, version);
			case 8: return new COPopHouse(id, reader, version);
			case 9: return new CODummy(id, reader, version);
			case 10: return new COMarket(id, reader, version);
		}
		return null;
	}
}

/*
 * Tests the text codes of ArrayStorage, Unistorage and UnlockedObj, and StreamingJsonEncoder. Each
 * storage test decodes text, changes the store, then checks the re-encoded text. The encoder tests
 * check exact JSON output and which inputs give null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Commons;
using Xunit;

public class StorageTests
{
	[Fact]
	public void ArrayStorageCodeDropsEmptyEntriesAndAddRangeReplaces()
	{
		ArrayStorage s = new ArrayStorage();
		// Empty pieces between or after pipes are dropped, so "a||b|" re-encodes as "a|b".
		s.FromGJCode("a||b|");
		Assert.Equal("a|b", s.ToGJCode());
		Assert.False(s.AddIfUnique("a"));
		Assert.True(s.AddIfUnique("c"));
		s.AddFromGJCode("d");
		Assert.Equal(new[] { "a", "b", "c", "d" }, s.items);
		// A null range changes nothing, while a real range replaces all four items.
		s.AddRange(null);
		Assert.Equal(4, s.GetCount());
		s.AddRange(new ArrayList { "x" });
		Assert.Equal("x", s.ToGJCode());
	}

	[Fact]
	public void UnistorageCodeSkipsMalformedPairsAndGivesDefaults()
	{
		Unistorage u = new Unistorage();
		// Only name:value pairs with a single colon are kept; the empty piece, "bad" and "b:x:y"
		// are skipped.
		u.FromGJCode("a:1,,bad,b:x:y,c:3");
		StringBuilder sb = new StringBuilder();
		u.ToGJCode(sb);
		Assert.Equal("a:1,c:3", sb.ToString());
		Assert.Equal(3, u.GetIntValueOrDefault("c", 0));
		// Missing keys give the supplied default, and GetValue gives an empty string.
		Assert.Equal(7, u.GetIntValueOrDefault("b", 7));
		Assert.Equal("def", u.GetValueOrDefault("b", "def"));
		Assert.Equal(string.Empty, u.GetValue("b"));
		u.SetValue("b", "2");
		Assert.Equal("2", u.GetValue("b"));
	}

	[Fact]
	public void UnlockedObjRaisesUpgradeLevelsButNeverLowersThem()
	{
		UnlockedObj u = new UnlockedObj();
		// A repeated unlock is not added twice. A plain unlock counts as level 0, so level 1 is
		// not reached.
		u.AddUnlockCo(5);
		u.AddUnlockCo(5);
		Assert.Single(u.unlock_co);
		Assert.True(u.IsCoUpUnlocked(5, 0));
		Assert.False(u.IsCoUpUnlocked(5, 1));
		u.AddUnlockCo(5, 3);
		// Lowering the level from 3 to 1 is ignored.
		u.AddUnlockCo(5, 1);
		Assert.True(u.IsCoUpUnlocked(5, 3));
		u.AddUnlockCo(9, 2);
		Assert.True(u.IsCoUnlocked(9));
		Assert.False(u.IsCoUnlocked(1));
		u.AddUnlockOrder(4);
		u.AddUnlockOrder(4);
		Assert.Equal(new List<int> { 4 }, u.unlock_order);
		Assert.True(u.IsOrderUnlocked(4));

		UnlockedObj loaded = new UnlockedObj();
		loaded.AddUnlockCo(1);
		// Decoding replaces the contents, so the unlock of 1 made beforehand is gone. The code
		// lists id:level pairs joined by commas.
		loaded.FromObjGJCode(u.ToObjGJCode());
		Assert.Equal("5:3,9:2", loaded.ToObjGJCode());
		Assert.False(loaded.IsCoUnlocked(1));
	}

	[Fact]
	public void EncoderWritesNestedCollectionsWithEscapes()
	{
		Dictionary<string, object> d = new Dictionary<string, object>();
		d["s"] = "q\"\\\n\u00e9";
		d["n"] = new List<object> { 1, 1.5, true, null, 'c' };
		d["o"] = new Dictionary<string, object>();
		Assert.Equal("{\"s\":\"q\\\"\\\\\\n\\u00e9\",\"n\":[1,1.5,true,null,\"c\"],\"o\":{}}", new StreamingJsonEncoder().Encode(d));
	}

	[Fact]
	public void EncoderRefusesNonCollectionRootsAndValuesWithoutJsonForm()
	{
		StreamingJsonEncoder e = new StreamingJsonEncoder();
		// A bare number root and a decimal value each give null, while a string root is encoded.
		Assert.Null(e.Encode(5));
		Assert.Null(e.Encode(new List<object> { 1m }));
		Assert.Equal("\"ab\"", e.Encode("ab"));
	}
}

/*
 * Tests GJAtlasDictionary, which maps element names to the atlas and index that hold them. Atlases
 * are built in memory or written as JSON files into a Resources folder beside the test binaries.
 * They are then loaded, looked up by sprite name, applied to exSprite components and unloaded.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AtlasTests
{
	/// <summary>
	/// Element indexes follow the argument order, so "house" in Atlas("tree", "house") is index 1.
	/// </summary>
	static exAtlas Atlas(params string[] names)
	{
		exAtlas atlas = new exAtlas();
		atlas.elements = Array.ConvertAll(names, n => new exAtlas.Element { name = n });
		return atlas;
	}

	[Fact]
	public void LoadedAtlasesServeTheirSpritesFirstLoadedWins()
	{
		GJAtlasDictionary dict = new GJAtlasDictionary();
		exAtlas first = Atlas("tree", "house");
		dict.LoadAtlas(first);
		dict.LoadAtlas(Atlas("house", "well"));
		// A null atlas adds nothing. The size is 3 because "house" from the second atlas does not
		// count twice.
		dict.LoadAtlas((exAtlas)null);
		Assert.Equal(3, dict.get_size());
		// The first atlas loaded keeps "house", at its index there (1), not index 0 in the second
		// atlas.
		Assert.Same(first, dict.GetSprite("house").atlas);
		Assert.Equal(1, dict.GetSprite("house").index);

		// An unknown name gives an item with a null atlas and index -1, not null.
		GJAtlasDictItem missing = dict.GetSprite("castle");
		Assert.Null(missing.atlas);
		Assert.Equal(-1, missing.index);

		exSprite spr = new GameObject("s").AddComponent<exSprite>();
		Assert.True(dict.SetSprite(spr, "house"));
		Assert.Same(first, spr.atlas);
		Assert.Equal(1, spr.index);
		Assert.False(dict.SetSprite(spr, "castle"));

		dict.UnloadAllAtlases();
		Assert.Equal(0, dict.get_size());
		Assert.Null(dict.GetAtlasForSprite("tree"));
	}

	[Fact]
	public void AtlasesLoadByNameFromResourcesPreferringTheTextureVariant()
	{
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
		Directory.CreateDirectory(dir);
		// Two variants of one atlas with different element names, so the test can tell which file
		// was read.
		File.WriteAllText(Path.Combine(dir, "town.json"), "{\"elements\":[{\"name\":\"mill\"}]}");
		File.WriteAllText(Path.Combine(dir, "town_pvr.json"), "{\"elements\":[{\"name\":\"mill_pvr\"}]}");
		try
		{
			GJAtlasDictionary dict = new GJAtlasDictionary();
			// With the first flag set, the "_pvr" file is chosen; with it clear and the second
			// flag set, the plain file is. A name with no file gives null.
			Assert.Equal("town_pvr", dict.LoadAtlas("town", true, false).name);
			Assert.Equal("town", dict.LoadAtlas("town", false, true).name);
			Assert.Equal(0, dict.GetSprite("mill").index);
			Assert.Null(dict.LoadAtlas("nowhere", false, false));
		}
		finally
		{
			Directory.Delete(dir, true);
		}
	}
}

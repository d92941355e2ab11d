/*
 * Keeps a static registry of loaded tk2d sprite collections, held as two parallel lists of atlas
 * data and atlas names. Loading from Resources and registering externally loaded bundles both go
 * through ProcessLoadedBundle, which substitutes materials via DynAtlasLibrary before appending to
 * both lists. Unloading looks up the name's index, unloads textures and removes that index from
 * both lists. Sprite lookup searches registered atlases first, then falls back to DynAtlasLibrary.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

[System.Serializable]
public class GJGfxCore {

	/// <summary>
	/// Index i here and in atlas_names describe the same atlas, so every add or remove must touch
	/// both lists.
	/// </summary>
	private static List<tk2dSpriteCollectionData> atlases = new List<tk2dSpriteCollectionData>();
	private static List<string> atlas_names = new List<string>();

	public static tk2dSpriteCollectionData LoadTK2DAtlas( string name, bool ignore_error = false ) {
		
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();
		// For name "UI" the Resources path is "TK2D_Atlases/UI Data/UI".
		tk2dSpriteCollectionData d = Resources.Load("TK2D_Atlases/" + name + " Data/" + name, typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		stopWatch.Stop();

		Debug.LogWarning("Loading " + name + " " + stopWatch.ElapsedMilliseconds);

		// With ignore_error set, a missing atlas returns null without logging an error.
		if ( d == null && ignore_error ) {
			return null;
		}

		if ( d == null ) {
			Debug.LogError("Error loading tk2d sprite collection: " + name);
			return null;
			
		}
		ProcessLoadedBundle(d, name);

		return d;
	}

	public static void ProcessLoadedBundle(tk2dSpriteCollectionData d, string name) {
		Debug.Log("ProcessLoadedBundle " + name);
		DynAtlasLibrary.SubstituteMaterial(d, name );

		atlases.Add(d);
		atlas_names.Add(name);
	}
	public static void ProcessLoadedBundle(tk2dSpriteCollectionData d, string name, Material etc_m, Material etc_m2) {
		Debug.Log("ProcessLoadedBundle " + name + ", m1 = " + etc_m + ", m2 = " + etc_m2);
		DynAtlasLibrary.SubstituteMaterial(d,etc_m,etc_m2);

		atlases.Add(d);
		atlas_names.Add(name);
	}

	public static void UnloadTK2DAtlas(string name) {
		// IndexOf returns the first match, so if a name was registered twice, the earliest entry
		// is unloaded.
		int i = atlas_names.IndexOf(name);
		if ( i == -1 ) {
			Debug.LogError("Can't unload atlas '" + name + "' - no loaded atlas found"); 
			return;
		}

		tk2dSpriteCollectionData d = atlases[i];
		d.UnloadTextures();
		atlases.RemoveAt(i);
		atlas_names.RemoveAt(i);
	}
		

	public static tk2dSpriteCollectionData FindAtlasForSprite( string name ) {

		// The first registered atlas that contains the sprite wins; -1 means no sprite with that
		// name.
		foreach(tk2dSpriteCollectionData d in atlases) {
			if ( d.GetSpriteIdByName(name, -1) != -1 )
				return d;
		}		

		tk2dSpriteCollectionData tz = DynAtlasLibrary.GetAtlasForSprite(name);
		if ( tz != null ) 
			return tz;

		return null;
	}

}

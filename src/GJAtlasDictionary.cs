/*
 * Maps sprite names to the loaded atlas and element index that contain them, so a sprite can be
 * set by name alone. LoadAtlas records each atlas and its element names, then GetSprite,
 * GetAtlasForSprite and SetSprite read that map in a chain. UnloadAllAtlases empties both
 * collections before asking Unity to unload unused assets.
 */
using System.Collections.Generic;
using UnityEngine;

public class GJAtlasDictionary {

    /// <summary>
    /// Only the first atlas loaded with a given element name is kept here; later atlases with the
    /// same name are skipped.
    /// </summary>
    Dictionary<string, GJAtlasDictItem> dict = new Dictionary<string, GJAtlasDictItem>();

    private List<exAtlas> atlases = new List<exAtlas>();

    // constructor
    // (empty)
    public GJAtlasDictionary() {}

    public exAtlas LoadAtlas(string name, bool PVR_SUPPORTED, bool USE_ETC_TEXTURES) {

        exAtlas atlas = GJCommons.LoadAtlasResource(name, PVR_SUPPORTED, USE_ETC_TEXTURES);

        LoadAtlas(atlas);

        return atlas;
    }

    public void LoadAtlas(exAtlas atlas) {

        if (atlas == null) return;

        atlases.Add(atlas);

        for (int i = 0; i < atlas.elements.Length; i++) {

            exAtlas.Element elem = atlas.elements[i];

            if (!dict.ContainsKey(elem.name)) {
                dict.Add(elem.name, new GJAtlasDictItem(atlas, i));
            }
        }
    }

    public GJAtlasDictItem GetSprite(string sprite_name) {

        GJAtlasDictItem item;

        if (!dict.TryGetValue(sprite_name, out item)) {
            Debug.LogWarning("GJAtlasDict.GetAtlas(\"" + sprite_name + "\") - sprite not found! (atlas dict size: " + dict.Count + ")");

            // Throwing and catching here captures the current stack trace so the log shows who
            // asked for the missing name.
            try { 
                throw new System.Exception("!!!!!!!!!!!!!!!!");
            } catch (System.Exception exception) {
                ValneLinLogger.LogWarning(this, exception.StackTrace);
            }
			// atlas:    NULL - no atlas with given sprite was loaded
			// sprite:   -1   - sprite (atlas element number) for given sprite name
			return new GJAtlasDictItem(null, -1);
		}

		return item;
    }

    public exAtlas GetAtlasForSprite(string sprite_name) {

        GJAtlasDictItem spr = GetSprite(sprite_name);

        if (spr.atlas == null) {
            return null;
        }

        return spr.atlas;
    }

	public bool SetSprite(exSprite spr, string sprite_name) {

		exAtlas atlas = GetAtlasForSprite(sprite_name);

		if (atlas == null) {
			Debug.LogWarning("Couldn't find atlas for sprite " + sprite_name);
			return false;
		}

		// The index is looked up by name in the atlas itself; a miss falls back to element 0.
		int idx = atlas.GetIndexByName(sprite_name);

		if (idx == -1) {
			Debug.LogError("Something is VERY wrong!");
            idx = 0;
        }

        spr.SetSprite(atlas, idx, false);

		return true;
	}

	public int get_size() {
		return dict.Count;
	}
	
    /// <summary>
    /// Both collections are emptied first so this object no longer holds the atlases when unused
    /// assets are unloaded.
    /// </summary>
    public void UnloadAllAtlases() {
        atlases.Clear();
        
        dict.Clear();

        Resources.UnloadUnusedAssets(); // <--- this FORCES asset reload if the same exAtlas is again needed
    }
}

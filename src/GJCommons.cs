using UnityEngine;

public class GJCommons {

	/// <summary>
	/// Loads an atlas from Resources. Where the device takes PVR or ETC textures, the atlas built
	/// for them (name_pvr, name_etc) is taken if it was shipped, else the plain one.
	/// </summary>
	public static exAtlas LoadAtlasResource(string name, bool PVR_SUPPORTED, bool USE_ETC_TEXTURES) {
		string suffix = PVR_SUPPORTED ? "_pvr" : (USE_ETC_TEXTURES ? "_etc" : "");
		exAtlas atlas = Resources.Load(name + suffix, typeof(exAtlas)) as exAtlas;
		if (atlas == null && suffix != "") {
			atlas = Resources.Load(name, typeof(exAtlas)) as exAtlas;
		}
		if (atlas == null) {
			Debug.LogWarning("Atlas " + name + " not found in Resources");
		}
		return atlas;
	}
}

/*
 * Builds sprite objects three ways: cloning the ex2D or tk2D prefab held by MainGame.instance and
 * initialising its GJSprite, or assembling a bare GameObject with a mid-centred exSprite whose
 * renderer starts hidden and casts no shadows.
 */
using UnityEngine;

public class GJex2D
{
	public GJex2D()
	{
	}
	public static GJSpriteStruct CreateEx2DSprite(string name)
	{
		GJSpriteStruct ex2dstruct = new GJSpriteStruct();
		GJSprite gjspr = (GJSprite)Object.Instantiate(MainGame.instance.ex2d_sprite_prefab);
		gjspr.name = name;
		ex2dstruct.go = gjspr.gameObject;
		// The exSprite is stored both in the returned struct and on the GJSprite, before Init
		// runs.
		ex2dstruct.spr = gjspr.ex_spr = gjspr.gameObject.GetComponent<exSprite>();
		gjspr.Init();
		return ex2dstruct;
	}
	
	public static GJSprite CreateTK2DSprite(string name)
	{
		GJSprite gjsprite = (GJSprite)Object.Instantiate (MainGame.instance.tk2d_sprite_prefab);
		gjsprite.Init ();
		return gjsprite;
	}
	
	public static GameObject CreateEx2DSprite2(string name)
	{
		GameObject go = new GameObject(name);
		exSprite spr = go.AddComponent<exSprite>();
		MeshRenderer mr = go.GetComponent<MeshRenderer>();
		mr.castShadows = false;
		mr.receiveShadows=false;
		spr.anchor = exPlane.Anchor.MidCenter;
		mr.enabled = false;
		return go;
	}
	
	public static GJSprite last_gjsprite = null;
}

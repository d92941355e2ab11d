// Stand-in for ex2D, a Unity plug-in: sprites drawn from atlases. There is no renderer here, so a
// sprite only keeps which atlas element it shows.
using System;
using UnityEngine;

public class exAtlas : UnityEngine.Object
{
	[Serializable]
	public class Element
	{
		public string name;
	}

	public Element[] elements = new Element[0];

	public int GetIndexByName(string name)
	{
		return Array.FindIndex(elements, e => e.name == name);
	}
}

public class exSprite : MonoBehaviour
{
	public exAtlas atlas;
	public int index = -1;
	public Color color = Color.white;
	public Vector2 shear;
	public Vector2 scale = new Vector2(1, 1);

	// Rebuilds the sprite's mesh in ex2D; the stand-in has no mesh.
	public void Awake()
	{
	}

	// Puts back the element's own size in ex2D; the stand-in has no size.
	public void ResetSprite()
	{
	}

	public void Clear()
	{
		atlas = null;
		index = -1;
	}

	public void SetSprite(exAtlas atlas, int index, bool useTextureOffset)
	{
		this.atlas = atlas;
		this.index = index;
	}
}

/*
 * Tests GJReusableGameObjects, a static pool that hides released objects and hands them back from
 * later Instantiate calls. Also has small checks of GJGraphics geometry, the device locale and
 * free memory. Each test builds its own named prefab, with a MeshRenderer and an exSprite, and
 * reads state straight off the returned objects.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class GameObjectTests
{
	static GameObject Prefab(string name)
	{
		// The MeshRenderer is what release switches off, and the exSprite is what release clears,
		// as the assertions below check.
		GameObject prefab = new GameObject(name, typeof(MeshRenderer));
		prefab.AddComponent<exSprite>();
		return prefab;
	}

	[Fact]
	public void PoolHidesReleasedObjectsAndHandsThemOutAgain()
	{
		GameObject prefab = Prefab("pool_prefab");
		// This child has its own renderer, to show that release and reuse reach renderers below
		// the root too.
		new GameObject("label", typeof(MeshRenderer), typeof(tk2dSprite)).transform.parent = prefab.transform;
		GameObject a = GJReusableGameObjects.Instantiate(prefab, new Vector3(1, 2, 3), Vector3.zero, 101);
		Assert.Equal(2, a.transform.position.y);
		a.GetComponent<exSprite>().SetSprite(new exAtlas(), 0, false);

		// Release turns off every renderer and resets the sprite to index -1. Releasing the same
		// object twice must not pool it twice: b gets it back, but c is a new object.
		GJReusableGameObjects.Destroy(a, 101);
		Assert.False(a.GetComponent<Renderer>().enabled);
		Assert.False(a.GetComponentInChildren<tk2dSprite>().GetComponent<Renderer>().enabled);
		Assert.Equal(-1, a.GetComponent<exSprite>().index);
		GJReusableGameObjects.Destroy(a, 101);

		// The reused object comes back with its renderers on and the new position and rotation; 90
		// degrees about z reads back as 90.
		GameObject b = GJReusableGameObjects.Instantiate(prefab, new Vector3(4, 5, 6), new Vector3(0, 0, 90), 102);
		Assert.Same(a, b);
		Assert.True(b.GetComponent<Renderer>().enabled);
		Assert.True(b.GetComponentInChildren<tk2dSprite>().GetComponent<Renderer>().enabled);
		Assert.Equal(90, b.transform.rotation.eulerAngles.z);
		GameObject c = GJReusableGameObjects.Instantiate(prefab, Vector3.zero, Vector3.zero, 103);
		Assert.NotSame(b, c);
	}

	[Fact]
	public void PoolHandsOutDummiesFirstAndIdMinusOneBypassesIt()
	{
		GameObject prefab = Prefab("dummy_prefab");
		prefab.GetComponent<exSprite>().color = new Color(1, 0, 0, 1);
		// Two dummy objects are pooled before any use. Id 201 takes the first one (blue 1, reset
		// to white). Id -1 skips the pool and clones the red prefab (blue 0). 202 takes the second
		// dummy. 203 finds the pool empty and clones.
		GJReusableGameObjects.AddDummyObjects(prefab, 2);
		// A reused object has its sprite colour reset to white; a new clone keeps the prefab's red.
		Assert.Equal(1, GJReusableGameObjects.Instantiate(prefab, Vector3.zero, Vector3.zero, 201).GetComponent<exSprite>().color.b);
		Assert.Equal(0, GJReusableGameObjects.Instantiate(prefab, Vector3.zero, Vector3.zero, -1).GetComponent<exSprite>().color.b);
		Assert.Equal(1, GJReusableGameObjects.Instantiate(prefab, Vector3.zero, Vector3.zero, 202).GetComponent<exSprite>().color.b);
		Assert.Equal(0, GJReusableGameObjects.Instantiate(prefab, Vector3.zero, Vector3.zero, 203).GetComponent<exSprite>().color.b);
	}

	[Fact]
	public void DistanceToLineIsToTheWholeLine()
	{
		// The distance from (3,4) to the infinite line through (0,0) and (1,0) is 4; the nearest
		// end of the segment, (1,0), would be about 4.47 away. The last argument is the decimal
		// precision.
		Assert.Equal(4f, GJGraphics.DistanceToLine(new Vector2(0, 0), new Vector2(1, 0), new Vector2(3, 4)), 4);
	}

	[Fact]
	public void DrawRectPlacesARectangleMesh()
	{
		// The object named "_RECT" sits at the rect's origin. Vertex 2 is at (width, height) with
		// z 0.01, and two triangles cover the quad.
		GJGraphics.DrawRect(new Rect(2, 3, 4, 5));
		GameObject go = GameObject.Find("_RECT");
		Assert.Equal(2, go.transform.position.x);
		Assert.Equal(3, go.transform.position.y);
		Mesh mesh = go.GetComponent<MeshFilter>().mesh;
		Assert.Equal(new Vector3(4, 5, 0.01f), mesh.vertices[2]);
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, mesh.triangles);
		Assert.NotNull(go.GetComponent<MeshRenderer>());
	}

	[Fact]
	public void LocaleAndMemoryComeFromTheDevice()
	{
		CultureInfo saved = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		// Only the two-letter language of the current culture is expected. The culture is restored
		// before the memory check.
		Assert.Equal("de", GJAndroidWorkaround.GetAndroidLocale());
		CultureInfo.CurrentCulture = saved;
		Assert.True(GJUtils.GetFreeMemory() > 0);
	}
}

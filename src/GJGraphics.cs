/*
 * Geometry helpers: the perpendicular distance from a point to an infinite line, and building a
 * quad mesh GameObject for a rectangle.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GJGraphics {
	public GJGraphics() {
		
	}

	public static float DistanceToLine(Vector2 line_p1, Vector2 line_p2, Vector2 p) {
		Vector2 v1 = new Vector2(line_p2.x - line_p1.x, line_p2.y - line_p1.y);
		// If p1 equals p2, Normalize yields a zero vector, so the result is the distance from p1.
		v1.Normalize();
		Vector2 v2 = new Vector2(p.x - line_p1.x, p.y - line_p1.y);
		// d is the length of the point's projection onto the line direction. For p1=(0,0),
		// p2=(2,0) and p=(1,3), v1=(1,0), d=1, x=(1,0) and the result is 3.
		float d = (v2.x * v1.x) + (v2.y * v1.y);
		Vector2 x = new Vector2((v1.x * d) + line_p1.x, (v1.y * d) + line_p1.y);
		float dist = Mathf.Sqrt( Mathf.Pow(p.x - x.x,2) + Mathf.Pow(p.y - x.y,2));
		return dist;
	}

	public static void DrawRect(Rect r) {
		// Generate mesh!

		var mesh = new Mesh();
		mesh.name = "Rect";
		// Vertices are relative to the object, with the lower-left corner at the origin, so the
		// transform position places the rectangle.
		mesh.vertices = new Vector3[] { 
		                              	new Vector3(0, 0, 0.01f), 
		                              	new Vector3(r.width, 0, 0.01f), 
		                              	new Vector3(r.width, r.height, 0.01f), 
		                              	new Vector3(0, r.height, 0.01f)
		};
		mesh.uv = new Vector2[] { new Vector2(0,0), new Vector2(1,0), new Vector2(1,1), new Vector2(0,1) };
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		mesh.RecalculateNormals();

		var go = new GameObject("_RECT", new Type[] { typeof(MeshRenderer), typeof(MeshFilter) });
		go.GetComponent<MeshFilter>().mesh = mesh;

		// Only x and y are set from the rectangle; z keeps its default.
		go.transform.position = new Vector3(r.x, go.transform.position.y, go.transform.position.z);		
		go.transform.position = new Vector3(go.transform.position.x, r.y, go.transform.position.z);		


	}
}

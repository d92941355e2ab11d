using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// objs and ids are parallel lists indexed by slot; free_idxs holds hidden slots.
/// </summary>
public class GJReusableGameObjectsCollection
{
	public List<GameObject> objs = new List<GameObject>(); // idx -> obj reusable
	public List<int> ids = new List<int>(); // idx -> obj unique id

	public Stack<int> free_idxs = new Stack<int>();

	public bool has_free { get { return free_idxs.Count != 0; } }
}

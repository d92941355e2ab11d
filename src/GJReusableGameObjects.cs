/*
 * Pools GameObject instances per prefab name so that released objects are hidden and later reused
 * instead of being destroyed and created again. AddDummyObjects fills a pool with hidden
 * instances, Instantiate takes a free slot or creates a new instance, and Destroy hides the object
 * and returns its slot. The two static dictionaries are shared state: one maps prefab name to its
 * pool, the other maps each live unique id to the pool holding it. An id of -1, or
 * USE_REUSABLE_OBJECTS set to false, skips pooling and falls back to plain Unity instantiate and
 * destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class GJReusableGameObjects
{
	public static bool USE_REUSABLE_OBJECTS = true;

	public static Vector2 NORMAL2 = new Vector2(1,1);
	public static Vector3 NORMAL3 = new Vector3(1,1,1);

	static Dictionary<string, GJReusableGameObjectsCollection> lists = new Dictionary<string, GJReusableGameObjectsCollection>();
	/// <summary>
	/// Filled by Instantiate and emptied by Destroy, so an id must be released before it is passed
	/// to Instantiate again, since Dictionary.Add throws on a duplicate key.
	/// </summary>
	static Dictionary<int, GJReusableGameObjectsCollection> ids = new Dictionary<int, GJReusableGameObjectsCollection>();

	// Note: object_unique_id cannot be -1!
	public static int global_id_counter = 1;

	public static GameObject Instantiate(GameObject prefab, Vector3 pos, Vector3 rotation, int object_unique_id) {
		int object_reuse_id = -1;
		GameObject obj;
		// GetListByPrefab always returns a collection, so objs_list is non-null whenever this is
		// true.
		bool use_reusable_obj = USE_REUSABLE_OBJECTS && object_unique_id != -1;
		GJReusableGameObjectsCollection objs_list = null;
		if (use_reusable_obj) {
			objs_list = GetListByPrefab(prefab);
			if (objs_list != null) {
				if (!objs_list.has_free) {
					object_reuse_id = -1; // no reusable object is free
				} else {
					// The free stack is last-in first-out, so the most recently released or added
					// slot is reused first.
					object_reuse_id = objs_list.free_idxs.Pop();
				}
			}
		}

		if (object_reuse_id == -1) {
			// Create new object
			obj = UnityEngine.Object.Instantiate(prefab, pos, Quaternion.Euler(rotation)) as GameObject;

			if (use_reusable_obj) {
				objs_list.ids.Add(object_unique_id);
				objs_list.objs.Add(obj);
				ids.Add(object_unique_id, objs_list);
			}
			return obj;
		} else {
			// Reuse dummy object
			objs_list.ids[object_reuse_id] = object_unique_id;
			obj = objs_list.objs[object_reuse_id];
			obj.GetComponent<Renderer>().enabled = true;
			// Destroy hides the child tk2d sprites too, so they are shown again.
			tk2dSprite tk2d_sprite = obj.GetComponentInChildren<tk2dSprite>();
			if (tk2d_sprite != null) {
				tk2d_sprite.GetComponent<Renderer>().enabled = true;
			}
			tk2dSlicedSprite sliced_sprite = obj.GetComponentInChildren<tk2dSlicedSprite>();
			if (sliced_sprite != null) {
				sliced_sprite.GetComponent<Renderer>().enabled = true;
			}
			// A reused object keeps the state of its previous use, so position, rotation, scale
			// and layer are reset to match a fresh instance of the prefab.
			Transform t = obj.transform;
			t.position = pos;
			t.rotation = Quaternion.Euler(rotation);
			t.localScale = NORMAL3;
			obj.layer = prefab.layer;

			exSprite ex_sprite = obj.GetComponent<exSprite>();
			if (ex_sprite != null) {
				ex_sprite.ResetSprite();
				ex_sprite.color = Color.white;
				ex_sprite.shear = Vector2.zero;
				ex_sprite.scale = NORMAL2;
				ex_sprite.Awake();
			}
			ids.Add(object_unique_id, objs_list);
			return obj;
		}
	}

	/// <summary>
	/// Pools are keyed by prefab name, so different prefabs with the same name share one pool.
	/// </summary>
	static GJReusableGameObjectsCollection GetListByPrefab(GameObject prefab) {
		GJReusableGameObjectsCollection l;
		if (!lists.TryGetValue(prefab.name, out l)) {
			l = new GJReusableGameObjectsCollection();
			lists.Add(prefab.name, l);
		}
		return l;
	}

	public static void AddDummyObjects(GameObject prefab, int count) {
		if (!USE_REUSABLE_OBJECTS || count == 0)
			return;
		Quaternion rot = Quaternion.Euler(Vector3.zero);
		Vector3 pos = Vector3.zero;

		GJReusableGameObjectsCollection l = GetListByPrefab(prefab);

		for (int i = 0; i < count; ++i) {
			GameObject obj = UnityEngine.Object.Instantiate(prefab, pos, rot) as GameObject;

			obj.GetComponent<Renderer>().enabled = false;

			// Slots start with id -1 and are pushed as free; the renderer is disabled so the
			// dummies stay invisible until Instantiate reuses them.
			l.ids.Add(-1); // empty object unique id
			l.objs.Add(obj);
			l.free_idxs.Push(l.objs.Count - 1);
		}

	}

	public static void Destroy(GameObject obj, int object_unique_id) {
		if (!USE_REUSABLE_OBJECTS || object_unique_id == -1) {
			GameObject.Destroy(obj);
			return;
		}

		// An id that is not registered, for example one already released, is ignored.
		if (!ids.ContainsKey(object_unique_id)) {
			return;
		}
		GJReusableGameObjectsCollection l = ids[object_unique_id];
	    ids.Remove(object_unique_id);
		
		if (l != null) {
			int idx = l.ids.IndexOf(object_unique_id);
			
			if (idx != -1) {
				l.free_idxs.Push(idx);
				try {
					GameObject dummy_obj = l.objs[idx];

					if (dummy_obj != null) {
						dummy_obj.GetComponent<Renderer>().enabled = false;

						exSprite ex_sprite = dummy_obj.GetComponent<exSprite>();
						if (ex_sprite != null) {
							ex_sprite.Clear();
						}

						tk2dSprite tk2d_sprite = dummy_obj.GetComponentInChildren<tk2dSprite>();
						if (tk2d_sprite != null) {
							tk2d_sprite.GetComponent<Renderer>().enabled = false;
						}

						tk2dSlicedSprite sliced_sprite = dummy_obj.GetComponentInChildren<tk2dSlicedSprite>();
						if (sliced_sprite != null) {
							sliced_sprite.GetComponent<Renderer>().enabled = false;
						}
					}
				} catch {
				}
			} else {
				// The id was registered but is not in the pool's id list, so the object is
				// destroyed outright rather than returned to the pool.
				try {
					GameObject.Destroy(obj);
				} catch {
				}
				
				if (ids.ContainsKey(object_unique_id))
        			ids.Remove(object_unique_id);
			}
		}
		
	}
 
}

/*
 * Base class whose empty virtual hooks let subclasses react to updates and object moves.
 */
using System;

[Serializable]
public class GJScreenEngine {

	public virtual void Update() { }
	public virtual void OnGameObjectMoved( GJGameObject obj, float old_x, float old_y ) { }

}

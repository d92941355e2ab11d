/*
 * Spins its object about Z at speed degrees per second, independent of frame rate.
 */
using UnityEngine;

[System.Serializable]
public class WaitingCircle : MonoBehaviour {
	public float speed = 100f;
	
	void Update()
	{
		transform.Rotate(new Vector3(0, 0, Time.deltaTime * speed));
	}
	public void SetActive (bool a)
		{
			gameObject.SetActive(a);
		}
}

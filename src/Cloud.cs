/*
 * Destroys its cloud object 55 seconds after it starts.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {

	void Start () {
		Destroy(gameObject,55f);
	}
}

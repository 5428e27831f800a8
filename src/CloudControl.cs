/*
 * Spawns a random cloud prefab at this object's x and a random height, drifting right, then waits
 * 8 to 13 whole seconds before the next.
 */
using UnityEngine;

public class CloudControl : MonoBehaviour {
	public Rigidbody2D[] clouds;
	private float timerDown;
	public int minHeight = -8;
	public int maxHeight = 8;
	
	private Rigidbody2D cloudInstance;
	void Update () {
		StartTimer ();
	}
	
	void StartCloud(Rigidbody2D cloud){
		// Integer Random.Range excludes its upper bound, so heights run from minHeight to
		// maxHeight minus one.
		Vector3 newPosition = new Vector3 (transform.position.x,Random.Range(minHeight,maxHeight),transform.position.z);
		cloudInstance = (Rigidbody2D)Instantiate (cloud,newPosition, Quaternion.Euler (new Vector3(0,0,0)));
		cloudInstance.velocity = new Vector2 (1f,0);

	}
	
	void StartTimer(){
		if (timerDown > 0f) {
			timerDown -= Time.deltaTime;
		}
		if (timerDown <= 0f) {
			int cloudRandom = Random.Range(0,clouds.Length);
			StartCloud(clouds[cloudRandom]);
			timerDown = Random.Range(8,14);
		}
	}
	
}

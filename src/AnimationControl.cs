using UnityEngine;

public class AnimationControl : MonoBehaviour {
	public Rigidbody2D dragon;
	Animator anim;
	Vector3 start;

	void Awake () {
		anim = GetComponent<Animator>();
		dragon = GetComponent<Rigidbody2D>();
		start = dragon.transform.position;
		anim.SetTrigger("isFly");
	}

	void Update () {
		MoveDragon();
	}
	
	void MoveDragon(){
        // Past x = -4.2 the leftward flight ends and the dragon sinks at a fixed 1.4 units per
        // second.
        if (dragon.position.x < -4.2f)
        {
            dragon.gravityScale = 1f;
            dragon.velocity = new Vector2(0f, -1.4f);
        }
        else
        {
            dragon.velocity = new Vector2(-5f, 0f);
        }
    }
	void OnDisable (){
		// Puts the dragon back at its start spot, gravity off and still, so the next enable replays the flight.
		dragon.transform.position = start;
		dragon.gravityScale = 0f;
		dragon.velocity = new Vector2(0f, 0f);
	}
}

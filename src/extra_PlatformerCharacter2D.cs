using UnityEngine;

public class extra_PlatformerCharacter2D : MonoBehaviour {

	public float runSpeed = 8f;
	public float jumpForce = 600f;
	[HideInInspector]
	public bool hurt; //set by GameManager while the player blinks after a hit.
	[HideInInspector]
	public Animator anim;

	void Awake ()
	{
		anim = GetComponent<Animator>();
	}

	void FixedUpdate ()
	{
		// A dead or burnt character no longer runs.
		if (anim.GetBool("Dead") || anim.GetBool("Burn"))
			return;
		Rigidbody2D body = GetComponent<Rigidbody2D>();
		body.velocity = new Vector2(runSpeed, body.velocity.y);
		// Jumps on a tap only while standing, when it moves neither up nor down.
		if (Input.GetMouseButtonDown(0) && body.velocity.y == 0)
		{
			body.AddForce(new Vector2(0, jumpForce));
		}
	}
}

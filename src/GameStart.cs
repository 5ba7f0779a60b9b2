/*
 * Once the round starts, this body is released to physics, and it is destroyed three seconds after
 * touching a Teleporter.
 */
using UnityEngine;

public class GameStart : MonoBehaviour {

	public GameController game;

	// Update is called once per frame
	void Update () 
	{
		if(game.start == false)
		{
			rigidbody2D.isKinematic = false;
		}
	}
	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Teleporter")
		{
			Destroy(gameObject,3);
			
		}
	}
}

using UnityEngine;

public class KinematicScript : MonoBehaviour {

	public GameController gameController;
	bool onlyOnce;
	// Use this for initialization
	void Start () {
		onlyOnce = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// onlyOnce limits the animation to playing once, after Play is tapped, even though Update
		// keeps running.
		if(gameController.start == false && onlyOnce == false)
		{
			animation.Play();
			onlyOnce = true;
		}
	}
	void OnTriggerEnter2D(Collider2D other) {
		// Anything with a Rigidbody2D that touches this trigger starts falling.
		if(other.GetComponent<Rigidbody2D>() != null)
		{
			other.rigidbody2D.isKinematic = false;
		}
	}
}

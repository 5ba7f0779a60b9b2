using UnityEngine;

public class Music : MonoBehaviour {
	public GameController cont;
	// Update is called once per frame
	void Update () 
	{
		// Destroys this music object at game over, so it stops with the end of the round.
		if(cont.gameOver == true)
		{
			Destroy(gameObject);
		}
		
	}
}

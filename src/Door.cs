/*
 * Shows the open door while the left button is pressed on a collider tagged Doors, before the game
 * starts and at time scale 1. Releasing the button shows the closed door, as does any other time
 * scale.
 */
using UnityEngine;

public class Door : MonoBehaviour 
{
	public GameObject open; // Open Door
	public GameObject close; // Closed Door
	public GameController gameController;
	public bool closed;
	
	void Update () 
	{
		
		if (Time.timeScale == 1 && gameController.start == false) 
		{
			Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			// A zero-length ray from the cursor's world point finds the collider under the cursor.
			RaycastHit2D hit = Physics2D.Raycast(mousePos, Vector2.zero);
			
			if (hit.collider != null && Input.GetButtonDown ("Fire1")) 
			{
				// If Left Mouse Button Clicking on Door Sprite Open it
				if(hit.collider.tag == "Doors")
				{
					close.SetActive(false);
					open.SetActive(true);
				}
			}
			if (Input.GetButtonUp ("Fire1")) 
			{
				close.SetActive(true);
				open.SetActive(false);
				
			}
		} 
		else if (Time.timeScale != 1) 
		{
			close.SetActive(true);
			open.SetActive(false);
		}
	}
}

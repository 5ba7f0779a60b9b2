/*
 * Tracks one ball's scoring as it falls through moving cups, matching each trigger hit by tag and
 * writing to the shared GameController's score and ball count. An active colour cup tints the ball
 * and picks one colour bonus that later plain cups keep adding. passed links cup hits to the
 * teleporter, and only a Remover hit clears it.
 */
using UnityEngine;

public class BallScript : MonoBehaviour 
{
	/// <summary>
	/// Set by any cup hit; at the teleporter it decides whether the ball is recycled or destroyed.
	/// </summary>
	public bool passed; // Check if ball has passed through a cup
	/// <summary>
	/// Not looked up in this script, so it must be assigned in the Inspector before the first
	/// trigger.
	/// </summary>
	public GameController gameController; // Game Controller Class

	// Extra Skins
	public Sprite sprite;
	public Sprite spritecChip;

	// Active CupScoring
	private bool normal;
	/// <summary>
	/// At most one colour flag is true at a time, since each active cup sets its own and clears the
	/// other five.
	/// </summary>
	private bool green;
	private bool blue;
	private bool orange;
	private bool pink;
	private bool purple;
	private bool red;

	// Use this for initialization
	void Start () 
	{
		// normal is never cleared afterwards, so its 3 points are added on every plain cup
		// alongside any colour bonus.
		normal = true;
		passed = false;
		green = false; 
		blue = false; 
		orange = false; 
		pink = false; 
		purple = false; 
		red = false;
	}

	// Cup Triggers -> Gives Power-ups
	void OnTriggerEnter2D(Collider2D other) 
	{
		// Normal cups
		if (other.tag == "Cup" || other.tag == "CupGreen" || other.tag == "CupBlue" || other.tag == "CupOrange" || other.tag == "CupPink" || other.tag == "CupPurple" || other.tag == "CupRed") {
			passed = true;
			// Every set flag adds: after a blue active cup, each plain cup gives 3 + 12 = 15.
			if (normal == true) {
				gameController.score += 3;
			}
			if (green == true) {
				gameController.score += 6;
			}
			if (blue == true) {
				gameController.score += 12;
			}
			if (orange == true) {
				gameController.score += 18;
			}
			if (pink == true) {
				gameController.score += 24;
			}
			if (purple == true) {
				gameController.score += 30;
			}
			if (red == true) {
				gameController.score += 36;
			}
		}
		
		// Active Cups
		// Green
		if (other.tag == ("CupGreenActive")) {
			// An active cup pays its own bonus alone (6 here, not 3 + 6), then makes this colour
			// the bonus that later plain cups repeat.
			passed = true;
			GetComponent<SpriteRenderer> ().color = new Color32 (90, 201, 75, 255); 
			gameController.score += 6; 
			green = true; 
			blue = false; 
			orange = false; 
			pink = false; 
			purple = false; 
			red = false;
		}
		// Blue
		if (other.tag == "CupBlueActive") {
			passed = true;
			GetComponent<SpriteRenderer> ().color = new Color32 (48, 155, 199, 255);
			gameController.score += 12;
			green = false;
			blue = true;
			orange = false;
			pink = false;
			purple = false;
			red = false;
		}
		// Orange
		if (other.tag == "CupOrangeActive") {
			passed = true;
			GetComponent<SpriteRenderer> ().color = new Color32 (248, 147, 40, 255);
			gameController.score += 18;
			green = false;
			blue = false;
			orange = true;
			pink = false;
			purple = false;
			red = false;
		}
		// Pink
		if (other.tag == "CupPinkActive") {
			passed = true;
			GetComponent<SpriteRenderer> ().color = new Color32 (251, 85, 171, 255);
			gameController.score += 24;
			green = false;
			blue = false;
			orange = false;
			pink = true;
			purple = false;
			red = false;
		}
		// Purple
		if (other.tag == "CupPurpleActive") {
			passed = true;
			GetComponent<SpriteRenderer> ().color = new Color32 (138, 86, 202, 255);
			gameController.score += 30;
			green = false;
			blue = false;
			orange = false;
			pink = false;
			purple = true;
			red = false;
		}
		// Red
		if (other.tag == "CupRedActive") {
			passed = true;
			GetComponent<SpriteRenderer> ().color = new Color32 (212, 62, 62, 255);
			gameController.score += 36;
			green = false;
			blue = false;
			orange = false;
			pink = false;
			purple = false;
			red = true;
		}
		// The Teleporter
		if (other.tag == "Teleporter") {
			// passed is not reset here, so a recycled ball stays counted as passed until it
			// reaches a Remover.
			if (passed == true) {
				// If passed through a cup Teleport back to original position
				rigidbody2D.velocity = new Vector3 (0, 0, 0);
				// Zeroing velocity first stops the ball carrying its fall speed back to the drop
				// point.
				transform.position = new Vector3 (0, 4.27f, -0.2f);
			} else { 
				// If not destroy it and reduce balls by 1
				Destroy (gameObject);
				// Destroy takes effect at the end of the frame, so this line still runs and the
				// count drops once.
				gameController.balls -= 1;
			}
		}
        if (other.tag == "Remover")
        {
            // After this, the next teleporter hit destroys the ball unless another cup is passed
            // first.
            passed = false; // If it falls down below
        }
	}
}

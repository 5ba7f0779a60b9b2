/*
 * Scores the ball the same way as BallScript, with two changes: the GameController is found by tag
 * at Start instead of only being assigned, and the sprite swaps to spritecChip when a cup is
 * passed and back to sprite when a Remover is reached. Plain cups add 3 plus the current colour
 * bonus, active cups tint the ball and set that bonus, and the teleporter recycles a ball that
 * passed or destroys it and lowers the ball count.
 */
using UnityEngine;

public class BallScriptExtra : MonoBehaviour 
{

	/// <summary>
	/// Stays true through teleports; only a Remover hit clears it.
	/// </summary>
	public bool passed; // Check if ball has passed through a cup
	public GameController gameController; // Game Controller Class
	
	// Extra Skins
	public Sprite sprite;
	/// <summary>
	/// Shown from the first cup hit until a Remover hit restores sprite.
	/// </summary>
	public Sprite spritecChip;

	// Active CupScoring
	private bool normal;
	/// <summary>
	/// Each active cup sets its own flag and clears the other five, so at most one colour bonus
	/// applies.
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
		// normal is never set false, so plain cups always pay at least 3.
		normal = true;
		passed = false;
		green = false; 
		blue = false; 
		orange = false; 
		pink = false; 
		purple = false; 
		red = false;
		
		// Automatic Initialization
		GameObject gameControllerObject = GameObject.FindWithTag ("GameController");
		if (gameControllerObject != null) {
			gameController = gameControllerObject.GetComponent<GameController>();
		}
		if (gameController == null) {
			Debug.Log ("Cannot find 'GameController' script");
		}
	}

	// Cup Triggers -> Gives Power-ups
	void OnTriggerEnter2D(Collider2D other) 
	{
		// Normal cups
		if (other.tag == "Cup" || other.tag == "CupGreen" || other.tag == "CupBlue" || other.tag == "CupOrange" || other.tag == "CupPink" || other.tag == "CupPurple" || other.tag == "CupRed") {
			passed = true;
			GetComponent<SpriteRenderer>().sprite = spritecChip;
			// Bonuses stack: with orange set, a plain cup adds 3 + 18 = 21.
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
			// Pays the active bonus alone (6, not 3 + 6) and makes green the bonus for later plain
			// cups.
			passed = true;
			GetComponent<SpriteRenderer> ().color = new Color32 (90, 201, 75, 255); 
			GetComponent<SpriteRenderer>().sprite = spritecChip;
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
			GetComponent<SpriteRenderer>().sprite = spritecChip;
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
			GetComponent<SpriteRenderer>().sprite = spritecChip;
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
			GetComponent<SpriteRenderer>().sprite = spritecChip;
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
			GetComponent<SpriteRenderer>().sprite = spritecChip;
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
			GetComponent<SpriteRenderer>().sprite = spritecChip;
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
			if (passed == true) {
				// If passed through a cup Teleport back to original position
				rigidbody2D.velocity = new Vector3 (0, 0, 0);
				// Returns the ball to its drop point with zero velocity, keeping its sprite, tint
				// and colour bonus.
				transform.position = new Vector3 (0, 4.27f, -0.2f);
			} else { 
				// If not destroy it and reduce balls by 1
				Destroy (gameObject);
				// Runs despite Destroy above, since the object is removed only at the end of the
				// frame.
				gameController.balls -= 1;
			}
		}
        if (other.tag == "Remover")
        {
            // Restores the default sprite but not the tint, which stays until another active cup
            // changes it.
            GetComponent<SpriteRenderer>().sprite = sprite;
            passed = false; // If it falls down below
        }
	}
}

using UnityEngine;

/// <summary>
/// Moves a cup left each frame and plays one sound the first time a ball enters it.
/// </summary>
public class CupMover : MonoBehaviour 
{
	public float moveSpeed; // Move Speed of Cups
	public AudioClip clear;

	private int sfx;
	private bool playSound = true;

	// Use this for initialization
	void Start () 
	{
		// Read once, so a changed sound setting applies to cups spawned later; only 1 plays sound.
		sfx = PlayerPrefs.GetInt ("SFXSounds");
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Re-read every frame so a changed Speed affects cups already on screen.
		moveSpeed = PlayerPrefs.GetFloat ("Speed");
		transform.Translate (Vector3.left * moveSpeed * Time.deltaTime);	
	}

	// Sound on passing through cup.
	void OnTriggerEnter2D(Collider2D other) 
	{
		if (other.tag == "Ball") {
			if (playSound == true) {
                if(sfx == 1)
                {
				    audio.PlayOneShot (clear);
                }
				// Cleared even when sound is off, so a cup never sounds more than once.
				playSound = false;
			}
		}
	}
}

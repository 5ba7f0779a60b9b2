// Handles Which Cup to Spawn.
using UnityEngine;

/// <summary>
/// Every non-ball object entering this trigger is destroyed, and a random cup is spawned in its
/// place only while the game is not over.
/// </summary>
public class DestroySpawnCup : MonoBehaviour 
{
	public GameObject[] cups;
	public GameController gameController;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "Ball")
        {
            if (gameController.gameOver == false)
            {
                Destroy(other.gameObject);
                // Integer Random.Range excludes its upper bound, so any index from 0 to Length - 1
                // can be picked.
                Instantiate(cups[Random.Range(0, cups.Length)], new Vector3(6.24f, -2.07f, -0.25f), Quaternion.identity);
            }
            else
            {
                Destroy(other.gameObject);
            }
        }
        else
        {
            Debug.Log("zOGA");
        }
    }
}

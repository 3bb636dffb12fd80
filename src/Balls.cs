/*
 * Target marble held at a fixed depth each frame. Leaving the areaTabuleiro trigger scores one
 * point for whoever's turn it is, with a sound only on the player's turn, then removes the marble
 * from the game's list and destroys it. Any collision plays the contact sound through the game's
 * shared audio source.
 */
using UnityEngine;

public class Balls : MonoBehaviour
{
	public BolaGudeGame refGame;
	
	public AudioClip scoreAudio;
	public AudioClip ballsTouchingAudio;
	
	private bool hasDestroyed;
	
	void Update ()
	{
		transform.position = new Vector3(transform.position.x,transform.position.y,17.77f);
	}
	
	private void OnTriggerExit(Collider other)
	{
		if(other.name == "areaTabuleiro")
		{
			if(refGame.playerTurn)
			{
				if(!hasDestroyed)
				{
					refGame.PlayAudio(scoreAudio);
					refGame.scorePlayer++;
					hasDestroyed = true;
				}
			}else{
				if(!hasDestroyed)
				{
					refGame.scoreEnemy++;
					hasDestroyed = true;
				}
			}
			
			refGame.listOfBallsInGame.Remove(gameObject);
			Destroy(gameObject);
		}
	}
	
	private void OnCollisionEnter(Collision other)
	{
		refGame.PlayAudio(ballsTouchingAudio);
	}
}

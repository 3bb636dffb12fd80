/*
 * Enemy marble held at a fixed depth each frame; it destroys itself once, on leaving the
 * areaTabuleiro trigger.
 */
using UnityEngine;

public class BallEnemy : MonoBehaviour
{
	public BolaGudeGame refGame;
	
	private bool hasDestroyed;
	
	void Update ()
	{
		transform.position = new Vector3(transform.position.x,transform.position.y,17.77f);
	}
	
	private void OnTriggerExit(Collider other)
	{
		if(other.name == "areaTabuleiro")
		{
			if(!hasDestroyed)
			{
				hasDestroyed = true;
				Destroy(gameObject);
			}
		}
	}
}

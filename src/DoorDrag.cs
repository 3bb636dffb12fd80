/*
 * Door that moves to the player's depth at start and loads the next scene as soon as the moving
 * player, while its arrow child reports a drag, enters its trigger.
 */
using UnityEngine;

public class DoorDrag : Door
{	
	protected override void Start ()
	{
		base.Start ();
		transform.position = new Vector3(transform.position.x, transform.position.y, refPlayer.gameObject.transform.position.z);
	}
	
	
	private void OnTriggerEnter(Collider other) 
	{
		if(other.name == "Player")
		{
			ArrowMoviment arrowMoviment = other.transform.FindChild("arrow_charfinger").GetComponent<ArrowMoviment>();
			
			if(arrowMoviment.isDragingPlayer && refPlayer.isMoving)
			{
				teleportToNextStage();
			}
		}
	}
}

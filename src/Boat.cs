/*
 * Taking the boat has its door teleport the player to the next stage.
 */
using UnityEngine;

public class Boat : InteractiveObjects {

	public Door refDoorBoat;

	public override void takeObject()
	{
		refDoorBoat.SendMessage ("teleportToNextStage");
	}

}

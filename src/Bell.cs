/*
 * Ringing the bell plays its swing and sound, sets the guard looking at it and lets the player
 * pass guards.
 */
using UnityEngine;

public class Bell : InteractiveObjects {

	public Animation bellAnimations;
	public Guard refGuardScript;

	public override void takeObject(){
		redirectionPlayer();
		playAudio(takeAudio[0]);
		bellAnimations.Play("badalo");
		refGuardScript.isLookingBell = true;
		Main.canPassGuards = true;
	}

}

/*
 * Taking this cushion shows the loading screen, plays the cutscene for the current language and
 * empties the player's item list, then hands off to the door.
 */
using UnityEngine;

public class Almofada : InteractiveObjects {

	public Door refDoor;
	public GameObject loading;

	public override void takeObject()
	{
		loading.SetActive(true);
		if(Main.languageId == 0)
			Handheld.PlayFullScreenMovie("Pt/fase05_cena01.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		else
			Handheld.PlayFullScreenMovie("En/fase05_cena01.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		Main.arrayOfItensPlayerHas = new System.Collections.Generic.List<int>();
		// The delay lets the loading screen and movie start before the door teleports the player.
		Invoke ("gotoNextStage",0.2f);
	}
	private void gotoNextStage()
	{
		refDoor.SendMessage("teleportToNextStage");
	}

}

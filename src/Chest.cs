/*
 * When taken, plays the localized take sound if enabled, shows the chest for the current language
 * (id 0 or any other) and re-enables touch buttons 0 to 2.
 */
using UnityEngine;

public class Chest : InteractiveObjects {
	public GameObject refChest;
	public GameObject refChestEn;
	public bool playTakeAudio;
	
	public override void takeObject(){
		if(playTakeAudio)
			playAudio(takeAudio[Main.languageId]);

		if(Main.languageId == 0)
			refChest.SetActive(true);
		else
			refChestEn.SetActive(true);

		Main.canTouchButtonArray[0] = true;
		Main.canTouchButtonArray[1] = true;
		Main.canTouchButtonArray[2] = true;
	}
}

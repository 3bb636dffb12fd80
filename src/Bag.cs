/*
 * The bag hides itself if Main already has it. Taking it shows the bag icon for the screen's
 * aspect ratio, records it and enables the three buttons.
 */
using UnityEngine;

public class Bag : InteractiveObjects {

	public GameObject bagReference, bagMargin;

	public override void init()
	{
		if(Main.hasBag)
			this.gameObject.SetActive (false);
	}

	public override void takeObject()
	{
		if(Main.GetAspectRatio() == "16:9")
			bagMargin.SetActive(true);
		else
			bagReference.SetActive(true);
		Main.hasBag = true;

		this.gameObject.SetActive (false);
		refPlayerScript.gotBag();

		Main.canTouchButtonArray [0] = true;
		Main.canTouchButtonArray [1] = true;
		Main.canTouchButtonArray [2] = true;
	}

}

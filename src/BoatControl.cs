/*
 * Plays a scene where the player, without a disguise, is spotted past x = -2.5. playAudio stops
 * movement, locks the buttons, hides the interface and plays the localized line with a subtitle.
 * Update waits for the clip to end, then sends the player running to patchRun with finishedRunning
 * as the special action. finishedRunning restores the interface and buttons and clears
 * hasBeenSeen, so the scene can trigger again.
 */
using UnityEngine;

public class BoatControl : MonoBehaviour {
	public Door refVase;
	public GameObject refPatch;
	public Player refPlayerScript;
	public AudioSource refAudiSource;
	public AudioClip hasToRunAudio, hasToRunEn;
	public PatchFinding refPatchFinding;
	public GameObject subtitle, refInterface;
	public Door doorToGo;
	public GameObject patchRun;

    private string[] dialogHasToRunString = {"Olha, Birixica! Um garoto de cabelos dourados,\n deve valer uma fortuna no mercado de escravos!", "Look, Tea! A kid with golden hair.\n He’d be worth a fortune on the slave market!"};
	private bool audioIsActive, hasBeenSeen;

	// Use this for initialization
	void Start () {
		refPlayerScript = GameObject.Find ("Player").GetComponent<Player>();
	}
	
	// Update is called once per frame
	void Update () {
		// audioIsActive is set only in playAudio, so this block runs once per line, on the first
		// frame after the clip stops.
		if (audioIsActive) {
			if(!refAudiSource.isPlaying){
				audioIsActive = false;
				refPatchFinding.gotoPoint(patchRun,"special");
				refPlayerScript.specialActionScript = this;
				refPlayerScript.specialActionName = "finishedRunning";
				refPlayerScript.isRunning = true;
				subtitle.SetActive(false);
			}
		}
		if(!Main.isUsingDisguise){
			// hasBeenSeen stops this from firing every frame while the player stays at x ≥ -2.5.
			if(refPlayerScript.gameObject.transform.position.x >= -2.5f && !hasBeenSeen){
			playAudio();
			hasBeenSeen = true;
			}
		}
	}

	// return to normal stuff
	void finishedRunning()
	{
		refInterface.SetActive(true);
		Main.canTouchButtonArray[0] = true;
		Main.canTouchButtonArray[1] = true;
		Main.canTouchButtonArray[2] = true;
		hasBeenSeen = false;
	}

	/// <summary>
	/// Locks the buttons and registers playAudio by name as the player's special action.
	/// </summary>
	void tryToReachVase()
	{
		Main.canTouchButtonArray[0] = false;
		Main.canTouchButtonArray[1] = false;
		Main.canTouchButtonArray[2] = false;

		refPlayerScript.specialActionScript = this;
		refPlayerScript.specialActionName = "playAudio";
	}



	void playAudio()
	{
		// Ends any drag on the player's arrow before movement is stopped.
		refPlayerScript.gameObject.transform.FindChild("arrow_charfinger").gameObject.GetComponent<ArrowMoviment>().SendMessage("finishDrag");
		Main.canTouchButtonArray[0] = false;
		Main.canTouchButtonArray[1] = false;
		Main.canTouchButtonArray[2] = false;

		refPlayerScript.state = "idle";
		refPatchFinding.stopMoviment();
		refInterface.SetActive(false);
		if(Main.languageId == 0)
			refAudiSource.clip = hasToRunAudio;
		else
			refAudiSource.clip = hasToRunEn;

		audioIsActive = true;
		refAudiSource.Play();
		// languageId 0 picks the first clip and string, 1 the second.
		displayText(dialogHasToRunString[Main.languageId]);
	}
	protected void displayText(string textToShow)
	{
		subtitle.SetActive (true);
		subtitle.transform.FindChild ("text").GetComponent<TextMesh>().text = textToShow;
	}
}

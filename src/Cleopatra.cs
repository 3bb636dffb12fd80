/*
 * Runs the perfume hand-over to Cleopatra. activateItem locks the touch buttons, hides the
 * interface and starts the take_perfume animation and sound through waitForAnimation.
 * finishedUsingPerfume then hides the perfume and plays a follow-up dialog. In level 3_1 that
 * happens when Update sees that the main camera's audio source has stopped; in other levels it is
 * scheduled 1.65 seconds later. giveItem adds item 0, shows the interface and bag, ends the
 * conversation and teleports through the door one second later.
 */
using UnityEngine;

public class Cleopatra : ItemReceiver {

	public DialogTree refCleoDialogTree;
	public GameObject refInterface;
	public GameObject refPerfume;
	private Handbag bagRef;
	public Door doorRef;
	public AudioSource audioPerfume;
	/// <summary>
	/// Set when the perfume sequence starts. It keeps waitForAnimation from restarting the
	/// sequence, and in 3_1 it lets Update poll for the audio to end.
	/// </summary>
	private bool isActive = false;
		
	void Start () {
		if(Main.GetAspectRatio() == "16:9")
			bagRef = GameObject.Find("Borda").transform.FindChild("bag").GetComponent<Handbag>();
		else
			bagRef = GameObject.Find("Interface").transform.FindChild("bag").GetComponent<Handbag>();
	}

	void Update(){
		
		if(isActive){
			if(!Camera.main.GetComponent<AudioSource>().isPlaying && Application.loadedLevelName == "3_1"){
				isActive = false;
				finishedUsingPerfume();
			}
		}
	}
	
	public override void activateItem(){
		Main.canTouchButtonArray[0] = false;
		Main.canTouchButtonArray[1] = false;
		Main.canTouchButtonArray[2] = false;

		refInterface.SetActive(false);

		if(Application.loadedLevelName == "3_1")	
			refCleoDialogTree.playDialog(61);
		
		waitForAnimation();
	}

	public void waitForAnimation() {

		if(!isActive) {
			refPerfume.SetActive(true);
			this.GetComponent<Animation>().CrossFade("take_perfume");
			audioPerfume.Play();
			isActive = true;

			// Outside 3_1 no audio is awaited, so the finish uses a fixed 1.65-second delay.
			if(Application.loadedLevelName != "3_1")
				Invoke("finishedUsingPerfume", 1.65f);
		}
	}
	
	private void finishedUsingPerfume() {
		refPerfume.SetActive(false);

		if(Application.loadedLevelName == "3_1") {
			refCleoDialogTree.CanSkipText = true;
			refCleoDialogTree.playDialog(63);
		}
		if(Application.loadedLevelName == "8_1") {
			refCleoDialogTree.CanSkipText = true;
			refCleoDialogTree.playDialog(51);
		}
	}
	
	public void giveItem() {

		Main.arrayOfItensPlayerHas.Add(0);
		Main.itensCatched[0] = true;
		
		refInterface.SetActive(true);
		bagRef.openBag();

		refCleoDialogTree.SendMessage("endedConversation");
		Invoke("nextStage", 1f);
	}
		
	private void nextStage() {
		doorRef.SendMessage("teleportToNextStage");
	}
}

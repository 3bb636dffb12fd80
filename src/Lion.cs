/*
 * Guards a protected area until the lion is killed. Dragging the player past x = -1.4 ends the
 * drag and triggers scare, which plays a roar. The player enters the scared state about one second
 * in, and at 1.6 seconds is forced to run back through refPorta1, with the buttons locked the
 * whole time. goToArea instead paths the player to scarePatch with scare set as the player's
 * special action. Once isEating is set, the lion waits for the eat animation to end. It then plays
 * dead, frees the area, disables its collider, reveals the escape door and records
 * Main.hasKilledLion, and init restores that dead state on load.
 */
using UnityEngine;

public class Lion : InteractiveObjects {
	
	public Animation lionAnimations;
	public Door refPorta1;
	public GameObject lionRef;
	public GameObject scarePatch;
	public GameObject protectedArea;
	public AudioClip scareSound;
	public AudioClip eatingSound;
	public AudioClip dyingSound;
	public AudioSource sfxAudioSource;
	public GameObject escapeDoor;
	private bool isScaring;
	public bool isEating;
	private float timeScaring;
	private float timeEating;
	private bool canScare;
	private ArrowMoviment refArrowMoviment;
	
	public override void init() {
		// The drag state is read every frame from the player's arrow_charfinger child, so that
		// child must exist.
		refArrowMoviment = refPlayer.transform.FindChild("arrow_charfinger").GetComponent<ArrowMoviment>();

		if(Main.hasKilledLion) {
			this.gameObject.GetComponent<Collider>().enabled = false;
			lionAnimations.Play("idle_dead");
			protectedArea.SetActive(false);
			escapeDoor.SetActive(true);
			canScare = false;
		}
		else {
			this.gameObject.GetComponent<Collider>().enabled = true;
			lionAnimations.Play("idle");
			protectedArea.SetActive(true);
			escapeDoor.SetActive(false);
			canScare = true;
		}
	}

	private void goToArea() {
		if(canScare) {
			Camera.main.GetComponent<PatchFinding>().gotoPoint(scarePatch, "special");
			refPlayerScript.isRunning = true;
			refPlayerScript.specialActionName = "scare";
			refPlayerScript.specialActionScript = this;
			canScare = false;
		}
	}
	
	public void scare() {
		isScaring = true;
		playAudio(scareSound);
		lionAnimations.Play("roar");
	}

	public override void complementUpdate() {
		print(Main.canTouchButtonArray[0]);

		if(!Main.hasKilledLion && refArrowMoviment.isDragingPlayer && refPlayerScript.isMoving) {
			if(refPlayer.transform.position.x >= -1.4f) {
				refArrowMoviment.SendMessage("finishDrag");
				scare();
			}
		}
		
		if(isScaring) {
			timeScaring += Time.deltaTime;
			Main.canTouchButtonArray[0] = false;
			Main.canTouchButtonArray[1] = false;
			Main.canTouchButtonArray[2] = false;
			
			// Only frames that land between 1 and 1.1 seconds set the scared state, which is about
			// six frames at 60 fps.
			if(timeScaring >= 1f && timeScaring <= 1.1f) {
				refPlayerScript.state = "scared";
			}
			
			if(timeScaring >= 1.6f) {
				isScaring = false;
				refPorta1.SendMessage("gotoDoor",refPorta1.gameObject);
				timeScaring = 0;
				refPlayerScript.isRunning = true;
				// Re-arming canScare lets goToArea send the player to the scare point again.
				canScare = true;
			}
		}
		
		if(isEating) {
			Main.canTouchButtonArray[0] = false;
			Main.canTouchButtonArray[1] = false;
			Main.canTouchButtonArray[2] = false;
			
			if(!lionAnimations.IsPlaying("eat")) {
				isEating = false;
				lionAnimations.Play("idle_dead");
				protectedArea.SetActive(false);
				this.gameObject.GetComponent<Collider>().enabled = false;
				escapeDoor.SetActive(true);
				Main.hasKilledLion = true;
				Main.canTouchButtonArray[0] = true;
				Main.canTouchButtonArray[1] = true;
				Main.canTouchButtonArray[2] = true;
			}
		}
	}
}

/*
 * Runs the coffin mummy. The first take locks the buttons and walks the player to the coffin with
 * a special action. openCoffin plays the opening. When that animation ends with canScare still
 * set, the mummy scares the player, sets the scared state near one second and at 1.4 seconds
 * forces a run back through refPorta1. The scare then moves into dying, as does a take while the
 * coffin is open. At 1.5 seconds of dying the staff falls and the kill is recorded in Main, and at
 * 3 seconds the mummy hides. After a kill, init hides it and blocks both the scare and the staff.
 */
using UnityEngine;

public class Mummy : InteractiveObjects {
	
	public Animation mummyAnimations;
	public Door refPorta1;
	public GameObject mummyRef;
	public GameObject refStaff;
	public AudioClip openSound;
	public AudioClip scareSound;
	public AudioClip dyingSound;
	public AudioClip staffFallsSound;
	public AudioSource sfxAudioSource;
	private bool isCoffinOpen;
	private bool isScaring;
	private bool isDying;
	private float timeScaring;
	private float timeDying;
	private bool canDropStaff = true;
	private bool canScare = true;
	
	public override void init() {

		if(Main.hasKilledMummy) {
			mummyRef.SetActive(false);
			canDropStaff = false;
			canScare = false;
		}

		mummyAnimations.Play("idle");
	}
	
	public override void take() {
		if(!isCoffinOpen) {
			Main.canTouchButtonArray[0] = false;
			Main.canTouchButtonArray[2] = false;
			Main.canTouchButtonArray[1] = false;
			refPlayerScript.refObjectInteracting = this;
			refPlayerScript.HasSpecialAction = true;
			refPlayerScript.isGoingToCatch = true;
			Camera.main.GetComponent<PatchFinding>().gotoPoint(patchObject, "object");
		}
		else {
			if(!Main.hasKilledMummy)
				playAudio(dyingSound);

			isDying = true;
			isScaring = false;
			canScare = false;
			timeScaring = 0;
			mummyAnimations.Play("dies");
		}
	}
	
	public void openCoffin() {
		playAudio(openSound);
		mummyAnimations.Play("opens");
		isCoffinOpen = true;

		// After the kill there is no scare to wait for, so the buttons are handed back right away.
		if(Main.hasKilledMummy){
			playAudio(openSound);
			Main.canTouchButtonArray[0] = true;
			Main.canTouchButtonArray[1] = true;
			Main.canTouchButtonArray[2] = true;
		}
	}

	public override void complementUpdate() {

		if(isCoffinOpen && !mummyAnimations.IsPlaying("opens") && canScare) {
			playAudio(scareSound);
			mummyAnimations.Play("dies");
			Main.canTouchButtonArray[1] = false;
			isScaring = true;
			canScare = false;
		}
		
		if(isScaring) {
			timeScaring += Time.deltaTime;
			
			if(timeScaring >= 1f && timeScaring <= 1.1f) {
				refPlayerScript.state = "scared";
			}
			
			if(timeScaring >= 1.4f) {
				isScaring = false;
				refPorta1.SendMessage("gotoDoor",refPorta1.gameObject);
				timeScaring = 0;
				isCoffinOpen = false;
				refPlayerScript.isRunning = true;
				isDying = true;
			}
		}
		
		if(isDying) {
			timeDying += Time.deltaTime;
			// Buttons 0 and 2 reopen during the death, but button 1 stays as the scare left it.
			Main.canTouchButtonArray[0] = true;
			Main.canTouchButtonArray[2] = true;
			
			if(timeDying >= 1.5f && canDropStaff) {
				refStaff.SetActive(true);
				playAudio(staffFallsSound);
				refStaff.GetComponent<Animator>().Play("cajado");
				canDropStaff = false;
				Main.hasKilledMummy = true;
				Main.hasDroppedStaff = true;
			}
			
			if(timeDying >= 3f) {
				timeDying = 0;
				isDying = false;
				mummyRef.SetActive(false);
			}
		}
	}
}

/*
 * When taken, the horse plays its run animation and swaps the player for a mounted model. It then
 * slides along x until the door teleports to the next stage one second later. init keeps only the
 * object named Cavalo_inva when Main.isInva is set, and only the others otherwise. It allows
 * taking once item 14 is caught.
 */
using UnityEngine;

public class Horse : InteractiveObjects {

	public Door refDoor;
	public InteractiveMenu refMenuHorse;
	public GameObject refPlayerGO;
	public Animation refAnimationHorse;
	public GameObject refPlayerOnHorseGO;
	private bool isRunning;
	private float velocityX = 0.2f;
	
	public override void init() {
		if(Main.isInva) {
			if(this.name != "Cavalo_inva")
				this.gameObject.SetActive(false);
		}
		else {
			if(this.name == "Cavalo_inva")
				this.gameObject.SetActive(false);
		}

		refPlayerGO = GameObject.Find("Player");

		if(Main.itensCatched[14]) {
			refMenuHorse.canTake = true;
		}
	}

	public override void complementUpdate() {
		if(isRunning) 
			transform.position = new Vector3(transform.position.x + velocityX *
			                                 Time.deltaTime * Main.desiredFramerate, transform.position.y, transform.position.z);
	}
	
	public override void takeObject() {
		refAnimationHorse.Play("run");
		refPlayerGO.SetActive(false);
		refPlayerOnHorseGO.SetActive(true);
		isRunning = true;
		Invoke("gotoNextStage", 1f);
	}
	
	private void gotoNextStage(){
		refDoor.SendMessage("teleportToNextStage");
	}
}

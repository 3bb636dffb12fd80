/*
 * Acts as one stepping stone in the hippo minigame and shares its state with the parent
 * miniGameHippo. gotoHippo sets the target position and current hippo and flags walking. On
 * arrival, a steppable hippo records itself as current and last; hippo 11 on the way going, or
 * hippo 1 on the way back, finishes the stage. An unsteppable hippo sends the player back to the
 * last hippo. It also plays the attack animation, which Update returns to idle after 1.46 seconds.
 */
using UnityEngine;

public class Hippo : MonoBehaviour {

	public int hippoId;
	public GameObject refPatchOfHippo;
	public int[] idsOfHipposWayGoing;
	public int[] idsOfHipposWayReturning;
	public Animation hippoAnimation;
	
	public Transform posOfThisHippo;
	private miniGameHippo refMiniGameHippo;
	private float attackingTime;
	private bool isAttacking;
	public bool canStepOnHippo = true;

	void Start () {
		// The parent object must carry miniGameHippo, because all shared state is read and written
		// through it.
		refMiniGameHippo = transform.parent.GetComponent<miniGameHippo>();
	}

	void Update () {
		if(isAttacking) {
			attackingTime += Time.deltaTime;

			if(attackingTime >= 1.46f) {
				
				hippoAnimation.Play("idle");
				
				isAttacking = false;
				attackingTime = 0;
			}
		}
	}
	
	/// <summary>
	/// Ignores taps while walking, and moves only if the current hippo is among this hippo's
	/// neighbours on the way going or, on the return trip, returning.
	/// </summary>
	private void pressedHippo() {

		if(refMiniGameHippo.isWalking)
			return;

		// The neighbour list depends on direction, so the same hippo can be reachable going but
		// not returning.
		int[] idsOfHipposWay = refMiniGameHippo.isGoing ? idsOfHipposWayGoing : idsOfHipposWayReturning;
		for(int i = 0; i < idsOfHipposWay.Length; i++) {
			if(verifyIfCanGoToHippo(idsOfHipposWay[i])) {
				gotoHippo();
				break;
			}
		}
	}

	private void gotoHippo() {
		refMiniGameHippo.refPlayerScript.rotateToObject(posOfThisHippo);
		refMiniGameHippo.posHippo = posOfThisHippo;
		refMiniGameHippo.currentHippo = this;
		refMiniGameHippo.isWalking = true;

		print("TO FODENDO ESQUEMA");
	}

	private void returnToHippo() {
		// The last hippo's stand point is found by name, so the scene needs an object named
		// posHippo followed by its id, for example posHippo3.
		Transform posLastHippo = GameObject.Find("posHippo" + refMiniGameHippo.lastHippo.hippoId).transform;
		refMiniGameHippo.refPlayerScript.rotateToObject(posLastHippo);
		refMiniGameHippo.posHippo = posLastHippo;
		refMiniGameHippo.currentHippo = refMiniGameHippo.lastHippo;
		refMiniGameHippo.isWalking = true;

		print("COMECEI A voltar " + refMiniGameHippo.posHippo.name);
		print(refMiniGameHippo.isWalking);
	}

	private bool verifyIfCanGoToHippo(int checkId) {
		if(checkId == refMiniGameHippo.currentHippoId)
			return true;

		return false;
	}

	private void arrivedOnHippo() {
		if(canStepOnHippo) {
			refMiniGameHippo.playAudio(refMiniGameHippo.sfxStepOnHippo);
			refMiniGameHippo.currentHippoId = hippoId;
			refMiniGameHippo.lastHippo = this;
			
			if(refMiniGameHippo.isGoing) {
				if(hippoId == 11) {
					refMiniGameHippo.gotoNextStage();
				}
			} 
			else {
				if(hippoId == 1)
					refMiniGameHippo.gotoNextStage();
			}
		}
		else {
			// Both calls run after 0.2 seconds, so the retreat walk and the attack start together.
			Invoke("returnToHippo", 0.2f);
			Invoke("beginAttack", 0.2f);
		}
	}


	private void beginAttack() {
	
		isAttacking = true;
		hippoAnimation.Play("attack");
		refMiniGameHippo.playAudio(refMiniGameHippo.sfxHippoAttack);
	}
}

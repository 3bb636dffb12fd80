using UnityEngine;

/// <summary>
/// Parent of the Hippo objects: the hero crosses the river stepping from hippo to hippo, on the way
/// there in "2_2go" and back in "2_2back".
/// </summary>
public class miniGameHippo : MonoBehaviour {

	public bool isWalking;
	public Player refPlayerScript;
	public Transform posHippo;
	public Hippo currentHippo;
	public int currentHippoId;
	public Hippo lastHippo;
	public bool isGoing;
	public AudioClip sfxStepOnHippo;
	public AudioClip sfxHippoAttack;
	public AudioSource refAudioSource;
	public Door refDoor;
	public Transform initialPosition;
	public string initialRotationString = "right";

	void Start () {
		refPlayerScript = GameObject.Find("Player").GetComponent<Player>();
		isGoing = Application.loadedLevelName == "2_2go";
		refPlayerScript.returnToInitialPositionOnHippoGame(initialPosition.position, initialRotationString, initialPosition.localEulerAngles);
	}

	void Update () {
		if(!isWalking) return;

		// The hero walks at its own speed; z stays as it is.
		Vector3 playerPos = refPlayerScript.transform.position;
		Vector3 diff = new Vector3(posHippo.position.x - playerPos.x, posHippo.position.y - playerPos.y, 0);
		float step = refPlayerScript.defautVelocityX * Time.deltaTime * Main.desiredFramerate;
		if(diff.magnitude <= step) {
			refPlayerScript.transform.position = new Vector3(posHippo.position.x, posHippo.position.y, playerPos.z);
			isWalking = false;
			currentHippo.SendMessage("arrivedOnHippo");
		} else {
			refPlayerScript.transform.position = playerPos + diff.normalized * step;
		}
	}

	public void playAudio(AudioClip clip) {
		refAudioSource.clip = clip;
		refAudioSource.Play();
	}

	public void gotoNextStage() {
		refDoor.SendMessage("teleportToNextStage");
	}
}

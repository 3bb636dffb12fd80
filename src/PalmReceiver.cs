/*
 * Runs the mirror puzzle that burns the boat. Using the item shows the mirror and sunlight; 1.1
 * seconds later the mirror light appears with the buttons locked, and 1.1 seconds after that the
 * arrows and mirror control turn on. Each frame while adjusting, a touch drag or scroll tilts the
 * mirror's x angle by 0.25 degrees, clamps it, and moves the beam's end to the height of the
 * mirror's first child. Holding that height between 2.1 and 2.35 for 0.5 seconds fires
 * activateFlames, which unlocks the buttons, stops the control, ignites the flame and plays the
 * explosion. The boat sinks 1.5 seconds later, and after another 4.05 seconds the scene is cleared
 * and the door teleports onward.
 */
using UnityEngine;

public class PalmReceiver : ItemReceiver {

	public Animation refBoatAnimation;
	public GameObject mirror;
	public GameObject LightSun;
	public GameObject LightMirror;
	public GameObject masks;
	public GameObject[] mirrorGameArrows;
	private bool isAjustingMirror;
	public GameObject flame;
	private int screenHeigth;
	private int screenWidth;
	public AudioSource explosionAudio;
	/// <summary>
	/// Angles wrap within 0 to 360, so 335 stands for -25. The clamps use minMirrorRotation and 25 +
	/// 275 = 300.
	/// </summary>
	private float maxMirrorRotation = 25;
	private float minMirrorRotation = 335;
	public Door refPorta;

	void Start () {
		// The masks appear 1.5 seconds after load, whatever the state of the puzzle.
		Invoke("turnOnMask", 1.5f);
		screenHeigth = Screen.height;
		screenWidth = Screen.width;
	}
	
	void Update () {
		if(isAjustingMirror) 
			ControlMirrorPosition();
	}
	
	public override void activateItem() {
		mirror.SetActive(true);
		LightSun.SetActive(true);
		Invoke("activateLightMirror", 1.1f);
	}

	private void activateLightMirror() {
		LightMirror.SetActive(true);
		Invoke("activateMirrorGame", 1.1f);
		Main.canTouchButtonArray[0] = false;
		Main.canTouchButtonArray[1] = false;
		Main.canTouchButtonArray[2] = false;
	}

	private void activateFlames() {
		Main.canTouchButtonArray[0] = true;
		Main.canTouchButtonArray[1] = true;
		Main.canTouchButtonArray[2] = true;
		isAjustingMirror = false;
		SetArrowsActive(false);
		// Later in-range frames queue extra calls, so cancelling them here makes the flames start
		// only once.
		CancelInvoke("activateFlames");
		flame.SetActive(true);
		explosionAudio.Play();
		refBoatAnimation.Play("idle");
		Invoke("sinkShip", 1.5f);
	}

	private void sinkShip() {
		refBoatAnimation.Play("sinking");
		Invoke("finishStage", 4.05f);
	}

	private void finishStage() {
		masks.SetActive(false);
		refBoatAnimation.gameObject.SetActive(false);
		LightMirror.SetActive(false);
		LightSun.SetActive(false);
		refPorta.SendMessage("teleportToNextStage");
	}

	private void turnOnMask() {
		masks.SetActive(true);
	}
	
	private void activateMirrorGame() {
		SetArrowsActive(true);
		isAjustingMirror = true;
	}

	private void SetArrowsActive(bool value) {
		foreach(GameObject ga in mirrorGameArrows)
			ga.SetActive(value);
	}

	private void ControlMirrorPosition(){
		if(Main.isOnTouchDevice()){
			if(Input.touchCount > 0){
				Touch touch = Input.GetTouch(0);
				if(touch.phase == TouchPhase.Moved){
					DefineMirrorPosition(touch.deltaPosition.y);
				}
			}
		}
		else{
			DefineMirrorPosition(Input.mouseScrollDelta.y);
		}
	}

	private void DefineMirrorPosition(float mouseLastPos){
		if(mouseLastPos > 0){
			// Scrolling up lowers x. For example, 335 becomes 334.75, which lies between 300 and
			// 335, so it is set back to 335; 0 wraps to 359.75 and passes freely.
			mirror.transform.localEulerAngles = new Vector3(mirror.transform.localEulerAngles.x - 0.25f, mirror.transform.localEulerAngles.y, mirror.transform.localEulerAngles.z);
			if(mirror.transform.localEulerAngles.x < minMirrorRotation){
				if(mirror.transform.localEulerAngles.x > maxMirrorRotation + 275){
					mirror.transform.localEulerAngles = new Vector3(minMirrorRotation, mirror.transform.localEulerAngles.y, mirror.transform.localEulerAngles.z);
				}
			}
		}
		if(mouseLastPos < 0){
			mirror.transform.localEulerAngles = new Vector3(mirror.transform.localEulerAngles.x + 0.25f, mirror.transform.localEulerAngles.y, mirror.transform.localEulerAngles.z);
			// Scrolling down raises x. For example, 25.25 lies between 25 and 300 and is set back
			// to 25, while angles above 300 on the negative side are left alone.
			if(mirror.transform.localEulerAngles.x < maxMirrorRotation + 275){
				if(mirror.transform.localEulerAngles.x > maxMirrorRotation){
					mirror.transform.localEulerAngles = new Vector3(maxMirrorRotation, mirror.transform.localEulerAngles.y, mirror.transform.localEulerAngles.z);
				}
			}
		}
		float yPos = mirror.transform.GetChild(0).position.y;
		// Index 1 is the beam's far end. Its x and z stay fixed, so only its height follows the
		// mirror.
		LightMirror.GetComponent<LineRenderer>().SetPosition(1, new Vector3(4.41f, yPos, -5.32f));
		// Each in-range frame queues another call, and any frame outside the range cancels them
		// all, so the beam must stay in range for the full 0.5 seconds.
		if(yPos >= 2.1f && yPos <= 2.35f){
			Invoke("activateFlames", 0.5f);
		}
		else{
			CancelInvoke("activateFlames");
		}
	}
}

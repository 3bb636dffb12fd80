/*
 * Drives two guards that catch the player crossing x = 3 while they are not looking at the bell.
 * When that happens, the touch buttons lock and pathfinding restarts from pathOrigin. The player
 * is then run to patchToRunTo with an alert sound, and the buttons unlock once the player stops
 * moving. While isLookingBell is set, the guards turn 30 degrees for up to 10 seconds and then
 * reset Main.canPassGuards. Reaching x = 3.5 during that time sets passedGuards, and nothing in
 * this class clears it, so the chase stays off.
 */
using UnityEngine;

public class Guard : MonoBehaviour {

	public AudioClip soundSawPlayer;
	public PatchFinding refPatchFinding;
	public GameObject patchToRunTo;
	public AudioSource refAudioSorce;
	public GameObject refPlayerGO;
	private float timeLooking;
	private const float maxTimeLooking = 10f;
	public bool isLookingBell;
	public GameObject guard1;
	public GameObject guard2;
	public GameObject pathOrigin;
	private bool passedGuards;
	private bool isPlayerRunning;
	/// <summary>
	/// Latches the chase so it fires once per crossing. It re-arms only after the player returns to
	/// x &lt;= 0.
	/// </summary>
	private bool canRecalculateOrigin = true;

	void Start () {
			refPlayerGO = GameObject.Find("Player");
	}
	
	void Update () {

		if(!isLookingBell) {

			guard1.transform.localEulerAngles = new Vector3(0, 0, 0);
			guard2.transform.localEulerAngles = new Vector3(0, 0, 0);

			if(refPlayerGO.transform.position.x >= 3 && canRecalculateOrigin && !passedGuards) {
				Main.canTouchButtonArray[0] = false;
				Main.canTouchButtonArray[1] = false;
				Main.canTouchButtonArray[2] = false;

				refPatchFinding.restart();
				refPatchFinding.patchOrigin = pathOrigin;
				refPlayerGO.GetComponent<Player>().isRunning = true;
				refPlayerGO.GetComponent<Player>().refObjectInteracting = null;
				refPatchFinding.gotoPoint(patchToRunTo, "other");
				refAudioSorce.clip = soundSawPlayer;
				refAudioSorce.Play();
				
				canRecalculateOrigin = false;
				isPlayerRunning = true;
			}
			else if(refPlayerGO.transform.position.x <= 0 && !canRecalculateOrigin)
				canRecalculateOrigin = true;
		}
		else if(isLookingBell) {
			guard1.transform.localEulerAngles = new Vector3(0, 30, 0);
			guard2.transform.localEulerAngles = new Vector3(0, 30, 0);
			timeLooking += Time.deltaTime;

			// The bell distraction ends after 10 seconds of accumulated time, which is about 600
			// frames at 60 fps.
			if(timeLooking >= maxTimeLooking) {
				timeLooking = 0;
				isLookingBell = false;
				Main.canPassGuards = false;
			}

			if(refPlayerGO.transform.position.x >= 3.5f) {
				passedGuards = true;
			}
		}

		if(isPlayerRunning && !refPlayerGO.GetComponent<Player>().isMoving) {
			isPlayerRunning = false;

			Main.canTouchButtonArray[0] = true;
			Main.canTouchButtonArray[1] = true;
			Main.canTouchButtonArray[2] = true;
		}
	}
}

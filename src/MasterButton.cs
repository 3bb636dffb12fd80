using UnityEngine;

/// <summary>
/// Answers presses on the listed colliders by sending methodToCall to scriptToCall, with the pressed
/// object as the value, while its slot of Main.canTouchButtonArray is set.
/// </summary>
public class MasterButton : MonoBehaviour {

	public string[] arrayOfButtonsToCheck = new string[0];
	public MonoBehaviour scriptToCall;
	public string methodToCall;
	/// <summary>
	/// The slot of Main.canTouchButtonArray that must be set for a press to count.
	/// </summary>
	public int idButtonArray;

	/// <summary>
	/// A press in this frame: one touch began, or the mouse button went down; touchPos is where.
	/// </summary>
	public static bool hasPressed(out Vector3 touchPos) {
		if(Main.isOnTouchDevice()) {
			touchPos = Input.touchCount == 1 ? (Vector3)Input.GetTouch(0).position : Vector3.zero;
			return Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began;
		}
		touchPos = Input.mousePosition;
		return Input.GetMouseButtonDown(0);
	}

	void Update () {
		Vector3 touchPos;
		if(!hasPressed(out touchPos) || !Main.canTouchButtonArray[idButtonArray]) return;

		RaycastHit hit;
		if(Physics.Raycast(Camera.main.ScreenPointToRay(touchPos), out hit)) {
			verifyIfButtonIsPressed(hit.collider.name, hit.collider.gameObject);
		}
	}

	public virtual void verifyIfButtonIsPressed(string colliderName, GameObject hitRef) {
		for(int i = 0; i < arrayOfButtonsToCheck.Length; i++) {
			if(colliderName == arrayOfButtonsToCheck[i]) {
				scriptToCall.SendMessage(methodToCall, hitRef);
				return;
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// On the hero's child "arrow_charfinger": pressing the arrow and moving drags the hero over the
/// free tiles under the pointer until the press ends.
/// </summary>
public class ArrowMoviment : MonoBehaviour {

	public bool isDragingPlayer;

	private Player refPlayerScript;
	private PatchFinding refPatchFinding;
	private Patchs lastPatch;

	void Start () {
		refPlayerScript = transform.parent.GetComponent<Player>();
		refPatchFinding = Camera.main.GetComponent<PatchFinding>();
	}

	void Update () {
		bool pressed, released;
		Vector3 touchPos;
		if(Main.isOnTouchDevice()) {
			if(Input.touchCount != 1) return;
			pressed = Input.GetTouch(0).phase == TouchPhase.Began;
			released = Input.GetTouch(0).phase == TouchPhase.Ended;
			touchPos = Input.GetTouch(0).position;
		} else {
			pressed = Input.GetMouseButtonDown(0);
			released = !Input.GetMouseButton(0);
			touchPos = Input.mousePosition;
		}

		RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(touchPos));
		if(pressed && hits.Length > 0 && hits[0].collider.gameObject == gameObject) {
			isDragingPlayer = true;
			refPlayerScript.isMovingFromDrag = true;
			lastPatch = null;
		}

		if(!isDragingPlayer) return;
		if(released) {
			finishDrag();
			return;
		}

		// The hero follows the free tile under the pointer, sent only when that tile changes: the press
		// only remembers the tile under the arrow.
		foreach(RaycastHit hit in hits) {
			Patchs patchUnder = hit.collider.GetComponent<Patchs>();
			if(patchUnder == null) continue;
			if(patchUnder.value == 0 && patchUnder != lastPatch) {
				lastPatch = patchUnder;
				if(!pressed) refPatchFinding.gotoPoint(patchUnder.gameObject, "other");
			}
			break;
		}
	}

	private void finishDrag() {
		isDragingPlayer = false;
		refPlayerScript.isMovingFromDrag = false;
	}
}

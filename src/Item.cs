/*
 * Lets the player drag this item with one touch or the left mouse button and drop it on a receiver
 * that accepts it. A press casts a ray under the pointer. If it hits a collider with this object's
 * name while slot 2 of Main.canTouchButtonArray is open, slots 0 to 2 close, Main.isUsingItem is
 * set, and the item follows the pointer each frame. Trigger callbacks track whether the item is
 * over an ItemReceiver that lists itemId. On release the item is either handed to Player with that
 * receiver and hidden, or snapped back to initialPosition, with slots 0 to 2 reopened half a
 * second later.
 */
using UnityEngine;

public class Item : MonoBehaviour {

	public int itemId;
	public Transform refrotation;
	private bool candrag;

	public Vector3 initialPosition;

	private bool isOnRightPlace;
	private GameObject rightCollider;

	private Player refPlayer;
	private PatchFinding refPatchFinding;
	/// <summary>
	/// Stays true from the press until the first frame after release, so the drop is handled only
	/// once.
	/// </summary>
	private bool hasClicked = false;
	
	
	private float timeToLetInteract;
	private bool hasFinishedDragging;
	private ItemReceiver refItemReceiver;
	
	// Use this for initialization
	void Start () {
		refPlayer = GameObject.Find ("Player").GetComponent<Player>();
		refPatchFinding = Camera.main.GetComponent<PatchFinding>();
	}
	
	// Update is called once per frame
	void Update () {	
		// Presses and releases count only while exactly one finger touches, so a multi-touch frame
		// neither starts nor ends a drag.
		if(Main.isOnTouchDevice()){
			if(Input.touchCount == 1){	
				if(Input.GetTouch(0).phase == TouchPhase.Began){
					checkTouch(Input.GetTouch(0).position);
				}
			}

			if(Input.touchCount == 1){	
				if(Input.GetTouch(0).phase == TouchPhase.Ended){
					candrag = false;

				}
			}
		}else{
			if (Input.GetMouseButtonDown (0)) { 
				checkTouch(Input.mousePosition);
			}
			
			if (Input.GetMouseButtonUp (0)) {
				candrag = false;
				
			}
		}

		
		if (candrag) { 
			dragItem();
		} else if(hasClicked){
			if(isOnRightPlace){
				// This path leaves Main.isUsingItem set and the touch slots closed; deliverItem
				// below reopens them.
				refPlayer.putItemInRightPlace(this,refItemReceiver);
				GetComponent<Renderer>().enabled = false;
				GetComponent<Collider>().enabled = false;
				rightCollider = null;
				isOnRightPlace = false;

				// The parent of this object must carry a Handbag component.
				transform.parent.GetComponent<Handbag>().openBag();
				transform.position = initialPosition;

				hasClicked = false;

			}else{
				transform.position = initialPosition;
				Main.isUsingItem = false;

				rightCollider = null;
				hasClicked = false;
				hasFinishedDragging = true;
			}
		}

		if(hasFinishedDragging){
			timeToLetInteract += Time.deltaTime;

			// At 30 frames per second this wait lasts about 15 frames.
			if(timeToLetInteract >= 0.5f){

				Main.canTouchButtonArray[0] = true;
				Main.canTouchButtonArray[1] = true;
				Main.canTouchButtonArray[2] = true;
				hasFinishedDragging = false;
				timeToLetInteract = 0;
			}
		}
	}


	void dragItem(){
		Vector3 worldpoint = new Vector3(0,0,0);

		if(Main.isOnTouchDevice()){

			if(Input.touchCount == 1){		
				// With other than one touch the point stays at the origin, so the item moves to
				// (0,0,-8).
				worldpoint = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			}

		}else{
			worldpoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		}

		transform.position = new Vector3(worldpoint.x,worldpoint.y,-8);
	}

	void checkTouch(Vector3 wp){
		Ray ray = Camera.main.ScreenPointToRay (wp);

		RaycastHit hit;
		
		if (Physics.Raycast (ray,out hit)) {
			
			// Any collider with the same name counts, not only this object's own.
			if(hit.collider.name == this.name && Main.canTouchButtonArray[2]){
				Main.canTouchButtonArray[0] = false;
				Main.canTouchButtonArray[1] = false;
				Main.canTouchButtonArray[2] = false;
				candrag = true;
				hasClicked = true;
				Main.isUsingItem = true;
			}
		}
	}

	void OnTriggerEnter(Collider other){
		if(other.GetComponent<ItemReceiver>()){
			for(int i = 0;i < other.GetComponent<ItemReceiver>().idOfItemToReceive.Length;i++){
				if(other.GetComponent<ItemReceiver>().idOfItemToReceive[i] == this.itemId){
					refItemReceiver = other.GetComponent<ItemReceiver>();
					isOnRightPlace = true;
					refrotation = refItemReceiver.directionToLook;
					rightCollider = other.gameObject;
				}
			}
		}
	}

	void OnTriggerExit(Collider other){
		// Leaving some other trigger changes nothing; rightCollider itself is cleared only on
		// release.
		if(rightCollider && rightCollider == other.gameObject){
			refItemReceiver = null;
			isOnRightPlace = false;
		}
	}


	public void deliverItem(){
		Main.canTouchButtonArray[0] = true;
		Main.canTouchButtonArray[1] = true;
		Main.canTouchButtonArray[2] = true;

		Main.isUsingItem = false;
	}
}

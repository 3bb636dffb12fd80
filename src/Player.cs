/*
 * Moves the player character through a scene along paths of patches and carries out whatever it
 * was sent to do on arrival. Start restores the saved position, scale and facing from Main, swaps
 * materials in some levels and locates the interface objects. It keeps the three touch buttons
 * locked until the loading screen hides. Each Update then steps the character toward the first
 * Patchs in `way`, turns the model, and on reaching the last patch acts on the one target left
 * set: catch an object, talk, deliver an item, run a special action or take a door. Catching, bag
 * search and delivery run over several frames through flags and timers, and controlAnimation plays
 * the clip named by `state`.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour{
	public AudioClip[] deixaPraLaAudio;
	
	public bool isMoving;
	/// <summary>
	/// When true, movePlayer works out velocities and facing for the current target patch once and
	/// then clears it. It is set again each time an intermediate patch is reached.
	/// </summary>
	public bool canCalculateVelocity;
	/// <summary>
	/// Path of Patchs nodes. movePlayer always targets index 0 and removes it on arrival only while
	/// more than one remains. The last node is dropped by replacing the whole list.
	/// </summary>
	public ArrayList way;
	public PatchFinding refPatchFinding;
	public GameObject posPatch;
	public InteractiveObjects refObjectInteracting;
	public InteractiveCharacters refCharacterInteracting;
	public float directionToSpeakWithChar;
	/// <summary>
	/// Seconds the catch state is held before the object is taken. It becomes 0.5 once an object
	/// named "rope" is being caught.
	/// </summary>
	public float maxTimeCatch = 1;
	public bool goingToDoor;
	public string idLevelToLoadFromDoor;
	public bool isGoingToCatch;
	public Vector3 playerRotationAni;
	public Item refItem;

	public GameObject playerModel;
	public bool isRunning;
	/// <summary>
	/// Clip name for controlAnimation. "idle", "walk" and "run" get bagString appended; any other
	/// value is played as written.
	/// </summary>
	public string state = "idle";
	public Animation playerAnimation;

	public LipSync refLipSync;
	public bool HasSpecialAction;

	public AudioClip[] cantCatchAudio;

	public GameObject[] modelItens;

	public MonoBehaviour specialActionScript;
	public string specialActionName;
	public GameObject playerNormal;

	//Script Principal
	private float velocityX;
	private float velocityY;
	/// <summary>
	/// Step per frame at Main.desiredFramerate, because movement is multiplied by
	/// Time.deltaTime*desiredFramerate. Example: if a frame lasts exactly 1/desiredFramerate, x
	/// moves 0.05 when walking and 0.075 when running (velocityRun 1.5).
	/// </summary>
	public float defautVelocityX = 0.05f;
	public float defautVelocityY = 0.05f;
	
	private float velocityScale;
	public float defautVelocityScale = 0.005f;
	
	private float heigthBonus;
	private float widthBonus;
	
	//Catching
	private bool isCatching;
	private float timeCatch;
	
	//Delivering
	private bool isDelivering;
	private float timeDeliver = 0;
	private float maxTimeDeliver = 0.5f;

	//Rotation Variables
	private Vector3 rotationRight = new Vector3(0, 90, 0);
	private Vector3 rotationLeft = new Vector3(0, 270, 0);
	/// <summary>
	/// 360 is the same heading as 0; the yaw is only ever used through LerpAngle, which wraps.
	/// </summary>
	private Vector3 rotationUp = new Vector3(0, 360, 0);
	private Vector3 rotationDown = new Vector3(0, 180, 0);
	
	private Vector3 rotationUpRight = new Vector3(0, 45, 0);
	private Vector3 rotationUpLeft = new Vector3(0, 315, 0);
	private Vector3 rotationDownRigth = new Vector3(0, 135, 0);
	private Vector3 rotationDownLeft = new Vector3(0, 225, 0);

	private Vector3 actualRotation = new Vector3(0, 90, 0);
	private Vector3 auxFinalRotation;
	private int scaleMultiplier = 1;

	//Player Rotation
	private string stringPlayerDirection;
	private int intPlayerDirection;

	private bool canRotate;
	private float timeRotating;
	private float maxTimeToRotate = 0.15f;
	private float velocityRotation;
	private int playerRotationId;
	
	private int clockwiseModifierX;
	private int clockwiseModifierY;
	private int clockwiseModifierZ;

	private string finalPlayerRotationString;
	private bool isClockWise;

	/// <summary>
	/// Names follow the horizontal+vertical concatenation built in movePlayer and rotateToObject,
	/// so "rightUp" rather than "upRight".
	/// </summary>
	private string[] rotationOrder = new string[8]{"right", "rightUp", "Up", "leftUp", "left", "leftDown", "Down", "rightDown"};
	private float auxDistanceBetweenRotations;

	private float zRotationVelocity;

	private int finalPlayerRotationId = -1;

	public string playerRotationString = "right";

	/// <summary>
	/// Reset to 1 or 1.5 each Update from isRunning; it scales position but not the scale change.
	/// </summary>
	private float velocityRun = 1f;

	//Look
	private Transform pointToLook;
	private bool isLooking;

	//Bag
	private bool isSearching;
	private int idItemModel;
	private float timeSearching = 0;
	
	//Targets
	private ItemReceiver refItemReceiver;
	
	//Next Point
	public Patchs nextPatch;
	
	private GameObject refLoading;
	
	private ArrowMoviment refArrow;

	private GameObject refBagGO;

	/// <summary>
	/// Suffix added to idle/walk/run clip names: "_std" normally, "_bag" once the bag is owned.
	/// </summary>
	private string bagString = "_std";

	private bool canSpin = false;
	/// <summary>
	/// Spin speed grows by ACC_SPIN every frame while canSpin is set. Example: after 10 frames it
	/// is 5 + 10*2.5 = 30.
	/// </summary>
	private float velocitySpin = 5f;
	private const float ACC_SPIN = 2.5f;

	/// <summary>
	/// Last clip handed to Play, so controlAnimation restarts a clip only when the wanted name
	/// changes.
	/// </summary>
	private string lastState = string.Empty; 

	/// <summary>
	/// Lets the first Update after the loading screen hides run DefineNewPointToGo and unlock the
	/// buttons exactly once.
	/// </summary>
	private bool initialized = false;

	//Drag
	public bool isMovingFromDrag;

	public Material doubleSidedMaterial;

	void Start(){

		// The disguise flag is cleared on entering "2_1" before saveGame below, so the save
		// already holds it off.
		if (Application.loadedLevelName == "2_1" && Main.isUsingDisguise) {
			Main.isUsingDisguise = false;
		} 

		Main.saveGame();

		if(Application.loadedLevelName == "1_2") {
			if(!Main.isInva) {
				playerModel.transform.FindChild("gustavinho:gustavinho_ncl1_1").gameObject.GetComponent<Renderer>().material = doubleSidedMaterial;
			} else {
				playerModel.transform.FindChild("Inva:Inva_ncl1_1").gameObject.GetComponent<Renderer>().material = doubleSidedMaterial;
			}
		}

		refLoading = GameObject.Find ("Interface").transform.FindChild ("loading").gameObject;
		refArrow = gameObject.transform.FindChild("arrow_charfinger").gameObject.GetComponent<ArrowMoviment>();
		
		if (Main.GetAspectRatio () == "16:9") {
			refBagGO = GameObject.Find ("Borda").transform.FindChild ("bag").gameObject;
		}else{
			refBagGO = GameObject.Find("Interface").transform.FindChild("bag").gameObject;
		}

		if (Main.hasBag) {
			bagString = "_bag";
			modelItens[0].SetActive(true);
		}

		// -999 in x marks "no stored position", and a scale of 0 marks "no stored scale";
		// otherwise the scene's own values stay.
		if (Main.playerPos.x != -999) {
			transform.position = Main.playerPos;
		}

		if (Main.playerScale != 0) {
			transform.localScale = new Vector3(Main.playerScale, Main.playerScale, Main.playerScale);
		}

		// Model yaw and its direction name are restored together, so the final rotation computed
		// next matches the restored facing.
		if (Main.playerRot.x != -999) {
			playerModel.transform.localEulerAngles = Main.playerRot;
			playerRotationString = Main.rotationPlayerDirection;
		}

		auxFinalRotation = definePlayerFinalRotation (playerRotationString);

		if (Main.isUsingDisguise) {
			activateDisguise();
		}

		// Buttons stay locked until Update sees the loading screen inactive.
		Main.canTouchButtonArray [0] = false;
		Main.canTouchButtonArray [1] = false;
		Main.canTouchButtonArray [2] = false;
	}

	void Update () {
		if(!initialized && !refLoading.activeInHierarchy) {
			print("VOU ANDAR");
			DefineNewPointToGo();
			initialized = true;
			Main.canTouchButtonArray[0] = true;
			Main.canTouchButtonArray[1] = true;
			Main.canTouchButtonArray[2] = true;
		}
		
		// Door exit in "9_2": the model spins faster each frame and rises 5 units per second. Once
		// above y = 9 it shows the loading screen and schedules loadNewLevel.
		if(canSpin) {
			velocitySpin += ACC_SPIN;
			playerModel.transform.localEulerAngles = new Vector3(0, playerModel.transform.localEulerAngles.y + velocitySpin*Time.deltaTime*Main.desiredFramerate, 0);
			print(playerModel.transform.localEulerAngles);
			playerModel.transform.position = new Vector3(playerModel.transform.position.x, playerModel.transform.position.y + 5f*Time.deltaTime, playerModel.transform.position.z);
			
			if(playerModel.transform.position.y > 9) {
				refLoading.SetActive(true);
				Invoke("loadNewLevel", 0.1f);
			}
		}
		
		playerAnimation.Play();

		if (isRunning) {
			velocityRun = 1.5f;
		} else {
			velocityRun = 1f;
		}

		//Player Moving
		if (isMoving) {
			movePlayer();
			if (refBagGO.GetComponent<Handbag>().IsOpen) {
				refBagGO.GetComponent<Handbag>().openBag();
			}
		}
		
		if (isLooking) {
			rotateFromLooking();
		}

		//Player Catching
		if (isCatching && !isLooking) {
			Main.canTouchButtonArray [0] = false;
			Main.canTouchButtonArray [1] = false;
			Main.canTouchButtonArray [2] = false;
			state = refObjectInteracting.catchAnimationStyle;
			timeCatch += Time.deltaTime;
			if(refObjectInteracting.name == "rope"){
				maxTimeCatch = 0.5f;
			}
			// After maxTimeCatch seconds the object gets either its own MethodToCall or
			// "takeObject" through SendMessage. Only a "rope" keeps its catch animation state
			// instead of returning to idle.
			if (timeCatch >= maxTimeCatch) {
				timeCatch = 0;
				if(refObjectInteracting.name != "rope"){
					state = "idle";
				}
				isCatching = false;
				if (HasSpecialAction) {
					refObjectInteracting.SendMessage(refObjectInteracting.MethodToCall);
					HasSpecialAction = false;
				}else{
					refObjectInteracting.SendMessage("takeObject");
				}
				refObjectInteracting = null;
			}
		}
		
		// The bag search lasts 1.76 seconds of accumulated frame time before the item is used.
		if (isSearching) {
			timeSearching += Time.deltaTime;
			if (timeSearching >= 1.76f) {
				timeSearching = 0;
				isSearching = false;
					// Item 8 is not walked to a receiver. It is consumed on the spot: disguise on,
					// every 8 removed from the inventory, and both references cleared.
					if(refItem.itemId != 8) {
						refPatchFinding.gotoPoint(refItemReceiver.refPatch, "item");
					}else{
						Main.canTouchButtonArray[0] = true;
						Main.canTouchButtonArray[1] = true;
						Main.canTouchButtonArray[2] = true;
						Main.isUsingDisguise = true;
						// count is moved back after each RemoveAt, so two 8s in a row both go.
						for(int count = 0; count < Main.arrayOfItensPlayerHas.Count; count++) {
							if(Main.arrayOfItensPlayerHas[count] == 8) {
									Main.arrayOfItensPlayerHas.RemoveAt(count);
									count--;
							}
						}
						refItem = null;
						refItemReceiver = null;
						activateDisguise();
					}
				// Runs for both branches. For item 8, idItemModel is 3, the same model
				// activateDisguise enables.
				modelItens[idItemModel].SetActive(true);
			}
		}

		//Player Delivering
		if (isDelivering) {
			// timeDeliver is 0 only on the first delivery frame, so the receiver's audio plays
			// once.
			if(timeDeliver == 0) {
				refItemReceiver.playAudio(); //Pega o audio de lá e toca aqui
			}
			timeDeliver += Time.deltaTime;
			if (timeDeliver >= maxTimeDeliver) {
				timeDeliver = 0;
				isDelivering = false;
				
				// Item 5 tilts the whole transform and leaves the model facing "rightUp" (45°).
				if (refItem.itemId == 5) {
					transform.localEulerAngles = new Vector3(340, 0, 0);
					playerModel.transform.localEulerAngles = new Vector3(0, 45, 0);
					playerRotationString = "rightUp";
				}
				
				modelItens[idItemModel].SetActive(false);
				// The hand model is hidden before the receiver is told which item id arrived; the
				// references are cleared afterwards.
				refItemReceiver.deliverItem(refItem.itemId);
					refItem = null;
					refItemReceiver = null;
					state = "idle";

			}
		}
		// Runs last so it sees the state set this frame by movement, catching or delivery.
		controlAnimation();
	}

	private void movePlayer() {

		// Guards the `way[0]` access below; with an empty path a moving player simply stays put.
		if (way.Count == 0) {
			return;
		}
		
		nextPatch = (Patchs)way [0];
		float targetPointX = nextPatch.gameObject.transform.position.x + widthBonus;
		float targetPointY = nextPatch.gameObject.transform.position.y + heigthBonus;
		float scaleValue = nextPatch.valueScale;

		string horizontalDirection = string.Empty;
		string verticalDirection = string.Empty;
		
		// Each axis velocity becomes +default, -default or 0 by comparing the target with the
		// current position, and the direction names are joined. Example: a target left of and
		// above the player gives "left"+"Up" = "leftUp", yaw 315.
		if (canCalculateVelocity) {
			
			horizontalDirection = string.Empty;
			verticalDirection = string.Empty;
			
			if (targetPointX < transform.position.x) {
				velocityX = -defautVelocityX;
				scaleMultiplier = -1;
				horizontalDirection = "left";
			}else if (targetPointX > transform.position.x) {
				velocityX = defautVelocityX;
				scaleMultiplier = 1;
				horizontalDirection = "right";
			}else if (targetPointX == transform.position.x) {
				velocityX = 0;
				scaleMultiplier = 1;
				horizontalDirection = string.Empty;
			}

			if (targetPointY < transform.position.y) {
				velocityY = -defautVelocityY;
				verticalDirection = "Down";
			}else if (targetPointY > transform.position.y) {
				velocityY = defautVelocityY;
				verticalDirection = "Up";
			}else if (targetPointY == transform.position.y) {
				velocityY = 0;
				verticalDirection = string.Empty;
			}

			// The scale heads toward the patch's valueScale, so depth is faked by size.
			if (scaleValue < transform.localScale.x) {
				velocityScale = -defautVelocityScale;
			}

			if (scaleValue > transform.localScale.x) {
				velocityScale = defautVelocityScale;
			}
			
			if (scaleValue == transform.localScale.x) {
				velocityScale = 0;
			}

			auxFinalRotation = definePlayerFinalRotation(horizontalDirection+verticalDirection);
			finalPlayerRotationString = horizontalDirection+verticalDirection;
			auxDistanceBetweenRotations = playerModel.transform.localEulerAngles.y - auxFinalRotation.y;

			calculatePlayerRotation();
			canCalculateVelocity = false;
		}

		transform.position = new Vector3( transform.position.x + velocityX*velocityRun*Time.deltaTime*Main.desiredFramerate, transform.position.y + velocityY*velocityRun*Time.deltaTime*Main.desiredFramerate, transform.position.z);
		transform.localScale = new Vector3( transform.localScale.x + velocityScale*Time.deltaTime*Main.desiredFramerate, transform.localScale.y + velocityScale*Time.deltaTime*Main.desiredFramerate, transform.localScale.z + velocityScale*Time.deltaTime*Main.desiredFramerate);

		// LerpAngle with a fixed t of 0.15 covers 15% of the remaining angle per frame,
		// independent of frame time. Example: from 90 toward 180 the first frame gives 103.5.
		velocityRotation = Mathf.LerpAngle(playerModel.transform.localEulerAngles.y, playerRotationAni.y, maxTimeToRotate);
		playerModel.transform.localEulerAngles = new Vector3(0, velocityRotation, 0);

		// On overshoot the axis is snapped to the target and its velocity zeroed. The exact
		// equality test on arrival relies on this snapping.
		if ((velocityY < 0 && transform.position.y < targetPointY) || (velocityY > 0 && transform.position.y > targetPointY)) {
			transform.position = new Vector3(transform.position.x, targetPointY, transform.position.z);
			velocityY = 0;
		}
	
		if ((velocityX < 0 && transform.position.x < targetPointX) || (velocityX > 0 && transform.position.x > targetPointX)) {
			transform.position = new Vector3(targetPointX, transform.position.y, transform.position.z);
			velocityX = 0;
		}

		// The scale is snapped the same way so it never passes the patch value.
		if ((velocityScale < 0 && transform.localScale.x < scaleValue) || (velocityScale > 0 && transform.localScale.x > scaleValue)) {
			transform.localScale = new Vector3(scaleValue, scaleValue, scaleValue);
		}
		
		if(velocityRun > 1) {
			state = "run";
		}else{
			state = "walk";
		}
		
		// Arrival needs both coordinates exactly equal to the target. This is reached either by
		// the snapping above or by an axis that started equal.
		if (transform.position.x == targetPointX) {
			if (transform.position.y == targetPointY) {
				//Acabou de chegar no item
				//verifica se tem itens na lista
				if(way.Count > 1) {
					way.RemoveAt(0);
					canCalculateVelocity = true;
				} else {
					//Fim do caminho
					//esvazia a lista
					isMoving = false;
					// While the arrow is dragging the player, the walk state is kept rather than
					// going idle.
					if(!refArrow.isDragingPlayer) {
					state = "idle";
					}
					// The next path search starts from the patch just reached.
					refPatchFinding.patchOrigin = nextPatch.gameObject;
					playerModel.transform.localEulerAngles = auxFinalRotation;
					isRunning = false;
					way = new ArrayList();
					// Only the first set target is acted on, in this order: object, character,
					// item, special action, door. resetAllVariablesOfPatchFinding is what clears
					// the other targets.
					if (refObjectInteracting != null) {
						//Está indo pegar um objeto
						if (isGoingToCatch) {
							// An object with no catch animation is taken at once, without turning
							// or waiting.
							if(refObjectInteracting.catchAnimationStyle != string.Empty) {
								if(refObjectInteracting.directionToLookAt != null) {
									rotateToObject(refObjectInteracting.directionToLookAt);
								}
								isCatching = true;
							}else{
								refObjectInteracting.SendMessage("takeObject");
								refObjectInteracting = null;
							}
						}
					} else if (refCharacterInteracting != null) {
						//Está indo falar com um personagem
						refCharacterInteracting.initTalk();
						refCharacterInteracting = null;
					} else if (refItem != null) {
						//Está indo entregar um item
						isDelivering = true;
						// A receiver whose first expected item id is 1 makes the model face right
						// (90°) first.
						if(refItemReceiver.idOfItemToReceive[0] == 1) {
							playerModel.transform.localEulerAngles = new Vector3(0, 90, 0);
						}
						state = refItemReceiver.animationToPlay;
						// The "insert_key" animation also tilts the whole transform.
						if(refItemReceiver.animationToPlay == "insert_key") {
							transform.localEulerAngles = new Vector3(345, 45, 341);
						}
					} else if (specialActionScript != null) {
						specialActionScript.SendMessage(specialActionName);
						specialActionScript = null;
					} else if (goingToDoor) {
						Main.canTouchButtonArray [0] = true;
						Main.canTouchButtonArray [1] = true;
						Main.canTouchButtonArray [2] = true;
						refLoading.SetActive(true);
						//Está indo pra uma porta trocar de cena
						if(Application.loadedLevelName == "9_2") {
							canSpin = true;
						}else{
							Invoke("loadNewLevel", .1f);
						}
					}else{
						// With no target, only button 1 is unlocked.
						Main.canTouchButtonArray[1] = true;
					}
						
					// Runs after every completed path, whichever branch was taken above.
					refPatchFinding.restart();
				}
			}
		}
	}

	private void loadNewLevel() {
		// Records the level before saving, so the save points at the destination; nothing is saved
		// when leaving "9_2".
		Main.actualLevel = idLevelToLoadFromDoor;
		if (Application.loadedLevelName != "9_2") {
			Main.saveGame();
		}
		if (idLevelToLoadFromDoor != "4_1") {
			Application.LoadLevel (idLevelToLoadFromDoor);
		} else {
			// Going from "3_1" to "4_1" first plays a full-screen movie chosen by languageId (0 or
			// 1). For other language ids no movie is played.
			if (Application.loadedLevelName == "3_1") {
				if (Main.languageId == 0) {
					Handheld.PlayFullScreenMovie ("Pt/fase03_cena01.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
				}else if (Main.languageId == 1) {
					Handheld.PlayFullScreenMovie ("En/fase03_cena01.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
				}
			}
			Application.LoadLevel (idLevelToLoadFromDoor);
		}
	}

	private Vector3 definePlayerFinalRotation(string finalDirection) {
		// Unknown or empty names return (0,0,0). An empty name happens when the target equals the
		// position on both axes, and yaw 0 is the same heading as "Up".
		Vector3 auxTargetRotation = new Vector3(0, 0, 0);
		switch (finalDirection) {
		case "Down":
			auxTargetRotation = rotationDown;
			break;
		case "Up":
			auxTargetRotation = rotationUp;
			break;
		case "right":
			auxTargetRotation = rotationRight;
			break;
		case "left":
			auxTargetRotation = rotationLeft;
			break;
		case "rightUp":
			auxTargetRotation = rotationUpRight;
			break;
		case "rightDown":
			auxTargetRotation = rotationDownRigth;
			break;
		case "leftUp":
			auxTargetRotation = rotationUpLeft;
			break;
		case "leftDown":
			auxTargetRotation = rotationDownLeft;
			break;
		}
		return auxTargetRotation;
	}

	private int definePlayerRotationId(string finalDirection) {
		// Index of the name in rotationOrder; a name not found returns 0, the same as "right".
		for (int i=0; i<rotationOrder.Length; i++) {
			if (rotationOrder[i] == finalDirection) {
				return i;
			}
		}
		return 0;
	}

	private void calculatePlayerRotation(){
		// Gives the target yaw used by the LerpAngle calls in movePlayer and rotateFromLooking.
		playerRotationAni = auxFinalRotation;
		timeRotating = 0;
		canRotate = true;
	}

	private Vector3 definePlayerNextRotation(string playerActualRotationString) {

		// Moves one 45° step around the eight headings and also writes the new name into
		// playerRotationString. Clockwise adds 45° of yaw: "right" (90) goes to "rightDown" (135).
		// Unknown names return (0,0,0) and leave the name unchanged.
		Vector3 auxNextRotation = new Vector3(0, 0, 0);
		switch (playerActualRotationString) {
		case "right":
			if (isClockWise) {
				playerRotationString = "rightDown";
				auxNextRotation = rotationDownRigth;
			}else{
				playerRotationString = "rightUp";
				auxNextRotation = rotationUpRight;
			}
			break;
		case "rightUp":
			if (isClockWise) {
				playerRotationString = "right";
				auxNextRotation = rotationRight;
			}else{
				playerRotationString = "Up";
				auxNextRotation = rotationUp;
			}
			break;
		case "rightDown":
			if (isClockWise) {
				playerRotationString = "Down";
				auxNextRotation = rotationDown;
			}else{
				playerRotationString = "right";
				auxNextRotation = rotationRight;
			}
			break;
		case "left":
			if (isClockWise) {
				playerRotationString = "leftUp";
				auxNextRotation = rotationUpLeft;
			}else{
				playerRotationString = "leftDown";
				auxNextRotation = rotationDownLeft;
			}
			break;
		case "leftUp":
			if (isClockWise) {
				playerRotationString = "Up";
				auxNextRotation = rotationUp;
			}else{
				playerRotationString = "left";
				auxNextRotation = rotationLeft;
			}
			break;
		case "leftDown":
			if (isClockWise) {
				playerRotationString = "left";
				auxNextRotation = rotationLeft;
			}else{
				playerRotationString = "Down";
				auxNextRotation = rotationDown;
			}
			break;
		case "Up":
			if (isClockWise) {
				playerRotationString = "rightUp";
				auxNextRotation = rotationUpRight;
			}else{
				playerRotationString = "leftUp";
				auxNextRotation = rotationUpLeft;
			}
			break;
		case "Down":
			if (isClockWise) {
				playerRotationString = "leftDown";
				auxNextRotation = rotationDownLeft;
			}else{
				playerRotationString = "rightDown";
				auxNextRotation = rotationDownRigth;
			}
			break;
		}

		return auxNextRotation;
	}

	private void controlAnimation() {
		// Locomotion clips restart only when the combined name changes. Example: "walk" with the
		// bag plays "walk_bag". Other clips start when they are not already playing and differ
		// from the last one started.
		if (state == "idle" || state == "walk" || state == "run") {
			if(lastState != state + bagString) {
				lastState = state+bagString;
				playerAnimation.Play(state+bagString);
			}
		} else if(!playerAnimation.IsPlaying(state) && state != lastState) {
			lastState = state;
			playerAnimation.Play(state);
		}
	}

	//Rotation

	public void rotateToObject(Transform posToRotate) {

		// Turns toward a point in eight directions using the same left/right and Up/Down rules as
		// movePlayer. Setting isLooking makes Update turn the model through rotateFromLooking and
		// holds any catch until the turn ends.
		string horizontalDirection = string.Empty;
		string verticalDirection = string.Empty;
		
		if (posToRotate.position.x < transform.position.x) {
			horizontalDirection = "left";
		}else if (posToRotate.position.x > transform.position.x) {
			horizontalDirection = "right";
		}else if (posToRotate.position.x == transform.position.x) {
			horizontalDirection = string.Empty;
		}
		
		if (posToRotate.position.y < transform.position.y) {
			verticalDirection = "Down";
		}else if (posToRotate.position.y > transform.position.y) {
			verticalDirection = "Up";
		}else if (posToRotate.position.y == transform.position.y) {
			verticalDirection = string.Empty;
		}

		auxFinalRotation = definePlayerFinalRotation(horizontalDirection+verticalDirection);
		finalPlayerRotationString = horizontalDirection+verticalDirection;
		
		isLooking = true;
		timeRotating = 0;
		calculatePlayerRotation();
	}

	private void rotateFromLooking() {
		
		// This turn eases by frame time (t = deltaTime*5) and stops after maxTimeToRotate + 0.5 =
		// 0.65 seconds, reached or not.
		velocityRotation = Mathf.LerpAngle(playerModel.transform.localEulerAngles.y, playerRotationAni.y, Time.deltaTime*5f);
		playerModel.transform.localEulerAngles = new Vector3(0, velocityRotation, 0);
		
		timeRotating += Time.deltaTime ;
		
		if (timeRotating >= maxTimeToRotate + .5f) {
			timeRotating = 0;
			isLooking = false;
		}	
	}

	public void talkAnimation(){
		refLipSync.Init(-14.475f, true);
	}

	public void stopTalking() {
		refLipSync.desactivate();
	}

	public void gotBag() {
		// Same effect as the Main.hasBag branch in Start, for a bag picked up during the scene.
		bagString = "_bag";
		modelItens[0].SetActive(true);
	}
		
	
	public void putItemInRightPlace(Item auxRefItem, ItemReceiver auxRefItemReceiver) {
		// Starts the 1.76-second bag search in Update. The item id is mapped to the modelItens
		// index shown in hand; ids 12 and 14 share index 4, and an id not listed keeps the
		// previous index.
		state = "bag_search";
		isSearching = true;

		refItem = auxRefItem;
		refItemReceiver = auxRefItemReceiver;
		switch(refItem.itemId) {
		case 5:
			idItemModel = 1;
			break;
		case 3:
			idItemModel = 2;
			break;
		case 8:
			idItemModel = 3;
			break;
		case 12:
			idItemModel = 4;
			break;
		case 2:
			idItemModel = 5;
			break;
		case 1:
			idItemModel = 6;
			break;
		case 14:
			idItemModel = 4;
			break;
		case 13:
			idItemModel = 7;
			break;
		case 9:
			idItemModel = 8;
			break;
		case 0:
			idItemModel = 9;
			break;
		case 4:
			idItemModel = 10;
			break;
		case 6:
			idItemModel = 11;
			break;
		case 7:
			idItemModel = 12;
			break;
		case 10:
			idItemModel = 13;
			break;
		case 11:
			idItemModel = 14;
			break;
		}
	}

	private void activateDisguise() {
		// Hides the normal body, shows model 3 and hides model 0, the bag model enabled when the
		// bag is owned.
		playerNormal.GetComponent<Renderer>().enabled = false;
		modelItens[3].SetActive(true);
		modelItens[0].SetActive(false);
	}

	//Hippogame
	public void returnToInitialPositionOnHippoGame(Vector3 initialPosition, string rotationString, Vector3 initialPlayerRotation) {
		// Sets position and facing directly; the path, isMoving and targets are left as they are.
		transform.position = initialPosition;
		playerRotationString = rotationString;
		playerModel.transform.localEulerAngles = initialPlayerRotation;
	}

	public void resetAllVariablesOfPatchFinding(string typeOfTarget) {
		// Clears every target except the given type, so movePlayer's arrival dispatch finds only
		// that one. Example: "door" keeps goingToDoor and nulls the object, character, item and
		// special-action references.
		if (typeOfTarget != "object") {
			refObjectInteracting = null;
			isGoingToCatch = false;
		}
		
		if (typeOfTarget != "character") {
			refCharacterInteracting = null;
		}
		
		if (typeOfTarget != "item") {
			refItemReceiver = null;
			refItem = null;
		}
		
		if (typeOfTarget != "special") {
			specialActionScript = null;
		}
		
		if (typeOfTarget != "door") {
			goingToDoor = false;
		}
	}

	private void DefineNewPointToGo() {
		// Runs once after loading. In these three levels the player does not take an opening step.
		if(Application.loadedLevelName == "2_2go" || Application.loadedLevelName == "2_2back" || Application.loadedLevelName == "6_4") return;
		
		// Patch objects must be named with integer strings, because int.Parse throws otherwise.
		int patchId = int.Parse(refPatchFinding.patchOrigin.name);
		int linePatch = refPatchFinding.patchOrigin.GetComponent<Patchs>().line;
		string playerDir = playerRotationString.ToLower();
		print(playerDir);
		
		// Looks two patches ahead in the facing direction: right and left change the patch id, up
		// and down change the line. Diagonal names match no case, so the target stays the origin
		// patch.
		switch(playerDir) {
			case "right":
				patchId += 2;
				break;
			case "left":
				patchId -= 2;
				break;
			case "up":
				linePatch -= 2;
				break;
			case "down":
				linePatch += 2;
				break;
		}
		
		// Rows are found by the tag "pachHolder_" plus the line number, and patches by child name.
		GameObject linePatchToTry = GameObject.FindGameObjectWithTag("pachHolder_"+linePatch);
		
		if(linePatchToTry == null) {
			return;
		} else {
			Transform patchTransform = linePatchToTry.transform.FindChild(patchId.ToString());
			if(patchTransform == null) {
				return;
			}
			GameObject patchToGo = patchTransform.gameObject;
			// The player only walks there when the patch's value is 0; otherwise it stays put.
			if(patchToGo == null || patchToGo.GetComponent<Patchs>().value != 0) {
				return;
			} else {
				refPatchFinding.gotoPoint(patchToGo, "start");
			}
		}
	}
}

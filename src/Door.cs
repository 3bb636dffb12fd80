/*
 * Scene exit point. Start keeps the object named "portaAberta" active only when Main.hasOpenedDoor
 * is set, keeps every other door active, then calls the init hook for subclasses. gotoDoor walks
 * the player to refPatch and stores the spawn data for idNextLevel in Main; teleportToNextStage
 * stores the same data, shows the loading screen and loads the scene named idNextLevel.
 */
using UnityEngine;


public class Door : MonoBehaviour
{
	
	/// <summary>
	/// 	LÓGICA PARA TROCAR DE FASE
	/// </summary>
	public int pachLine = -1;
	public int pachRow = -1;
	public GameObject refPatch;
	public Player refPlayer;
	public PatchFinding refPatchFinding;
	public string idNextLevel;
	public Transform newPlayerPos;
	public string stringRotationPlayer = string.Empty;
	
	
	private GameObject refLoading;
	
	// Use this for initialization
	protected virtual void Start () 
	{
		refPlayer = GameObject.Find("Player").GetComponent<Player>();
		refLoading = GameObject.Find("Interface").transform
			.FindChild("loading").gameObject;

		if(name == "portaAberta" && Main.hasOpenedDoor)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
		
		if(name != "portaAberta")
		{
			gameObject.SetActive(true);
		}
		
		init();
	}
	
	
	public virtual void init()
	{
		
	}
	
	protected void gotoDoor(GameObject doorTouched = null)
	{
		
		// A repeat request for the same level while the player is still walking only sets
		// isRunning instead of pathing again.
		if(refPlayer.isMoving && idNextLevel == refPlayer.idLevelToLoadFromDoor)
		{
			refPlayer.isRunning = true;
			return;
		}
		
		Main.hasChanged = false;
		
		refPatchFinding.gotoPoint(refPatch, "door");
		refPlayer.idLevelToLoadFromDoor = idNextLevel;
		
		Main.playerPos = newPlayerPos.position;
		Main.lineOriginPlayer = pachLine;
		Main.rowOriginPlayer = pachRow;
		Main.playerScale = newPlayerPos.localScale.x;
		// The spawn point's Euler angles, not its quaternion.
		Main.playerRot = newPlayerPos.localEulerAngles;
		Main.rotationPlayerDirection = stringRotationPlayer;
		refPlayer.goingToDoor = true;
	}
	
	
	/// <summary>
	/// Unlike gotoDoor this loads at once, unlocks buttons 0 to 2 and records idNextLevel as
	/// Main.actualLevel.
	/// </summary>
	protected void teleportToNextStage()
	{
		refLoading.SetActive(true);
		
		Main.canTouchButtonArray[0] = true;
		Main.canTouchButtonArray[1] = true;
		Main.canTouchButtonArray[2] = true;
		Main.hasChanged = false;
		Main.playerPos = newPlayerPos.position;
		Main.lineOriginPlayer = pachLine;
		Main.rowOriginPlayer = pachRow;
		Main.playerScale = newPlayerPos.localScale.x;
		Main.playerRot = newPlayerPos.localEulerAngles;
		Main.rotationPlayerDirection = stringRotationPlayer;
		Main.actualLevel = idNextLevel;
		Application.LoadLevel(idNextLevel);
	}
}

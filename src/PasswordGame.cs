using UnityEngine;

public class PasswordGame : Minigame {

    public Password refPassword; // reference to the password game model
	public Transform[] Slots_Grab, Slots_Put, Slots_History; // array of transform positions
	public GameObject Prefab_Key, Prefab_Error; // the prefab of the key with the appropriate and specific number + error markers
	public AudioClip VictoryScream,ASFX_Place_Pwd; // ASFX_Place_PWd music played when putting a key in the pwdField
    public AudioSource SFX_source;
    public Sprite[] keySprite,errorSprite; // array of sprites for the keys and the error markers
	public MasterButton btField_pwd, btField_grab; // masterbutton to manage the clicks

	private PasswordGameKey[] pwdField; // array of the current password
	private PasswordGameKey[] historyField; // array of the previous passwords
	private PasswordGameKey[] grabField; // array of grabbable keys
	private PasswordGameKey grabbing; // the key the player is holding
    
    private int[] password; // the current password

	private bool didPut; // in case the user put something on pwdField in the last second
    private bool gwon;

    private bool canPlay = true; // can interact with any button? Used when showing resutls and moving things
    private bool canGrab = true; // can change the grab button? Used to check if there is something in the pwdField
	
	private Vector3 dragPos = Vector3.zero; // the mouse position


	public override void Start () {
		
		// The held key is drawn 1.5 units closer in z than the prefab so it sits in front of the
		// board.
		dragPos.z = Prefab_Key.transform.position.z - 1.5f;

		NewMatch ();

		base.Start ();
	}

	// yeah, as everywhere else; every match has a new password
	public override void NewMatch()
    {
        GenPwd ();
        ResetGame();
		base.NewMatch ();
	}


	private void ResetGame(){
		ResetGrab ();
		ResetHistory ();
		ResetGrabbed ();
		ResetPwdField ();

		canGrab = true;
		canPlay = true;
	}

	private void ResetGrab()
	{
		if (grabField == null) {
			// Ten keys with IDs 1 to 10 match the range of GenPwd; keySprite index 0 is the empty
			// key, so it needs at least eleven sprites.
			grabField = new PasswordGameKey[10];
			for(int i = 0; i < grabField.Length; i++)
			{	
				PasswordGameKey newKey = new PasswordGameKey();
				GameObject newObj = Instantiate(Prefab_Key);
				newKey.goRef = newObj;
				newObj.transform.position = Slots_Grab[i].position;
				newObj.transform.parent = transform;
				newObj.transform.localScale = new Vector3 (3.25f,3.25f,3.25f);
				// Key ID is its slot index plus one, so ID 0 can mean an empty slot.
				newKey.ID = i+1;
				newKey.KeySprite = keySprite;
				newKey.Play();
				grabField[i] = newKey;
                // The name ends in "_pgk" and GrabButton trims that suffix to get the ID back.
                newObj.name = newKey.ID.ToString() + "_pgk";
                btField_grab.arrayOfButtonsToCheck[i] = newObj.name;
                
            }
        }
       
		// Runs on every reset to refill all keys the player already placed.
		for(int i = 0; i < grabField.Length; i++)
		{	
			grabField[i].ID = i+1;			
			grabField[i].Play();
		}
	}

	private void ResetGrabbed()
	{
		if (grabbing == null) {
			grabbing = new PasswordGameKey();
			GameObject newObj = Instantiate(Prefab_Key);
			grabbing.goRef = newObj;
			newObj.transform.parent = transform;
			newObj.transform.localScale = new Vector3 (3.25f,3.25f,3.25f);
            newObj.name = "grabbin";
			grabbing.ID = 0;
			grabbing.KeySprite = keySprite;
		}
        grabbing.Hide();
		// Parking at the prefab position keeps the hidden held key off the board.
		grabbing.goRef.transform.position = Prefab_Key.transform.position;
		grabbing.ID = 0;
	}

	private void ResetHistory()
	{
		if (historyField == null) {
			// Twelve history slots hold three rows of four guesses.
			historyField = new PasswordGameKey[12];
			for(int i = 0; i < historyField.Length; i++)
			{	
				PasswordGameKey newKey = new PasswordGameKey();
				GameObject newObj = Instantiate(Prefab_Key);
				newKey.goRef = newObj;
				// The collider is removed so raycasts on release ignore history keys.
				Destroy (newKey.goRef.GetComponent<Collider>());
				newObj.transform.parent = transform;
				newObj.transform.localScale = new Vector3 (3.25f,3.25f,3.25f);
				newObj.transform.position = Slots_History[i].position;
				newKey.ID = 0;
				newKey.KeySprite = keySprite;
				newKey.Play();

				// adding error placeholder
				GameObject errObj = Instantiate(Prefab_Error);
				newKey.gerrRef = errObj;
				errObj.transform.parent = transform;
				errObj.transform.localScale = new Vector3 (3.25f,3.25f,3.25f);
				Vector3 newPos = Slots_History[i].position;
				// The marker sits slightly in front of its key in z so it draws over it.
				newPos.z -= 0.4f;
				errObj.transform.position = newPos;
				newKey.ErrorSprite = errorSprite;
				historyField[i] = newKey;
			}
		}

		for (int i = 0; i < historyField.Length; i++) {
			historyField[i].ID = 0;
			historyField[i].ErrorState = PasswordGameErrorState.WRONG;
			historyField[i].Play();
		}

	}

	private void ResetPwdField()
	{
		if (pwdField == null) {
			pwdField = new PasswordGameKey[4];
			for(int i = 0; i < pwdField.Length; i++)
			{	
				PasswordGameKey newKey = new PasswordGameKey();
				GameObject newObj = Instantiate(Prefab_Key);
				newKey.goRef = newObj;
				// No collider here, so PutButton receives the pwd slot through the button names
				// set below, not through a raycast on these keys.
				Destroy (newKey.goRef.GetComponent<Collider>());
				newObj.transform.parent = transform;
				newObj.transform.localScale = new Vector3 (3.25f,3.25f,3.25f);
				newObj.transform.position = Slots_Put[i].position;
				newKey.ID = 0;
				newKey.KeySprite = keySprite;
				newKey.Play();

				// adding error placeholder
				GameObject errObj = Instantiate(Prefab_Error);
				newKey.gerrRef = errObj;
				errObj.transform.parent = transform;
				errObj.transform.localScale = new Vector3 (3.25f,3.25f,3.25f);
				Vector3 newPos = Slots_Put[i].position;
				newPos.z -= 0.1f;
				errObj.transform.position = newPos;
				newKey.ErrorSprite = errorSprite;


				pwdField[i] = newKey;
                newObj.name = i.ToString() + "_pwd";
                btField_pwd.arrayOfButtonsToCheck[i] = newObj.name;
            }
		}

		for (int i = 0; i < pwdField.Length; i++) {
			pwdField[i].ID = 0;
			pwdField[i].ErrorState = PasswordGameErrorState.WRONG;
			pwdField[i].Play();
		}

	}

	private void GenPwd()
	{
		password = new int[4];

		for (int i = 0; i < 4; i++) {
			// Random.Range with integers excludes the upper bound, so each digit is 1 to 10.
			int no = Random.Range(1,11);
			bool clash = false;
			// Drawing again on a clash gives four distinct digits; because the array starts at
			// zero and digits are never zero, untouched entries never clash.
			for(int w = 0; w < password.Length; w++){
			    if(password[w] == no) { clash = true; break;};
			}
			if(!clash){ password[i] = no;}
			else{
				// try again.
				i--;
			}
		}
	} 

    public void GrabButton(GameObject buttonGO)
	{
		// when the player clicks on a KEY that is on grabField and releases it, or clicks once without doing the dragging gesture, it will call this method
		if (!canPlay)
			return;
		if (!canGrab)
			return;

        // TrimEnd strips any trailing '_', 'p', 'g' or 'k', so "7_pgk" becomes "7", and index is
        // ID minus one.
        string idx = buttonGO.name.TrimEnd('_', 'p', 'g', 'k');
		int index = System.Convert.ToInt32 (idx)-1; // haha, converting to INT
        
        // there is no key on this part.
		if (grabField [index].ID == 0)
			return;

		grabbing.ID = index + 1;
		grabbing.Play ();
		// canGrab false marks a key as held until it is put down or released.
		canGrab = false;
		grabField [index].Hide ();
		didPut = false;
		
	}
	
	
	public void PutButton(GameObject buttonGO)
	{
		// the key the player's holding and lets go onto a position of a passwordfield, will call this method
		if (!canPlay)
			return;

		// Anything not ending in "pwd" counts as a drop outside the field and sends the key back.
		if (!buttonGO.name.EndsWith ("pwd")) {
			// otherwise, abandon everything, the player released the thing while over a wrong place.
			ReleaseOff();
			return;
		}
		

        SFX_source.PlayOneShot(ASFX_Place_Pwd);
		string idx = buttonGO.name.TrimEnd('_', 'p', 'w', 'd');
		int index = System.Convert.ToInt32 (idx);
		
		// if he is actually putting something onto a valid pwdField position, then accept it.
        if (!canGrab) {
			int val = grabbing.ID;
			ResetGrabbed();
			canGrab = true;
             // the pwField already has a key in this place...
            if(pwdField[index].ID != 0){
				grabField[val-1].Play();
				return;
			}

			pwdField[index].ID = val;
			pwdField[index].Play();

			// ID 0 empties the grab slot so the same key can't be used twice in a guess.
			grabField[val-1].ID = 0;
			grabField[val-1].Play();

			// test if win
			CheckInput();
		}
		// didPut is set even when nothing was held, which makes the ReleaseOff from the same
		// release return early.
		didPut = true;
		// else: won't do anything, he is putting a grabbed key onto pwdField, but nothing was grabbed
		
	}

	
	private void CheckInput()
	{
		// see if this field has a valid ID in all four indexes
		for (int i = 0; i < pwdField.Length; i++) {
			// Nothing is scored until all four slots hold a key.
			if(pwdField[i].ID == 0) return;
		}
		canPlay = false;
		
		// check if the password is right
		bool check = true;
		for (int i = 0; i < pwdField.Length; i++) {
			if(password[i] == pwdField[i].ID){
				pwdField[i].ErrorState = PasswordGameErrorState.RIGHT_ITEM_RIGHT_POS;
			}else{
				check = false;
				// A digit that is in the password but at another position counts as right item,
				// wrong position; since digits are distinct, each matches at most one position.
				if(pwdField[i].ID == password[0] ||pwdField[i].ID == password[1] ||pwdField[i].ID == password[2] ||pwdField[i].ID == password[3]){
					pwdField[i].ErrorState = PasswordGameErrorState.RIGHT_ITEM_WRONG_POS;
				}else{
					pwdField[i].ErrorState = PasswordGameErrorState.WRONG;
				}
			}
			pwdField[i].Play();
		}

		if (check) {
			// win
			Debug.LogWarning("GAME WON!");
			refPassword.winGame();
            gwon = true;
            // canPlay stays false, so no input is taken during the seven seconds before WonMatch
            // destroys the game.
            Invoke ("WonMatch", 7.0f);

        } else {
			// no win this time
			Invoke("MoveAnswers", 2.0f);

		}
	}

	private void MoveAnswers()
	{
		// check if the last array has a valid ID, cuz it's a game over
		if (historyField [11].ID != 0) {
			Debug.LogWarning("GAME OVER!");
			// reset on grab, to return the key to the original position
			Invoke ("NewMatch",2.0f);
			return;

		}
			
		// move the error indexes
		for (int i = 2; i > 0; i--) {
			historyField[i*4].ErrorState = historyField[(i-1)*4].ErrorState;
			historyField[i*4].ID = historyField[(i-1)*4].ID;
			historyField[i*4].Play();

			historyField[i*4+1].ErrorState = historyField[(i-1)*4+1].ErrorState;
			historyField[i*4+1].ID = historyField[(i-1)*4+1].ID;
			historyField[i*4+1].Play();

			historyField[i*4+2].ErrorState = historyField[(i-1)*4+2].ErrorState;
			historyField[i*4+2].ID = historyField[(i-1)*4+2].ID;
			historyField[i*4+2].Play();

			historyField[i*4+3].ErrorState = historyField[(i-1)*4+3].ErrorState;
			historyField[i*4+3].ID = historyField[(i-1)*4+3].ID;
			historyField[i*4+3].Play();

		}

		historyField [0].ErrorState = pwdField [0].ErrorState;
		historyField [0].ID = pwdField [0].ID;
		historyField [0].Play ();

		historyField [1].ErrorState = pwdField [1].ErrorState;
		historyField [1].ID = pwdField [1].ID;
		historyField [1].Play ();

		historyField [2].ErrorState = pwdField [2].ErrorState;
		historyField [2].ID = pwdField [2].ID;
		historyField [2].Play ();

		historyField [3].ErrorState = pwdField [3].ErrorState;
		historyField [3].ID = pwdField [3].ID;
		historyField [3].Play ();

		ResetPwdField ();
		ResetGrab ();

		canPlay = true;
		canGrab = true;


	}

	// all rightm release the buttons
	public void ReleaseOff(){
		// Skips when the key was just put on a field slot, so PutButton and the release don't both
		// act.
		if (didPut) return;
		if (grabbing.ID == 0)
			return;

		int val = grabbing.ID;
		grabField[val-1].Play ();
		canGrab = true;
		grabbing.Hide();
		grabbing.goRef.transform.position = Prefab_Key.transform.position;
		grabbing.ID = 0;
		

	}
	
	public override void Update()
	{	
		//check drag object
		if (grabbing == null)
						return;

		if (grabbing.ID != 0) {
			// Moving the key to dragPos first keeps it in front when no pointer position applies
			// this frame.
			grabbing.goRef.transform.position = dragPos;
			DragItem(grabbing.goRef);
		}

		base.Update ();
	}



    private void DragItem(GameObject buttonGO) // moves the grabbed key along the pointer and checks for its release
    {
        Vector3 playerPos = new Vector3(0, 0, 0);
        if (Main.isOnTouchDevice())
        {
            if (Input.touchCount == 1)
            {
                playerPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                // z is fixed at -9 so the dragged key stays in front of the board.
                buttonGO.transform.position = new Vector3(playerPos.x, playerPos.y, -9);
            }else{
				// A release on touch is any frame where the count is not exactly one, including
				// multi-touch.
				CheckRelease();
			}
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                playerPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                buttonGO.transform.position = new Vector3(playerPos.x, playerPos.y, -9);
            }else{
				CheckRelease();
			}
        }
    }


	private void CheckRelease(){
		// The ray uses Input.mousePosition on both mouse and touch.
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit)) {
						PutButton (hit.collider.gameObject);		
				} else {
			ReleaseOff();
				}
	}

}

// helper class that abstracts the key and error helpers
// highly inefficient way, but hey...
public class PasswordGameKey
{
	public Sprite[] KeySprite;
	public Sprite[] ErrorSprite;
	public GameObject goRef;
	public GameObject gerrRef;
	public int ID;

	public PasswordGameErrorState ErrorState;

    public PasswordGameKey()
    {
    }

	public void Play()
	{
		// ID indexes KeySprite directly, so ID 0 shows the empty sprite and IDs 1 to 10 need
		// sprites 1 to 10.
		goRef.GetComponent<SpriteRenderer>().sprite = KeySprite[ID];
		// Only history and field keys have ErrorSprite and gerrRef set; grab and held keys skip
		// the marker.
		if(ErrorSprite != null)
		gerrRef.GetComponent<SpriteRenderer>().sprite = ErrorSprite[(int)ErrorState];
	}

	public void Hide()
	{
		goRef.GetComponent<SpriteRenderer>().sprite = KeySprite [0];
		if(ErrorSprite != null)
		gerrRef.GetComponent<SpriteRenderer>().sprite = ErrorSprite[0];
	}
}

// the mark of a key in a guess; WRONG first, the mark that Hide shows
public enum PasswordGameErrorState { WRONG, RIGHT_ITEM_WRONG_POS, RIGHT_ITEM_RIGHT_POS }

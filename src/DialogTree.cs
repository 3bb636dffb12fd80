/*
 * Drives a branching, voiced conversation with one character. initDialog hides the game interface,
 * locks the shared Main.canTouchButtonArray flags and may show option page 0. A chosen button
 * leads through selectedBtn to playDialog, which shows a subtitle, plays the line on the camera's
 * AudioSource and stores it as currentDialog. Update watches that source: when a line ends, or a
 * tap cuts it short through skipAudio and stopAudio, setResponse reads the line's typeOfResponse
 * to play another line, open an option page, give an item, open the bag or message another script.
 * Ending sets closedConversation, and the interface returns once the closing audio stops.
 */
using UnityEngine;

public class DialogTree : MonoBehaviour 
{
	/// <summary>
	/// 	HANDBAG
	/// </summary>
	private Handbag bagRef;
	
	public	Animation	refAnimations;
	public	LipSync		refLipSync;
	public	GameObject	refSubtitle;
	public	float		maxMouthOpening = -10f;
	public	string		defautTalkAnimation;
	public	bool		isTalking;
	
	/// <summary>
	/// Slot i holds the i-th child of DialogBtns, so that group should have at most four children,
	/// and its child order sets which button shows which option.
	/// </summary>
	private	GameObject[]	dialogBtnsRef	= new GameObject[4];
	
	public	DialogBranch[]	arrayOfDialogs = new DialogBranch[0];
	public	DialogOptions[] arrayOfOptions;
	
	public	bool			startWithOptions = true;
	private GameObject 		dialogBtnGroup;
	/// <summary>
	/// Indexed by Main.languageId, like the subtitle and audio arrays of each line: 0 picks the
	/// first entry, 1 the second.
	/// </summary>
	private string[]		closedDialog = new string[2] { "Deixa pra lá!", "Never mind." };
	
	
	private AudioSource 	refAudioSource;
	private Player			refPlayerScript;
	/// <summary>
	/// Index into arrayOfOptions of the page on screen; selectedBtn reads it to find the response
	/// ids behind the four buttons.
	/// </summary>
	private	int				currentOptions;
	/// <summary>
	/// Line now playing, or null once the conversation has ended; setResponse stops early on null
	/// and playAnimation returns without animating.
	/// </summary>
	private DialogBranch	currentDialog;
	private	GameObject		refInterface;
	/// <summary>
	/// Set false by playDialog(-1) while the closing line plays, so stopAudio ignores taps and that
	/// line can't be cut short; initDialog sets it back to true.
	/// </summary>
	private bool			canSkipText = true; 
	public 	bool			CanSkipText
	{
		get 
		{ 	
			return canSkipText; 
		}
		set 
		{ 	
			canSkipText = value; 
		}	
	}
	[HideInInspector] public bool closedConversation;
	/// <summary>
	/// Flipped by playAnimation to show and hide the current line's objectToShow on alternate
	/// calls.
	/// </summary>
	private bool hasShowedObject;
	
	/// <summary>
	/// skipAudio accepts a tap only once this reaches 0.25 s; selectedBtn, playDialog, setResponse
	/// and endedConversation reset it to zero.
	/// </summary>
	private float timeToSkip; 
	
	// Use this for initialization
	void Start () 
	{
		// The bag sits under "Borda" on 16:9 screens and under "Interface" otherwise, so only on
		// 16:9 must the bag and its sibling "menu" be hidden and shown by hand; on other ratios
		// they follow Interface.
		if(Main.GetAspectRatio() == "16:9")
		{
			bagRef = GameObject.Find("Borda").transform.FindChild("bag").GetComponent<Handbag>();
		}
		else
		{
			bagRef = GameObject.Find("Interface").transform.FindChild("bag").GetComponent<Handbag>();
		}
		refPlayerScript = GameObject.Find("Player").GetComponent<Player>();
		refAudioSource = Camera.main.GetComponent<AudioSource>();
		refInterface = GameObject.Find("Interface");
		dialogBtnGroup = GameObject.Find("DialogBtns");
		for(int i = 0; i < dialogBtnGroup.transform.childCount; i++)
		{
			dialogBtnsRef[i] = dialogBtnGroup.transform.GetChild(i).gameObject;
		}
	}
	
	/// <summary>
	/// INIT
	/// </summary>
	private void initDialog()
	{
		// Reached through SendMessage from InteractiveCharacters.initTalk. All four shared button
		// flags are blocked; flag 3 alone is released 0.25 s later by allowToPressButton, while
		// flags 0 to 2 stay blocked until endedConversation.
		refInterface.SetActive(false);
		if(Main.GetAspectRatio() == "16:9")
		{
			bagRef.gameObject.transform.parent.FindChild("menu").gameObject.SetActive(false);
			bagRef.gameObject.SetActive(false);
		}
		Main.canTouchButtonArray[0] = false;
		Main.canTouchButtonArray[1] = false;
		Main.canTouchButtonArray[2] = false;
		Main.canTouchButtonArray[3] = false;
		canSkipText = true;
		if(startWithOptions)
		{
			openOptions(0);
		}
		// Cleared so the end state of the previous conversation can't make Update restore the
		// interface in the middle of this one.
		closedConversation = false;
		Invoke ("allowToPressButton", 0.25f);
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		skipAudio();
		
		// A silent source with isTalking still set means a line has just finished or been skipped;
		// isTalking is cleared first so this runs once per line. An open conversation continues
		// through setResponse; a closed one has just finished its last line, so the interface and,
		// on 16:9, the bag and menu come back.
		if(!refAudioSource.isPlaying)
		{
			refSubtitle.SetActive(false);
			if(isTalking)
			{
				isTalking = false;
				
				if(!closedConversation)
				{
					setResponse();
				}
				else
				{
					refInterface.SetActive(true);
					if(Main.GetAspectRatio() == "16:9")
					{
						bagRef.gameObject.transform.parent.FindChild("menu").gameObject.SetActive(true);
						bagRef.gameObject.SetActive(true);
					}
					closedConversation = false;
				}
			}
		}
	}
	
	
	/// <summary>
	/// 	LERGA BOTÕES
	/// </summary>
	private void allowToPressButton()
	{
		Main.canTouchButtonArray[3] = true;
	}
	
	/// <summary>
	/// 	OPÇÕES E ESCOLHAS
	/// </summary>
	private void openOptions(int idOptions)
	{
		// selectedOptions is sized on first opening to the Portuguese option count and then kept
		// on the DialogOptions entry, so options already chosen stay dimmed to half alpha on later
		// visits. The English array must be at least as long.
		if(arrayOfOptions[idOptions].selectedOptions.Length == 0)
		{
			arrayOfOptions[idOptions].selectedOptions = new bool[arrayOfOptions[idOptions].arrayOfOptionsPt.Length];
		}
		
		// Buttons past the page's count are left as they are; closeMenu hides all four each time a
		// line plays.
		for(int i = 0; i < arrayOfOptions[idOptions].arrayOfOptionsPt.Length; i++)
		{
			dialogBtnsRef[i].SetActive(true);
			string auxSubtitleToShow = string.Empty;
			if(Main.languageId == 0)
			{
				auxSubtitleToShow = arrayOfOptions[idOptions].arrayOfOptionsPt[i];
			}
			else if(Main.languageId == 1)
			{
				auxSubtitleToShow = arrayOfOptions[idOptions].arrayOfOptionEn[i];
			}
			
			// Labels over 35 characters wrap at the first space found at or after index 35.
			if(auxSubtitleToShow.Length > 35)
			{
				auxSubtitleToShow = breakText(auxSubtitleToShow, 35);
			}
			
			dialogBtnsRef[i].transform.FindChild("TextBtns").GetComponent<TextMesh>().text = auxSubtitleToShow;
			if(arrayOfOptions[idOptions].selectedOptions[i])
			{
				dialogBtnsRef[i].GetComponent<SpriteRenderer>().color = new Color(1f, 1f ,1f,0.5f);
			}
			else
			{
				dialogBtnsRef[i].GetComponent<SpriteRenderer>().color = new Color(1f, 1f ,1f,1f);
			}
			
		}
		
		currentOptions = idOptions;
	}
	
	private void selectedBtn(GameObject refBtnPressed)
	{
		timeToSkip = 0f; 
		// The button's GameObject name picks the slot: "Btn1" plays response slot 0 and marks
		// option 0 chosen, through "Btn4" for slot 3; other names do nothing. A response id of -1
		// makes playDialog end the conversation.
		switch(refBtnPressed.name)
		{
		case "Btn1":
			playDialog(arrayOfOptions[currentOptions].arrayOfDialogResponcesId[0]);
			arrayOfOptions[currentOptions].selectedOptions[0] = true;
			break;
		case "Btn2":
			playDialog(arrayOfOptions[currentOptions].arrayOfDialogResponcesId[1]);
			arrayOfOptions[currentOptions].selectedOptions[1] = true;
			break;
		case "Btn3":
			playDialog(arrayOfOptions[currentOptions].arrayOfDialogResponcesId[2]);
			arrayOfOptions[currentOptions].selectedOptions[2] = true;
			break;
		case "Btn4":
			playDialog(arrayOfOptions[currentOptions].arrayOfDialogResponcesId[3]);
			arrayOfOptions[currentOptions].selectedOptions[3] = true;
			break;
		}
	}
	
	
	/// <summary>
	/// 	DIALOGO
	/// </summary>
	public void playDialog(int idOfDialog)
	{
		timeToSkip = 0f;
		closeMenu();
		// Flags 0 to 2 stay blocked while the line plays; endedConversation is what releases them.
		Main.canTouchButtonArray[0] = false;
		Main.canTouchButtonArray[1] = false;
		Main.canTouchButtonArray[2] = false;
		
		print(idOfDialog);
		// Id -1 is the exit: the fixed closing line is shown and voiced as the player's, can't be
		// skipped, and endedConversation clears currentDialog and unlocks flags 0 to 2 after 0.15
		// s.
		if(idOfDialog == -1)
		{
			showText(closedDialog[Main.languageId]);
			closedConversation = true;
			canSkipText = false;
			playAudio(refPlayerScript.deixaPraLaAudio[Main.languageId], true);
			endedConversation();
			return;
		}
		
		showText(arrayOfDialogs[idOfDialog].dialogSubtitle[Main.languageId]);
		playAudio(arrayOfDialogs[idOfDialog].dialogAudio[Main.languageId],arrayOfDialogs[idOfDialog].isFromPlayer );
		
		// setResponse reads this line's typeOfResponse and idOfResponse when its audio ends.
		currentDialog = arrayOfDialogs[idOfDialog];
		
		// Only character lines animate the character, with its own animationToPlay if set, else
		// defautTalkAnimation; player lines start the player's talk animation in playAudio
		// instead.
		if(!currentDialog.isFromPlayer)
		{
			if(currentDialog.animationToPlay != string.Empty)
			{
				playAnimation(currentDialog.animationToPlay);	
			}
			else
			{
				playAnimation(defautTalkAnimation);
			}
			
		}
	}
	
	private void closeMenu()
	{
		for(int i = 0; i < dialogBtnsRef.Length; i++)
		{
			dialogBtnsRef[i].SetActive(false);
		}
	}
	
	private void showText(string value)
	{
		
		if (value.Length > 60) 
		{
			value = breakText(value, 60);
		}
		refSubtitle.SetActive(true);
		refSubtitle.transform.FindChild("text").GetComponent<TextMesh>().text = value;
	}
	
	/// <summary>
	/// Example: a 70-character line with limit 60 and its first space at or after index 60 at index
	/// 63 becomes the first 63 characters, "\n", then the last 7 starting with that space. With no
	/// space from the limit on, the text is returned unchanged; only one break is ever made.
	/// </summary>
	private string breakText(string value, int lenghOfString)
	{
		int wordPos = lenghOfString;
		
		for(int i = wordPos; i < value.Length; i++)
		{
			string aux = value.Substring(i, 1);
			if(aux == " ")
			{
				string firstHalf = value.Substring(0,i);
				string secondHalf = value.Substring(i, value.Length - firstHalf.Length);
				
				
				return firstHalf + "\n" + secondHalf;
			}
		}
		return value;
	}
	
	private void playAudio(AudioClip audioToPlay, bool isPlayer)
	{
		refAudioSource.clip = audioToPlay;
		// isTalking is the flag Update and skipAudio watch to notice the line ending.
		isTalking = true;
		refAudioSource.Play();
		// Player lines turn lip sync off, use pitch 1.5 when Main.isInva is set and 1 otherwise,
		// and start the player's talk animation; character lines use pitch 1, stop the player
		// talking and start lip sync with maxMouthOpening.
		if(isPlayer)
		{
			refLipSync.desactivate();
			
			if(Main.isInva)
			{
				refAudioSource.pitch = 1.5f;
			}
			else
			{
				refAudioSource.pitch = 1f;
			}
			refPlayerScript.talkAnimation();
		}
		else
		{
			refAudioSource.pitch = 1f;
			refPlayerScript.stopTalking();
			refLipSync.Init(maxMouthOpening, false);
		}
	}
	
	
	
	
	//----------------------------------------RESPOSTAS---------------------------------------//
	private void setResponse()
	{
		// Called once per finished line from Update. The "idle" call also flips objectToShow of
		// the line that just ended, so an object shown when a character line started is hidden
		// here.
		playAnimation("idle");
		timeToSkip = 0f;
		
		print("ESTOY NO SET RESPONDE");
		
		if(currentDialog == null)
		{
			return;
		}
		
		print(currentDialog.typeOfResponse);
		switch(currentDialog.typeOfResponse)
		{
		case "dialog":
			
			// Under "dialog", an idOfResponse of -1 returns to option page 0 instead of ending the
			// talk.
			if(currentDialog.idOfResponse == -1)
			{
				openOptions(0);
			}
			else
			{
				playDialog(currentDialog.idOfResponse);
			}
			break;
		case "options":
			openOptions(currentDialog.idOfResponse);
			
			break;
		// idOfResponse is the item id; it joins Main.arrayOfItensPlayerHas and the bag opens only
		// when Main.itensCatched does not already mark it, so a repeated branch gives the item
		// once. The conversation ends either way.
		case "giveItem":
			
			refInterface.SetActive(true);
			if(Main.GetAspectRatio() == "16:9")
			{
				bagRef.gameObject.transform.parent.FindChild("menu").gameObject.SetActive(true);
				bagRef.gameObject.SetActive(true);
			}
			if(!Main.itensCatched[currentDialog.idOfResponse])
			{
				Main.arrayOfItensPlayerHas.Add(currentDialog.idOfResponse);
				Main.itensCatched[currentDialog.idOfResponse] = true;
				
				bagRef.openBag();
			}
			endedConversation();
			break;
		case "takeItem":
			endedConversation();
			refInterface.SetActive(true);
			if(Main.GetAspectRatio() == "16:9")
			{
				bagRef.gameObject.transform.parent.FindChild("menu").gameObject.SetActive(true);
				bagRef.gameObject.SetActive(true);
			}
			bagRef.openBag();
			break;
		// The method is sent by name to scriptToCall's GameObject; nothing here ends or continues
		// the conversation.
		case "callExternalEvent":
			currentDialog.scriptToCall.SendMessage(currentDialog.methodToCall);
			break;
		default:
			Debug.LogWarning("NÃO POSSUI UMA RESPOSTA VALIDA "+ currentDialog.typeOfResponse);
			break;
		}
	}
	
	
	private void playAnimation(string animationName)
	{

		if(currentDialog == null)
		{
			return;
		}
		// For a character line, playDialog's call shows objectToShow and setResponse's "idle" call
		// on the same line hides it.
		if(currentDialog.objectToShow != null)
		{
			if(hasShowedObject)
			{
				hasShowedObject = false;
				currentDialog.objectToShow.SetActive(false);
			}
			else
			{
				currentDialog.objectToShow.SetActive(true);
				hasShowedObject = true;
			}
		}
		
		
		
		
		// Skipping CrossFade when the clip already plays keeps a repeated talk animation from
		// restarting.
		if (!refAnimations.IsPlaying(animationName)) 
		{
			
			refAnimations.CrossFade(animationName);
		}
	}
	
	private	void endedConversation()
	{
		print("CABO CONVERSA");
		// Dropping currentDialog makes later setResponse calls stop early; flags 0 to 2 unlock
		// 0.15 s later through allowToPressBtns.
		closedConversation = true;
		currentDialog = null;
		Invoke ("allowToPressBtns", 0.15f);
		timeToSkip = 0f; 
		closeMenu();
	}
	
	private void allowToPressBtns()
	{
		Main.canTouchButtonArray[0] = true;
		Main.canTouchButtonArray[1] = true;
		Main.canTouchButtonArray[2] = true;
	}
	
	
	// PULAR O DIALOGO
	private void skipAudio()
	{
		if(isTalking)
		{
			timeToSkip += Time.deltaTime;
			// On touch devices only a single finger lifting counts, so multi-finger touches never
			// skip; elsewhere a left-button release does.
			if(timeToSkip >=0.25f)
			{
				if(Main.isOnTouchDevice())
				{
					if (Input.touchCount == 1)
					{
						if (Input.GetTouch(0).phase == TouchPhase.Ended)
						{
							
							timeToSkip = 0f;
							stopAudio();
						}
					}
				}
				else
				{
					if ( Input.GetMouseButtonUp(0) )
					{
						timeToSkip = 0f;
						stopAudio();
					}
				}
			}
		}
	}
	
	
	private void stopAudio()
	{
		
		if(!canSkipText)
		{
			return;
		}
		
		// For an open conversation the audio stops but isTalking stays set, so the next Update
		// sees a silent source and calls setResponse as if the line had ended. For a closed one
		// the audio keeps playing while the interface returns at once.
		refSubtitle.SetActive(false);
		
		if(isTalking)
		{
			if(!closedConversation)
			{
				refAudioSource.Stop();
				timeToSkip = 0f;
				refLipSync.desactivate();
				refPlayerScript.stopTalking();
			}
			else
			{
				closedConversation = false;
				refInterface.SetActive(true);
				if(Main.GetAspectRatio() == "16:9")
				{
					bagRef.gameObject.transform.parent.FindChild("menu").gameObject.SetActive(true);
					bagRef.gameObject.SetActive(true);
				}
			}
		}
	}
}

/// <summary>
/// One voiced line of a conversation and what follows it once its audio ends.
/// </summary>
[System.Serializable]
public class DialogBranch
{
	public string[] dialogSubtitle;
	public AudioClip[] dialogAudio;
	public bool isFromPlayer;
	public string animationToPlay = string.Empty;
	public string typeOfResponse;
	public int idOfResponse;
	public MonoBehaviour scriptToCall;
	public string methodToCall;
	public GameObject objectToShow;
}

/// <summary>
/// One page of option buttons, in both languages, with the dialog each option plays.
/// </summary>
[System.Serializable]
public class DialogOptions
{
	public string[] arrayOfOptionsPt;
	public string[] arrayOfOptionEn;
	public int[] arrayOfDialogResponcesId;
	public bool[] selectedOptions = new bool[0];
}

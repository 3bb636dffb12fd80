/*
 * Base for things the player can look at, take or talk to. Each action shows a subtitle and plays
 * a clip, both picked by Main.languageId, on dialogAudioSource, which locks buttons 0 to 2 and may
 * hide the bag; Update, or a tap through skipAudio, undoes that when the clip ends and calls the
 * finishedTalking hook. take walks the player to patchObject, and takeObject either speaks,
 * refuses when the bag is full or adds idObject to Main's inventory. Subclasses extend it through
 * init, complementUpdate and finishedTalking.
 */
using UnityEngine;
using System.Collections.Generic; //LIST

public class InteractiveObjects : MonoBehaviour 
{
	//---------------------VARIAVEIS QUE PODEM MUDAR. MOLDAR TEXTO DO BUTTON ------------------------//
	public Transform posToLook;
	
	public GameObject refPlayer;
	protected Player refPlayerScript;
	public string[] lookSubtitle;
	public AudioClip[] lookAudio;
	public string[] talkSubtitle;
	public AudioClip[] talkAudio;
	public string[] takeSubitile;
	public AudioClip[] takeAudio;
	
	//--------------------COLOCAR NO SCRIPT DO CHARACTER --------------------------------//
	public GameObject subtitle;
	public AudioSource dialogAudioSource;
	
	//-----------------------------COLOCAR NA PORTA DE HERE----------------------------------//
	public int idObject;
	public bool canCatch;
    public GameObject patchObject;

	public string catchAnimationStyle = string.Empty;
	public float maxTimeAnimation;
	
	//------------------METODO A SER CHAMADO PELO PLAYER ALEM NA CONVERSA
	public string MethodToCall;
	
	public Transform		directionToLookAt;
	protected bool 			audioIsActive;
	private Handbag			bagRef;
	private GameObject		bagGO;
	
	/// <summary>
	/// Seconds since the clip started; taps skip only from 0.25 s, as in DialogTree.
	/// </summary>
	private float timeToSkip; 
	
	///
	/// 	SE É UM BUTTON QUE PODE BLOQUEAR A BOLSA
	///
	public bool canHideBag = true;
	
	///
	/// 	VERIFICAR SE ELA TEM ESPAÇO NA BOLSA PARA COLETAR
	///
	private bool hasSpaceInBag = true;
	private string[] cantCatchItemText = new string[2] 
	{ "Isso não cabe na minha bolsa!", "This doesn't fit in my bag"};
	
	void Start ()
	{
		refPlayer = GameObject.Find("Player");
		// Catchable items already marked in Main.itensCatched are destroyed on scene load, so a
		// collected item stays gone across level changes; Destroy acts at frame end, so the rest
		// of Start still runs.
		if(canCatch && Main.itensCatched[idObject])
		{
			Destroy(gameObject);
		}
		if(Main.GetAspectRatio() == "16:9")
		{
			bagGO = GameObject.Find("Borda").transform.FindChild("bag").gameObject;
		}
		else
		{
			bagGO = GameObject.Find("Interface").transform.FindChild("bag").gameObject;
		}
		bagRef = bagGO.GetComponent<Handbag>();
		refPlayerScript = refPlayer.GetComponent<Player>();
		init();
	}
	
	public virtual void init ()
	{
		
	}
	
	void Update ()
	{	
		skipAudio();
		if(!dialogAudioSource.isPlaying)
		{
			subtitle.SetActive(false);
			// audioIsActive marks a clip this object started; clearing it first makes this cleanup
			// run once per clip.
			if(audioIsActive)
			{
				audioIsActive = false;
				Main.canTouchButtonArray[0] = true;
				Main.canTouchButtonArray[1] = true;
				Main.canTouchButtonArray[2] = true;
				finishedTalking();
				timeToSkip = 0f;
				refPlayerScript.stopTalking();
				if(Main.hasBag)
				{
					bagGO.SetActive(true);
				}
			}
		}
		complementUpdate();
	}
	
	public virtual void complementUpdate()
	{
		
	}
	
	public virtual void finishedTalking()
	{
		
	}
	
	//-----------------BUTTONS----------------//
	public virtual void look()
	{
		// A walk in progress is stopped so the player turns and speaks in place.
		if(refPlayerScript.isMoving)
        {
            refPlayerScript.state = "idle";
            Camera.main.GetComponent<PatchFinding>().stopMoviment();
        }
		redirectionPlayer();
		displayText(lookSubtitle[Main.languageId]);
		playAudio(lookAudio[Main.languageId]);
	}
	public virtual void talk()
	{
		if(refPlayerScript.isMoving)
        {
            refPlayerScript.state = "idle";
            Camera.main.GetComponent<PatchFinding>().stopMoviment();
        }
		redirectionPlayer();
		displayText(talkSubtitle[Main.languageId]);
		playAudio(talkAudio[Main.languageId]);
	}
	
	public virtual void take()
	{
		// Repeat take on the object already targeted sets isRunning.
		if(refPlayerScript.refObjectInteracting == this)
		{
			refPlayerScript.isRunning = true;
		}
		else
		{
		
			refPlayerScript.refObjectInteracting = this;
			refPlayerScript.isGoingToCatch = true;
			
			Camera.main.GetComponent<PatchFinding>().gotoPoint(patchObject, "object");
			
			// maxTimeCatch is the catch time handed to Player: with five held items or no bag it
			// is 0, except for objects named "bolsa" or "mumia", which keep maxTimeAnimation. E.g.
			// with 5 items and maxTimeAnimation 1.2, an ordinary object gets 0.
			if(Main.arrayOfItensPlayerHas.Count == 5 || !Main.hasBag)
			{
				if(this.name != "bolsa" && this.name != "mumia")
				{
					refPlayerScript.maxTimeCatch = 0;
				}
				else
				{
					refPlayerScript.maxTimeCatch = maxTimeAnimation;
				}
			}
			else
			{
				refPlayerScript.maxTimeCatch = maxTimeAnimation;
			}
		}
	}
	
	//-----------------REDIRECIONAR DIRECAO DO PERSONAGEM PRO OBJETO.. DISPLAY DA DESCRIÇÃO----------------//
	protected void redirectionPlayer()
	{
		refPlayerScript.rotateToObject(posToLook);
		refPlayerScript.talkAnimation();
	}
	
	//-----------------DISPLAY DA DESCRIÇÃO-----------------------------------------------------------------//
	protected void displayText(string textToShow)
	{
		subtitle.SetActive(true);
		subtitle.transform.FindChild("text").GetComponent<TextMesh>().text = textToShow;
	}
	
	//--------------TOCAR AUDIO--------------------------//
	protected void playAudio(AudioClip audioToPlay)
	{
		dialogAudioSource.clip = audioToPlay;
		audioIsActive = true;
		// Buttons 0 to 2 stay locked until Update or stopAudio see the clip end; with canHideBag
		// the bag is hidden and shown again afterwards only if Main.hasBag.
		Main.canTouchButtonArray[0] = false;
		Main.canTouchButtonArray[1] = false;
		Main.canTouchButtonArray[2] = false;
		dialogAudioSource.Play();
		refPlayerScript.talkAnimation();
		if(Main.isInva)
		{
			dialogAudioSource.pitch = 1.25f;
		}
		if(canHideBag)
		{
			print("HIDE");
			bagGO.SetActive(false);
		}
	}
	
	//-------------------FOI COLETADO, TERMINA SUA TAREFA--------------------------------------------------//
	public virtual void takeObject()
	{
		if(!canCatch)
		{
			redirectionPlayer();
			displayText(takeSubitile[Main.languageId]);
			playAudio(takeAudio[Main.languageId]);
		}
		else
		{
			// Same cap as take: five held items or no bag gives the player's refusal line;
			// otherwise idObject is recorded in both Main lists, the object hidden, buttons
			// unlocked and bagRef.openBag called.
			if(Main.arrayOfItensPlayerHas.Count == 5 || !Main.hasBag)
			{
				displayText(cantCatchItemText[Main.languageId]);
				playAudio(refPlayerScript.cantCatchAudio[Main.languageId]);
			}
			else
			{
				Main.arrayOfItensPlayerHas.Add(idObject);
				Main.itensCatched[idObject] = true;
				gameObject.SetActive(false);
				Main.canTouchButtonArray[0] = true;
				Main.canTouchButtonArray[1] = true;
				Main.canTouchButtonArray[2] = true;
				bagRef.openBag();
			} 
			
			refPlayerScript.rotateToObject(posToLook);
		}
	}
	
	// PULAR O DIALOGO
	private void skipAudio()
	{
		// A single touch lifting, or a left mouse release, ends the clip early.
		if(audioIsActive)
		{
			timeToSkip += Time.deltaTime;
			if(timeToSkip >=0.25f)
			{
				if(Main.isOnTouchDevice())
				{
					if (Input.touchCount == 1)
					{
						if (Input.GetTouch(0).phase == TouchPhase.Ended)
						{
							stopAudio();
						}
					}
				}
				else
				{
					if ( Input.GetMouseButtonUp(0) )
					{
						stopAudio();
					}
				}
			}
		}
	}
	
	private void stopAudio()
	{
		// Clearing audioIsActive first stops Update from repeating this cleanup when it sees the
		// stopped source.
		audioIsActive = false;
		Main.canTouchButtonArray[0] = true;
		Main.canTouchButtonArray[1] = true;
		Main.canTouchButtonArray[2] = true;
		dialogAudioSource.Stop();
		timeToSkip = 0f;
		finishedTalking();
		refPlayerScript.stopTalking();
		
		if(Main.hasBag)
		{
			bagGO.SetActive(true);
		}
	}
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MemoryGame : Minigame {

    public Salesman refSalesman;// the ref to the table and all that

	public Transform[] Slots; // shuffles between these slots
    public Transform[] ErrorSlots; // the xmark of errors
    public Sprite errorOn, errorOff; // sprites to show how many errors the player made

    public MasterButton cardButtons;
	public GameObject CardPrefab; // what gets instantiated for every card
    public GameObject ErrorPrefab; // what gets instantied for every xmark

    public AudioClip ASFX_Click, ASFX_Right, ASFX_Wrong, ASFX_Victory;
    public Texture2D[] Card3DTextures;

	private MemoryGameCard[] cards; // 16 cards
	private MemoryGameCard activeCardPing; // card 1
	private MemoryGameCard activeCardPong; // card 2

    private GameObject[] errors; // 5 errors reminders

    private int curErrors = 0; // error reminders counter

    private bool canPlay = false; // the game is shuffling, can't access inputs yet

	public override void Start () {

        // adding the 5 xmarks reminders
        errors = new GameObject[5];
        for (int i = 0; i < errors.Length; i++)
        {
            GameObject newError = Instantiate(ErrorPrefab);
            newError.transform.parent = ErrorPrefab.transform.parent;
            newError.GetComponent<SpriteRenderer>().sprite = errorOff;
            newError.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            errors[i] = newError;
            errors[i].transform.position = ErrorSlots[i].position;
            errors[i].transform.rotation = ErrorSlots[i].rotation;
        }

        // create cards first, then starts a "rematch"
        CreateCards();
        // Cards must exist before NewMatch, which resets their state, shuffles slots and schedules
        // the preview.
        NewMatch();

		base.Start ();
	}

    // it only creates a new game
	private void CreateCards()
	{
		// Sixteen cards make eight pairs, so Card3DTextures needs at least eight entries and Slots
		// and cardButtons.arrayOfButtonsToCheck at least sixteen.
		cards = new MemoryGameCard[16];
		int id = 0;
		for (int i = 0; i < cards.Length; i++) {
			// every 2 cards become the same id
			if ((i % 2) == 0)id++; 

			MemoryGameCard newCard = new MemoryGameCard();
			
			// now instantiate a new 3d card
			GameObject newObj = Instantiate(CardPrefab);
			newObj.transform.parent = CardPrefab.transform.parent;
            newObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            newCard.Card = newObj.GetComponent<MemoryGameCard3D>();

			//properly setup the texture ID
			newCard.Card.ObjectWithMaterial.GetComponent<Renderer>().material.mainTexture = Card3DTextures[id - 1]; // index is ID minus 1
			newCard.ID = id;

            // The object name is the card index, and CardButton parses it back to find the card,
            // so it has to stay a plain integer string.
            newObj.name = i.ToString();
            cardButtons.arrayOfButtonsToCheck[i] = newObj.name; // so the masterbutton will know
			
			cards[i] = newCard;	
		}
	}

	
	// use only to shuffle, preview and prepare a card for gameplay
    public override void NewMatch()
	{
        // can't play it yet, while it's creating, previewing and shuffling
        canPlay = false;

        //first, flip all cards face down if up
        for(int i = 0; i < cards.Length; i++)
		{
			cards[i].State = MemoryGameCardState.FACE_DOWN;	
		}

		// drop old active
		activeCardPing = null;
		activeCardPong = null; 

		// Shuffle reorders Slots rather than cards, so PlaceCards can pair card i with slot i.
		Shuffle ();
		PlaceCards ();
		DoPreview ();
        
        base.NewMatch();
    }

	// the cards button 
	public void CardButton(GameObject buttonGO)
	{
        // The index is parsed before the canPlay check, so a button whose name is not an integer
        // throws even while input is locked.
        int index = System.Convert.ToInt32(buttonGO.name);
        if (!canPlay) return;

        MemoryGameCard curSelected = cards[index];		
		// if not "face down" it's already active or face up already...
		if (curSelected.State != MemoryGameCardState.FACE_DOWN)return;
	
		if (activeCardPing == null) {
			// if it is the first card, turn it face up, wait for "two-card-pick"	
			curSelected.State = MemoryGameCardState.ACTIVE;
			activeCardPing = curSelected;
            GetComponent<AudioSource>().clip = ASFX_Click;
            GetComponent<AudioSource>().Play();
            return;
		}else{		
			// this is the second card, make it active and flip both cards after a moment	
			activeCardPong =  curSelected;
			activeCardPong.State = MemoryGameCardState.ACTIVE;
            // Input stays locked for the second between picking the second card and CompareCards.
            canPlay = false;
            Invoke("CompareCards",1.0f);
            GetComponent<AudioSource>().clip = ASFX_Click;
            GetComponent<AudioSource>().Play();
        }
	}
		
	private void CompareCards()
	{
		// Both active cards must be set; a NewMatch running before this delayed call clears them
		// and the comparison is skipped.
		if (activeCardPing == null)  return; 
		if (activeCardPong == null)  return; 

		if (activeCardPing.ID == activeCardPong.ID) {
			// Correct match, leave both cards up.
			activeCardPing.State = MemoryGameCardState.FACE_UP;
			activeCardPong.State = MemoryGameCardState.FACE_UP;
            GetComponent<AudioSource>().clip = ASFX_Right;
            GetComponent<AudioSource>().Play();

			// give back 1 attempt. if there is any
            ReduceErrors();

			// has victory?
			if(CheckVictory ())
            {
                GetComponent<AudioSource>().clip = ASFX_Victory;
                GetComponent<AudioSource>().Play();
                refSalesman.SendMessage("wonMemoryGame");
                removeCards();
                return;
            }
		}else{
			// wrong
			activeCardPing.State = MemoryGameCardState.FACE_DOWN;
			activeCardPong.State = MemoryGameCardState.FACE_DOWN;
            GetComponent<AudioSource>().clip = ASFX_Wrong;
            GetComponent<AudioSource>().Play();
            DoError();
            // The fifth wrong pair ends the round; canPlay stays false until GameOver rebuilds the
            // board three seconds later.
            if (curErrors >= 5)
            {
                Debug.LogWarning("GAME OVER!");
                Invoke("GameOver", 3.0f);
                return;
            }


        }
		
		// clean active
		activeCardPing = null;
		activeCardPong = null;
        canPlay = true;
        }

    // remove every card on the minigam
    private void removeCards()
    {
        for (int i = 0; i < cards.Length; i++)
        {
            Destroy(cards[i].Card.gameObject);
        }

        for (int i = 0; i < errors.Length; i++)
        {
            Destroy(errors[i].gameObject);
        }
    }

    private bool CheckVictory()
	{
		for (int i = 0; i < cards.Length; i++) {
			if (cards[i].State != MemoryGameCardState.FACE_UP)
				return false;		
		}
		return true;
	}

     private void GameOver()
    {
        canPlay = false;
        for (int i = 0; i < cards.Length; i++)
        {
            // Only the card objects are destroyed and rebuilt; the error marks are reused and just
            // switched off.
            Destroy(cards[i].Card.gameObject);
        }
        ResetErrors();
        CreateCards();
        NewMatch();
    }

    // reset visual erros
    private void ResetErrors()
    {
        for (int i = 0; i < errors.Length; i++)
        {
            errors[i].GetComponent<SpriteRenderer>().sprite = errorOff;
        }
        curErrors = 0;
    }

    // reduce an error back
    private void ReduceErrors()
    {
        // Clamped at zero so a match with no errors still indexes errors[0] instead of -1.
        curErrors = Mathf.Max(curErrors - 1, 0);
        errors[curErrors].GetComponent<SpriteRenderer>().sprite = errorOff;
    }

    // call when the player is wrong
    private void DoError()
    {
        // curErrors indexes the next unlit mark, so it must be below five here; the game-over
        // check after the fifth error keeps it in range.
        errors[curErrors].GetComponent<SpriteRenderer>().sprite = errorOn;
        curErrors++;
    }

    // shuffling, of course
	private void Shuffle()
	{		
		List<Transform> tempList = new List<Transform>(Slots);
        // Fisher-Yates style draw without replacement: each slot is taken once, giving a random
        // permutation of the same transforms.
        Slots = new Transform[Slots.Length];
		for (int i = 0; i < Slots.Length; i++) {
			int index = Random.Range(0,tempList.Count);
            Slots[i] = tempList[index];
			tempList.RemoveAt(index);
		}
	}

	// once again, place every card
    private void PlaceCards()
	{	
		for(int i = 0; i < cards.Length; i++)
		{
			cards[i].Card.transform.position = Slots[i].position;
			cards[i].Card.transform.rotation = Slots[i].rotation;
		}	
	}

	// just preview time
    private void DoPreview()
	{
		// delay it
		Invoke ("PreviewBegin",1.0f);
		// The preview starts one second after the match begins and lasts six seconds; canPlay only
		// turns true when it ends.
		Invoke ("PreviewEnd",7.0f);
	}

	private void PreviewBegin()
	{		
		for(int i =0; i < cards.Length; i++)
		{
			cards[i].State = MemoryGameCardState.PREVIEW;		
		}
	}

	// and end, flip cards down
	private void PreviewEnd()
	{
		for(int i =0; i < cards.Length; i++)
		{
			cards[i].State = MemoryGameCardState.FACE_DOWN;	
		}
        canPlay = true;
	}
	




}


// a simple model to describe a game card
[System.Serializable]
public class MemoryGameCard
{
	public MemoryGameCard3D Card;
	private MemoryGameCardState state;
	public int ID = 1;
	
	/// <summary>
	/// Setting the state plays the flip animation only when the card actually changes between face
	/// down and any face-up state, so repeated sets don't replay it.
	/// </summary>
	public MemoryGameCardState State 
	{
		get{ return state;}
	    set{
			switch(value){
					case MemoryGameCardState.ACTIVE:
					case MemoryGameCardState.FACE_UP:
					case MemoryGameCardState.PREVIEW:
					if(state == MemoryGameCardState.FACE_DOWN){
						Card.FlipUp();
					}
					break;

				    case MemoryGameCardState.FACE_DOWN:
						if(state != MemoryGameCardState.FACE_DOWN){
							Card.FlipDown();
						}
					break;
			}
			// The new state is stored after the check, because the check compares against the old
			// one.
			state = value;
		}  
	}
	
}

// face down first, so a new card starts face down
public enum MemoryGameCardState { FACE_DOWN, ACTIVE, FACE_UP, PREVIEW }

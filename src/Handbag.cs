/*
 * Inventory bag. openBag toggles: opening plays the sound, swaps the sprite, runs the stripe's
 * "open" animation and fills one slot per id in Main.arrayOfItensPlayerHas; closing swaps back,
 * runs "close" and hides the slots it filled. Start keeps the bag active only when Main.hasBag is
 * set.
 */
using UnityEngine;

public class Handbag : MonoBehaviour
{
	public GameObject bag, bagStripe;
	public Animator stripeAnimator;
	public AudioClip sfxOpenBag;
	public Sprite[] arrayOfItensImages = new Sprite[0];
	public GameObject[] arrayOfItensGameObjects = new GameObject[0];
	public Sprite openedBag;
	public Sprite closedBag;
	
	private int numberOfItens;
	private bool isOpen;
	public bool IsOpen
	{
		get { return isOpen; }
		set { isOpen = value; }
	}
	
	private Player refPLayer;
	private AudioSource refAudio;
	
	
	// Use this for initialization
	void Start ()
	{
		refAudio = Camera.main.GetComponent<AudioSource>();
		refPLayer = GameObject.Find("Player").GetComponent<Player>();
		if(Main.hasBag)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	
	/// <summary>
	/// 	ABRE E FECHA A BOLSA
	/// </summary>
	public void openBag()
	{
		if(!isOpen)
		{
			// Opening is refused while the player walks; closing is not.
			if (refPLayer.isMoving)
        	{
				return;
			}
			
			bagStripe.gameObject.GetComponent<Collider>().enabled = true;
			bagStripe.gameObject.SetActive(true);
			refAudio.clip = sfxOpenBag;
            refAudio.Play();
			gameObject.GetComponent<SpriteRenderer>().sprite = openedBag;
			isOpen = true;
			stripeAnimator.Play("open");
			// Slot i shows arrayOfItensImages at the i-th owned id, so owned ids {3, 0} fill slot
			// 0 with image 3 and slot 1 with image 0. The count is kept so closing hides the same
			// slots; there must be a slot for each owned item.
			numberOfItens = Main.arrayOfItensPlayerHas.Count;
			for(int i = 0; i < numberOfItens; i++)
			{
				arrayOfItensGameObjects[i].SetActive(true);
				arrayOfItensGameObjects[i].GetComponent<SpriteRenderer>().sprite = arrayOfItensImages[Main.arrayOfItensPlayerHas[i]];
				arrayOfItensGameObjects[i].GetComponent<Renderer>().enabled = true;
				arrayOfItensGameObjects[i].GetComponent<Collider>().enabled = true;
				arrayOfItensGameObjects[i].GetComponent<Item>().itemId = Main.arrayOfItensPlayerHas[i];
				arrayOfItensGameObjects[i].GetComponent<Item>().initialPosition = arrayOfItensGameObjects[i].transform.position;
			}
		}
		else
		{
			isOpen = false;
			gameObject.GetComponent<SpriteRenderer>().sprite = closedBag;
			bagStripe.GetComponent<Collider>().enabled = false;
			stripeAnimator.Play("close");
			for(int i = 0; i < numberOfItens; i++)
			{
				arrayOfItensGameObjects[i].SetActive(false);
			}
		}
	}	
}

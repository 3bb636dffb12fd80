/*
 * Shows one save slot in the menu and reacts when it is pressed. Start writes the slot number and
 * puts both labels on the GUI sorting layer. An active slot reads its stored level key from
 * PlayerPrefs to pick the title and thumbnail; an inactive slot shows the free-slot text. onPress
 * then acts according to Origin: it starts or warns about a new game, loads a game, or opens level
 * selection, passing the slot id to the MainMenu found in Start.
 */
using UnityEngine;

public class SaveSlot : MonoBehaviour
{
	public Sprite[] arrayOfSprites;
	public TextMesh textId;
	public TextMesh textTitle;
	public SpriteRenderer imageRenderer;
	
	/// <summary>
	/// Indexed by Main.languageId.
	/// </summary>
	private string[] titleFreeSloot = new string[]{"Slot livre", "Free Slot"};
	
	private bool isActive;
	private string origin;
	private int id;
	
	/// <summary>
	/// Start reads isActive and id, so both must be set before the slot's first frame.
	/// </summary>
	public bool IsActive{ get{ return isActive;} set{ isActive = value;} }
	public string Origin{ get{ return origin;} set{ origin = value;} }
	public int Id{ get{ return id;} set{ id = value;} }
	
	private int saveIndex;
	private string titleText;
	private string nameLevel;
	
	private MainMenu refMenu;
	
	// Use this for initialization
	void Start ()
	{
		// Puts a literal 0 before the one-based number: id 0 shows "01", and id 4 shows "05".
		textId.text = 0 + (id + 1).ToString();
		textId.GetComponent<Renderer>().sortingLayerName = "GUI";
		textId.GetComponent<Renderer>().sortingOrder = 10;
		
		textTitle.GetComponent<Renderer>().sortingLayerName = "GUI";
		textTitle.GetComponent<Renderer>().sortingOrder = 10;
		
		if(isActive)
		{
			// The key is stored per slot as "levelName" followed by the id, for example
			// "levelName2" for id 2.
			createSlot(PlayerPrefs.GetString("levelName" + id));
		}
		else
		{
			textTitle.text = titleFreeSloot[Main.languageId];
		}
		
		// Found by name, so the scene needs an object called MenuControler that carries a MainMenu
		// component.
		refMenu = GameObject.Find("MenuControler").GetComponent<MainMenu>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	private void onPress()
	{
		print("TOBAARGHH");
		
		// Origin is matched against exact strings; any other value does nothing.
		if(origin == "new game")
		{
			refMenu.idSaveSelected = id;
			
			if(isActive)
			{
				// SendMessage calls the MainMenu method by name. An occupied slot goes to
				// showWarning, and a free one goes straight to callNewGame.
				refMenu.SendMessage("showWarning");
			}
			else
			{
				refMenu.idSaveSelected = id;
				refMenu.SendMessage("callNewGame");
			}
			
			// The slot's parent is hidden in both cases, closing the slot list.
			transform.parent.gameObject.SetActive(false);
		}
		else if(origin == "load game")
		{
			// Free slots are ignored when loading.
			if(isActive)
			{
				refMenu.idSaveSelected = id;
				refMenu.SendMessage("loadGame");
			}
		}
		else if(origin == "stage select")
		{
			if(isActive)
			{
				// nameLevel is only set by setSaveIndex, which Start calls for active slots.
				Main.actualLevel = nameLevel;
				Application.LoadLevel("levelSelect");
			}
		}
	}
	
	private void createSlot(string levelName)
	{
		saveIndex = setSaveIndex(levelName);
		
		// arrayOfSprites needs at least 28 entries, because setSaveIndex can return up to 27.
		imageRenderer.sprite = arrayOfSprites[saveIndex];
	}
	
	/// <summary>
	/// Maps a stored level key to a localized title and a thumbnail index. Some keys share both,
	/// such as "2_2go" and "2_2back" (6) or "5_2" and "6_6" (18). An unknown key leaves the title
	/// text unchanged and returns 0.
	/// </summary>
	private int setSaveIndex(string levelName)
	{
		int saveIndexs = 0;
		
		switch(levelName)
		{
		case "1_1":
			defineTextTitle("Piramide","Pyramid");
			saveIndexs = 0;
			break;
		case "1_2":
			defineTextTitle("Câmara","Chamber");
			saveIndexs = 1;
			break;
		case "1_3":
			defineTextTitle("Deserto","Desert");
			saveIndexs = 2;
			break;
		case "1_4":
			defineTextTitle("Barraca vendedor","Seller tent");
			saveIndexs = 3;
			break;
		case "1_5":
			defineTextTitle("Rio Nilo","Nilo river");
			saveIndexs = 4;
			break;
		case "2_1":
			defineTextTitle("Próximo da esfinge","Nier Sphinx");
			saveIndexs = 5;
			break;
		case "2_2go":
			defineTextTitle("Rio","River");
			saveIndexs = 6;
			break;
		case "2_2back":
			defineTextTitle("Rio","River");
			saveIndexs = 6;
			break;
		case "2_3":
			defineTextTitle("Esfinge","Sphynx");
			saveIndexs = 7;
			break;
		case "2_4":
			defineTextTitle("Pata","Paw");
			saveIndexs = 8;
			break;
		case "2_5":
			defineTextTitle("Câmara do Anubis","Anubis chamber");
			saveIndexs = 9;
			break;
		case "3_1":
			defineTextTitle("Cleópatra","Cleopatra");
			saveIndexs = 10;
			break;
		case "4_1":
			defineTextTitle("Deposito","Deposit");
			saveIndexs = 11;
			break;
		case "4_2":
			defineTextTitle("Roma","Rome");
			saveIndexs = 12;
			break;
		case "4_3":
			defineTextTitle("Próximo Coliseu","Nier Colosseum");
			saveIndexs = 13;
			break;
		case "4_4":
			defineTextTitle("Coliseu","Colosseum");
			saveIndexs = 14;
			break;
		case "4_5":
			defineTextTitle("Coliseu entrada","Colosseum entrance");
			saveIndexs = 15;
			break;
		case "4_6":
			defineTextTitle("Arena","Arena");
			saveIndexs = 16;
			break;
		case "5_1":
			defineTextTitle("Palácio César","Caesar Palace");
			saveIndexs = 17;
			break;
		case "5_2":
			defineTextTitle("Aposentos César","Caeser's Chamber");
			saveIndexs = 18;
			break;
		case "6_1":
			defineTextTitle("Leopoldo","Leopold");
			saveIndexs = 19;
			break;
		case "6_2":
			defineTextTitle("Prisão","Prision");
			saveIndexs = 20;
			break;
		case "6_3":
			defineTextTitle("Passagem","Passage");
			saveIndexs = 21;
			break;
		case "6_4":
			defineTextTitle("Deposito prisão","Prision deposit");
			saveIndexs = 22;
			break;
		case "6_5":
			defineTextTitle("Dorminhoco","Sleepy");
			saveIndexs = 23;
			break;
		case "6_6":
			defineTextTitle("Aposentos César","Caeser's Chamber");
			saveIndexs = 18;
			break;
		case "6_7":
			defineTextTitle("Roma noite","Rome night");
			saveIndexs = 24;
			break;
		case "6_8":
			defineTextTitle("Barco","Boat");
			saveIndexs = 25;
			break;
		case "7_1":
			defineTextTitle("Cavalo","Horse");
			saveIndexs = 26;
			break;
		case "7_2":
			defineTextTitle("Esfinge","Sphynx");
			saveIndexs = 7;
			break;
		case "7_3":
			defineTextTitle("Câmara do Anubis","Anubis chamber");
			saveIndexs = 9;
			break;
		case "7_4":
			defineTextTitle("Pata","Paw");
			saveIndexs = 8;
			break;
		case "8_1":
			defineTextTitle("Cleópatra","Cleopatra");
			saveIndexs = 10;
			break;
		case "9_1":
			defineTextTitle("Praia","beach");
			saveIndexs = 27;
			break;
		case "9_2":
			defineTextTitle("Câmara do Anubis","Anubis chamber");
			saveIndexs = 9;
			break;
		}
		
		// Kept for the stage select branch of onPress, whether or not the key matched.
		nameLevel = levelName;
		
		return saveIndexs;
	}
	
	/// <summary>
	/// languageId 0 selects the first string, and any other value selects the second.
	/// </summary>
	private void defineTextTitle(string port,string eng)
	{
		if(Main.languageId == 0)
		{
			textTitle.text = port;
		}else{
			textTitle.text = eng;
		}
	}
}

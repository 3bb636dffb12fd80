using UnityEngine;

/// <summary>
/// On "MenuControler": the new game, load game and stage select buttons open the save slots, and
/// the chosen slot starts or loads its game.
/// </summary>
public class MainMenu : MonoBehaviour {

	public int idSaveSelected;
	public GameObject slotList;
	public GameObject warning;

	/// <summary>
	/// Reached through MasterButton; the button's name is the slots' origin: "new game", "load game"
	/// or "stage select".
	/// </summary>
	private void showSlots(GameObject buttonPressed) {
		for(int i = 0; i < slotList.transform.childCount; i++) {
			SaveSlot slot = slotList.transform.GetChild(i).GetComponent<SaveSlot>();
			slot.Id = i;
			slot.Origin = buttonPressed.name;
			slot.IsActive = PlayerPrefs.GetString("levelName" + i) != string.Empty;
		}
		slotList.SetActive(true);
	}

	private void showWarning() {
		warning.SetActive(true);
	}

	private void hideWarning() {
		warning.SetActive(false);
	}

	private void callNewGame() {
		Main.idSave = idSaveSelected;
		Main.resetMain();
		Main.clearSaveData(Main.idSave);
		// resetMain leaves the last door's spawn tile and scale.
		Main.playerScale = 0f;
		Main.lineOriginPlayer = -1;
		Main.actualLevel = "1_1";
		Application.LoadLevel(Main.actualLevel);
	}

	private void loadGame() {
		Main.idSave = idSaveSelected;
		// loadGame adds to the item list, so it starts empty.
		Main.resetMain();
		Main.loadGame();
		Application.LoadLevel(Main.actualLevel);
	}
}

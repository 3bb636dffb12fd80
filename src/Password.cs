using UnityEngine;

/// <summary>
/// Opens the password game; the right password opens the sphinx door.
/// </summary>
public class Password : MonoBehaviour {

	public GameObject passwordGame;
	public GameObject sphinxDoor;

	public void InitPasswordGame() {
		passwordGame.SetActive(true);
	}

	public void winGame() {
		Main.hasOpenedSphinxDoor = true;
		sphinxDoor.SetActive(true);
	}
}

using UnityEngine;

/// <summary>
/// Opens the password game from a dialog line; the right password opens the sphinx door and goes on
/// with the sphinx's conversation.
/// </summary>
public class Password : MonoBehaviour {

	public GameObject passwordGame;
	public GameObject sphinxDoor;
	/// <summary>
	/// The dialog played after the win; its response ends the conversation.
	/// </summary>
	public int idOfDialogAfterWin;
	private DialogTree refDialogTree;

	void Start () {
		refDialogTree = this.gameObject.GetComponent<DialogTree>();
	}

	public void InitPasswordGame() {
		passwordGame.SetActive(true);
	}

	public void winGame() {
		Main.hasOpenedSphinxDoor = true;
		sphinxDoor.SetActive(true);
		refDialogTree.closedConversation = false;
		refDialogTree.playDialog(idOfDialogAfterWin);
	}
}

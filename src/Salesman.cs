using UnityEngine;

/// <summary>
/// The seller beside the memory game: a dialog line opens the game, and winning it goes on with his
/// conversation.
/// </summary>
public class Salesman : MonoBehaviour {

	public MemoryGame memoryGame;
	/// <summary>
	/// The dialog played after the win; its response gives the prize.
	/// </summary>
	public int idOfDialogAfterWin;
	private DialogTree refDialogTree;

	void Start () {
		refDialogTree = this.gameObject.GetComponent<DialogTree>();
	}

	public void InitMemoryGame() {
		memoryGame.gameObject.SetActive(true);
	}

	private void wonMemoryGame() {
		memoryGame.WonMatch();
		refDialogTree.closedConversation = false;
		refDialogTree.playDialog(idOfDialogAfterWin);
	}
}

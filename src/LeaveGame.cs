/*
 * Confirmation dialog for quitting: either button reopens all four touch slots and hides the
 * dialog's parent. Leaving also shows the loading child of Interface, resets Main's progress and
 * loads the menu scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaveGame : MonoBehaviour {

	public Text leaveText;
	public Text yesText;
	public Text noText;

	// Use this for initialization
	void Start () {
		// Other language ids keep the texts set in the scene.
		if(Main.languageId == 1){
			leaveText.text = "Are you sure that you want to leave the game?";
			yesText.text = "Yes";
			noText.text = "No";
		}
	}
	
	public void PressedButton(bool isLeaving){
		Main.canTouchButtonArray[0] = true;
		Main.canTouchButtonArray[1] = true;
		Main.canTouchButtonArray[2] = true;
		Main.canTouchButtonArray[3] = true;

		transform.parent.gameObject.SetActive(false);

		if(isLeaving){
			
			GameObject.Find ("Interface").transform.FindChild("loading").gameObject.SetActive(true);
			Main.resetMain();
			Main.isReturningToHome = true;
			Application.LoadLevel ("menu");
		}
	}
}

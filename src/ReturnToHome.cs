using UnityEngine;

/// <summary>
/// Unlocks the end-game achievement and goes to the menu on the first tap or left click.
/// </summary>
public class ReturnToHome : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		Main.unlockAchievement("endGame");
	}
	
	// Update is called once per frame
	void Update () {
		if(Main.isOnTouchDevice())
		{
			// Any touch counts, including one held down while the scene loads.
			if(Input.touchCount > 0)
			{
				gotoHome();
			}
			
		}else{
			
			if(Input.GetMouseButtonDown(0))
			{
				gotoHome();			
			}
			
		}
		
	}
	
	void gotoHome() {
		Application.LoadLevel("menu");
	}
}

/*
 * Handles an open chest holding a doll (item 2) and a mirror (item 9). On start it hides any item
 * that is already caught. Picking an item records it in Main, opens the bag and closes the chest.
 */
using UnityEngine;

public class ChestController : MonoBehaviour {

	public GameObject refDoll;
	private Handbag refBag;
	public GameObject refMirror;
	
	void Start () {
		// For 16:9 screens the bag sits under a different UI root, so the lookup path depends on
		// the aspect ratio.
		if(Main.GetAspectRatio() == "16:9")
			refBag = GameObject.Find("Borda").transform.FindChild("bag").GetComponent<Handbag>();
		else
			refBag = GameObject.Find("Interface").transform.FindChild("bag").GetComponent<Handbag>();

		if(refDoll != null)
		{
			if(Main.itensCatched[2])
				refDoll.SetActive(false);
		}

		if(refMirror != null)
		{
			if(Main.itensCatched[9])
				refMirror.SetActive(false);
		}
	}

	/// <summary>
	/// Marks the doll as caught and adds it to the player's items, then hides it, opens the bag and
	/// closes the chest.
	/// </summary>
	private void gotDoll() {
		Main.itensCatched[2] = true;
		Main.arrayOfItensPlayerHas.Add(2);
		
		refDoll.SetActive(false);
		refBag.openBag();
		closeChest();
	}

	/// <summary>
	/// Re-enables touch buttons 0 to 2 and deactivates this chest object.
	/// </summary>
	private void closeChest()
	{
		Main.canTouchButtonArray[0] = true;
		Main.canTouchButtonArray[2] = true;
		Main.canTouchButtonArray[1] = true;
		this.gameObject.SetActive(false);
	}

	private void gotMirror()
	{
		Main.itensCatched[9] = true;
		Main.arrayOfItensPlayerHas.Add(9);
		
		refMirror.SetActive(false);
		refBag.openBag();
		closeChest();
	}
}

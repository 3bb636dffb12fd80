using UnityEngine;

public class ActivateBoat : MonoBehaviour {

    public GameObject boat; // boat
    public GameObject loading; // loading screen to check when it returns
    public GameObject mask; // mask to fix the problem with leaves
    public GameObject refChest; // script of the chest that will decide if to activate the mask

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        // This runs every frame after loading closes, and the mask only stays on while refChest is
        // inactive.
        if (!loading.activeSelf) {
            mask.SetActive(true);  
            boat.SetActive(true);

            if(refChest.activeSelf) { mask.SetActive(false); }
            else{ mask.SetActive(true); }
           
        }
	}
}

/*
 * Hides this door on scene start once the prison key has been given.
 */
using UnityEngine;

public class DoorPrison : MonoBehaviour {

	void Start () {
		if(Main.hasGivenPrisonKey)
			this.gameObject.SetActive(false);
	}
}

/*
 * Shows this object on start only when the Sphinx door has been opened.
 */
using UnityEngine;

public class DoorSphinx : MonoBehaviour {
	void Start () {
		this.gameObject.SetActive(Main.hasOpenedSphinxDoor);
	}
}

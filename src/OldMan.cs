/*
 * Sets visibility on start. In level 2_4 the old man shows only when Main.hasSummonedOldMan is
 * set; elsewhere he shows only when Main.putEyesOnAnubis is set.
 */
using UnityEngine;

public class OldMan : MonoBehaviour {
	void Start () {
		if(Application.loadedLevelName == "2_4") {
			if(Main.hasSummonedOldMan)
				this.gameObject.SetActive(true);
			else 
				this.gameObject.SetActive(false);
		}
		else {
			if(Main.putEyesOnAnubis)
				this.gameObject.SetActive(true);
			else 
				this.gameObject.SetActive(false);
		}
	}

	void Update () {
	}
}

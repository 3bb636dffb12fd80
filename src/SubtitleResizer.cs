/*
 * With a 16:9 aspect ratio, raises the object 1.41 units and scales it to 1.25.
 */
using UnityEngine;

public class SubtitleResizer : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		if(Main.GetAspectRatio() == "16:9")
		{
			transform.position = new Vector3(transform.position.x,transform.position.y + 1.41f,transform.position.z);
			transform.localScale = new Vector3(1.25f,1.25f,1);
		}
		
	}
}

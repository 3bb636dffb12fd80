using UnityEngine;

public class MemoryGameCard3D : MonoBehaviour {
   
	public GameObject ObjectWithMaterial;
	public GameObject ObjectWithAnimation; // the game object with the animation "component
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Flip()
	{
		// Flip turns the card by a rotation, while FlipUp and FlipDown play animations.
		transform.Rotate (Vector3.up, 180);
	
	}
	
	public void FlipDown()
	{
		// The clip names must match clips on the Animation component of ObjectWithAnimation.
		ObjectWithAnimation.GetComponent<Animation>().Play("facedown");
		
	}
	
	public void FlipUp()
	{
		ObjectWithAnimation.GetComponent<Animation>().Play("faceup");
	}
}

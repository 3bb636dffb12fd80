/*
 * Each frame moves this object to z = newZ while the object named "Player" is at or above baseY,
 * and back to its starting z otherwise, changing its depth relative to the player.
 */
using UnityEngine;

public class RepositionLayer : MonoBehaviour {
	public float baseY;
	public GameObject refPlayer;
	public float newZ;
	private float originalZ;
	// Use this for initialization
	void Start () {
		refPlayer = GameObject.Find ("Player");
		originalZ = transform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
		if (refPlayer.transform.position.y >= baseY) {
			transform.position = new Vector3(transform.position.x, transform.position.y, newZ);
		}else{
			transform.position = new Vector3(transform.position.x, transform.position.y, originalZ);
		}
	}
}

/*
 * Tracks eyes placed on Anubis in Main's shared counter. The first shows the right eye, and the
 * second shows both eyes and sets putEyesOnAnubis.
 */
using UnityEngine;

public class AnubisReceiver : ItemReceiver {

	public GameObject leftEye;
	public GameObject rightEye;
	public AudioSource audioAnubis;
	// Use this for initialization
	void Start ()
	{
		// Rebuilds the eyes from the stored count on scene load, without the sound.
		if(Main.numberOfEyesInPlace == 1)
			rightEye.SetActive(true);

		if (Main.numberOfEyesInPlace == 2) {
			rightEye.SetActive(true);
			leftEye.SetActive(true);
			Main.putEyesOnAnubis = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public override void activateItem()
	{
		Main.numberOfEyesInPlace ++;
		if(Main.numberOfEyesInPlace == 1)
			rightEye.SetActive(true);

		if (Main.numberOfEyesInPlace == 2) {
			leftEye.SetActive(true);
			Main.putEyesOnAnubis = true;
			audioAnubis.Play();
		}
	}
}

/*
 * Placing the amulet plays the laser particles, shows the Anubis disc and plays its sound. Update
 * then fades the laser material in, and once it is opaque it opens the portal and hides the
 * lasers.
 */
using UnityEngine;

public class AmuletReceiver : ItemReceiver {

	public ParticleSystem[] lasers;
	public GameObject portal;
	public Animation aniPortal;
	public GameObject discAnubis;
	public AudioSource audioAnubis;
	public Material laserMaterial;

	private bool hasActivatedLaser;
	private float alphaValue;
	
	// Use this for initialization
	void Start ()
	{
		// The fade starts from fully transparent.
		laserMaterial.color = new Color(laserMaterial.color.r,laserMaterial.color.g,laserMaterial.color.b, 0f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (hasActivatedLaser) {
						if (alphaValue < 1) {
					// At a frame time of 1/desiredFramerate each frame adds 0.03, so reaching 1
					// takes about 34 frames.
					alphaValue += 0.03f * Time.deltaTime * Main.desiredFramerate;
							
				}else{
					activatePortal();
					// Clearing the flag means the portal opens only once.
					hasActivatedLaser = false;
				}
				laserMaterial.color = new Color(laserMaterial.color.r,laserMaterial.color.g,laserMaterial.color.b, alphaValue);

				
		}
	}

	public override void activateItem()
	{
		foreach (ParticleSystem lc in lasers) 
		       	lc.Play();
		hasActivatedLaser = true;
		discAnubis.SetActive(true);
		audioAnubis.Play();

	}

	private void activatePortal()
	{
		portal.SetActive(true);
		foreach (ParticleSystem lc in lasers)
			lc.gameObject.SetActive(false);

		aniPortal.Play("Take 001");

	}

}

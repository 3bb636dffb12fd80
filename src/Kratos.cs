/*
 * When the talk option is chosen, plays the localized line and subtitle. After the talk finishes,
 * the player is replaced by a grabbed model, the kill sound and grab animation play, and the touch
 * buttons lock. After 3.4 seconds of throwing, a full-screen movie plays and the coliseum door
 * teleports onward. OnEnable keeps only the object named Pulga_polegar_inva when Main.isInva is
 * set, and only the others otherwise.
 */
using UnityEngine;

public class Kratos : InteractiveCharacters {

	public Animation refAnimation;
	public GameObject player;
	public GameObject refPlayerKratos;
	public Door refDoorToColiseum;
	public AudioSource kratosKillAudio;
	private const float maxTimeAnimationThrow = 3.4f;
	private float timeAnimationThrow;
	private bool selectedTalk;
	private bool isThrowing;
	
	 void OnEnable(){
		if(Main.isInva) {
			if(this.name != "Pulga_polegar_inva")
				this.gameObject.SetActive(false);
		}
		else {
			if(this.name == "Pulga_polegar_inva")
				this.gameObject.SetActive(false);
		}
	}

	public override void initTalk() {
		selectedTalk = true;
		playAudio(talkAudio[Main.languageId]);
		displayText(talkSubtitle[Main.languageId]);
	}

	public override void complementUpdate() {
		if(isThrowing && selectedTalk) {
			timeAnimationThrow += Time.deltaTime;

			if(timeAnimationThrow >= maxTimeAnimationThrow) {
				// Resetting the timer before the movie keeps the throw timer from staying past the
				// limit.
				timeAnimationThrow = 0;

				Handheld.PlayFullScreenMovie("Pt/fase04_cena04.mp4" , Color.black , FullScreenMovieControlMode.CancelOnInput );
				refDoorToColiseum.SendMessage("teleportToNextStage");
			}
		}
	}

	public override void finishedTalking() {
		killPlayer();
	}
	
	private void killPlayer() {

		// Without the talk selection, finishedTalking does nothing.
		if(selectedTalk) {
			refPlayerKratos.SetActive(true);
			player.SetActive(false);
			kratosKillAudio.Play();
			refAnimation.Play("grabplayer");
			isThrowing = true;
			Main.canTouchButtonArray[0] = false;
			Main.canTouchButtonArray[1] = false;
			Main.canTouchButtonArray[2] = false;
		}
	}
}

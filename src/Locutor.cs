/*
 * Plays the announcer clip for the current language with its subtitle. Update then starts dialog
 * 83 once the audio source stops playing.
 */
using UnityEngine;

public class Locutor : MonoBehaviour {


	public AudioClip audioLoc;
	public AudioClip audioLocEn;
	private string[] subtitleLoc = new string[2] { "Cesar acaba de entrar no palácio de Cleópatra!", "Caesar has just arrived!"};
	public AudioSource refAudioSorce;
	public GameObject refSubtitle;
	public DialogTree refDialogTree;
	private bool isTalking;

	void Start () {
	
	}

	void Update () {
		if(isTalking && !refAudioSorce.isPlaying) {
			isTalking = false;
			refDialogTree.playDialog(83);
		}       	
	}

	public void playAudio() {
		if(Main.languageId == 0)
			refAudioSorce.clip = audioLoc;
		else
			refAudioSorce.clip = audioLocEn;

		isTalking = true;
		refAudioSorce.Play();
		showText(subtitleLoc[Main.languageId]);
	}
	
	/// <summary>
	/// The subtitle object needs a child named text with a TextMesh, and each call replaces its
	/// text.
	/// </summary>
	private void showText(string value) {
		refSubtitle.SetActive(true);
		refSubtitle.transform.FindChild("text").GetComponent<TextMesh>().text = value;
	}
}

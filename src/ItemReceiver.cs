/*
 * Describes a spot that accepts the item ids in idOfItemToReceive. deliverItem drops the given id
 * from Main.arrayOfItensPlayerHas, reopens touch slots 0 to 2 and calls activateItem, which is
 * empty here and virtual for subclasses.
 */
using UnityEngine;

public class ItemReceiver : MonoBehaviour {

	public int[] idOfItemToReceive = new int[0];
	public GameObject refPatch;
	
	public Transform directionToLook;

	public string animationToPlay;
	public float maxTimeAnimation;
	public AudioClip audioToPlay;
	public AudioSource refAudioSource;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void deliverItem(int idItem){
		for(int i = 0;i < Main.arrayOfItensPlayerHas.Count;i++){
			if(Main.arrayOfItensPlayerHas[i] == idItem){
				Main.arrayOfItensPlayerHas.RemoveAt(i);
			}
		}

		Main.canTouchButtonArray[0] = true;
		Main.canTouchButtonArray[1] = true;
		Main.canTouchButtonArray[2] = true;

		activateItem();
	}

	public virtual void activateItem(){

	}
	
	public void playAudio(){
		// A clip already playing on the source is not interrupted.
		if(audioToPlay != null && !refAudioSource.isPlaying){
			refAudioSource.clip = audioToPlay;
			refAudioSource.Play();
		}
	}

}

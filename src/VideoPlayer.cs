/*
 * Plays a video once per videoId and shows refCarregando for a set time. Start marks the video as
 * watched in Main.arrayOfVideosWatched, so a later Start with the same videoId skips it. Only
 * touch devices get full-screen playback; elsewhere the path is just printed. Update hides
 * refCarregando once maxTimeToGo seconds have passed.
 */
using UnityEngine;

public class VideoPlayer : MonoBehaviour
{
	public GameObject refCarregando;
	public float maxTimeToGo;
	public string videoPatch;
	public int videoId;
	
	public bool hasEnglishVersion;
	
	private float timeToGo;
	
	// Use this for initialization
	void Start ()
	{
		if(hasEnglishVersion && Main.languageId == 1)
		{
			// Replaces the first two characters of the path with "En".
			videoPatch = "En" + videoPatch.Substring(2);
		}
		
		if(refCarregando != null)
		{
			refCarregando.SetActive(true);
		}
		
		if(Main.isOnTouchDevice() && Main.arrayOfVideosWatched[videoId] == false)
		{
			Main.arrayOfVideosWatched[videoId] = true;
			Handheld.PlayFullScreenMovie(videoPatch,Color.black, FullScreenMovieControlMode.CancelOnInput);
		}
		
		if(Main.isOnTouchDevice() == false && Main.arrayOfVideosWatched[videoId] == false)
		{
			Main.arrayOfVideosWatched[videoId] = true;
			print("deveria estar tocando o video " + videoPatch);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(refCarregando == null)return;
		
		timeToGo += Time.deltaTime;
		if(timeToGo >= maxTimeToGo)
		{
			refCarregando.SetActive(false);
		}
	}
}

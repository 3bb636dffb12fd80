using UnityEngine;

/// <summary>
/// Localises the loading sprite and hides the subtitle at scene start.
/// </summary>
public class InitSubtitle : MonoBehaviour 
{
	private GameObject refSubtitle;
	
	public Sprite enLoading;
	// Use this for initialization
	void Start () 
	{
		if(Main.languageId == 1)
		{
			transform.FindChild("loading_text").gameObject.GetComponent<SpriteRenderer>().sprite = enLoading;
		}
		// Finds it before hiding, because Find can't return an inactive object later.
		if(GameObject.Find("Subtitle"))
		{
			refSubtitle = GameObject.Find("Subtitle");
			refSubtitle.SetActive(false);
		}
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}

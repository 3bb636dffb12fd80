/*
 * Popup that shows the stamp sprite and, as "n/10", how many stamps of its type are marked in
 * Main.stamps. Exactly 5 unlocks an achievement on Android only, and exactly 10 unlocks another,
 * with separate IDs for type 0 and other types. The popup destroys itself after four seconds.
 */
using UnityEngine;

public class StampsCollection1 : MonoBehaviour
{
	public int type;
	public Sprite actualSprite;
	public SpriteRenderer spriteR;
	
	// Use this for initialization
	void Start ()
	{
		spriteR.sprite = actualSprite;
		
		TextMesh text = GetComponent<TextMesh>();
		int countTrue = 0;
		
		for (int i = 0; i < Main.stamps[type].Length; i++)
		{
			if(Main.stamps[type][i] == true)
			{
				countTrue++;
			}
		}
		
		if(countTrue == 5 && Application.platform == RuntimePlatform.Android)
		{
			if(type == 0)
			{
				Main.unlockAchievement("YOUR_ACHIEVEMENT_ID_DOLLS");
			}else{
				Main.unlockAchievement("YOUR_ACHIEVEMENT_ID_INVAS");
			}
		}
		
		if(countTrue == 10)
		{
			if(type == 0)
			{
				Main.unlockAchievement("allDolls");
			}else{
				// For types other than 0, this also records hasInva in PlayerPrefs.
				PlayerPrefs.SetInt("hasInva",1);
				Main.unlockAchievement("allInvas");
			}
		}
		
		text.text = countTrue.ToString() + "/10";
		
		Invoke("destroy",4.0f);
	}
	
	private void destroy()
	{
		Destroy(gameObject);
	}
}

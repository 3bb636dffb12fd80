/*
 * Collectible stamp identified by type and id in Main.stamps. A stamp already marked there removes
 * itself in Start. Pressing one marks it, spawns a StampsCollection1 popup with its type and
 * sprite, and destroys the stamp.
 */
using UnityEngine;

public class Stamp : MonoBehaviour
{
	public GameObject stampCollection;
	public Sprite[] arrayOfSprites;
	
	public int type;
	public int id;
	
	// Use this for initialization
	void Start ()
	{
		if(Main.stamps[type][id])
		{
			Destroy(gameObject);
		}else{
			GetComponent<SpriteRenderer>().sprite = arrayOfSprites[type];
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void onPress()
	{
		Main.stamps[type][id] = true;

		GameObject ins = Instantiate(stampCollection);
		
		StampsCollection1 c = ins.GetComponent<StampsCollection1>();
		c.type = type;
		c.actualSprite = arrayOfSprites[type];
		
		Destroy(gameObject);
	}
}

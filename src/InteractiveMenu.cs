/*
 * Two-step button: a first hit on a name in arrayOfButtonsToCheck shows the menu at posMenu with
 * circles enabled by canLook, canTake and canTalk; the next hit sends look, take or talk to this
 * GameObject for the matching circle and closes the menu whatever was hit.
 */
using UnityEngine;

public class InteractiveMenu : MasterButton {
	
	public	Vector3 posMenu = new Vector3(0,0,0);
	public	GameObject menu;
	public	bool canLook, canTake, canTalk;
	private bool isActive;

	public override void verifyIfButtonIsPressed(string colliderName, GameObject hitRef)
	{
		if(!isActive)
		{
			for(int i = 0; i < arrayOfButtonsToCheck.Length; i++)
			{
				if(colliderName == arrayOfButtonsToCheck[i])
				{
					putMenuOnScreen();
					return;
				}
			}
			return;
		}
		
		if(colliderName == "circulo_olho")
		{
			SendMessage("look", scriptToCall);
		}
		else if(colliderName == "circulo_mao")
		{
			SendMessage("take", scriptToCall);
		}
		else if(colliderName == "circulo_boca")
		{
			SendMessage("talk", scriptToCall);
		}
		
		
		menu.SetActive(false);
		isActive = false;
	}
	
	private void putMenuOnScreen()
	{
		menu.transform.position = posMenu;
		
		menu.SetActive(true);
		menu.transform.FindChild("circulo_olho").gameObject.SetActive(canLook);
		menu.transform.FindChild("circulo_mao").gameObject.SetActive(canTake);
		menu.transform.FindChild("circulo_boca").gameObject.SetActive(canTalk);
		isActive = true;
		
	}
	
}

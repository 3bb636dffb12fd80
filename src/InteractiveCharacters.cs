/*
 * Character variant of InteractiveObjects: talk walks the player to patchObject through
 * PatchFinding, and initTalk starts refDialogTree's conversation, locks buttons 0 to 2 and turns
 * the player.
 */
using UnityEngine;

public class InteractiveCharacters : InteractiveObjects {
	
	
	public DialogTree refDialogTree;
	
	public override void take()
	{
		
		redirectionPlayer();
		displayText(takeSubitile[Main.languageId]);
		playAudio(takeAudio[Main.languageId]);
	}
	
	public override void talk()
	{
		// Repeat talk on the same character sets isRunning.
		if(refPlayerScript.refCharacterInteracting == this)
		{
			refPlayerScript.isRunning = true;
		}
		else
		{
			
		refPlayerScript.refCharacterInteracting = this;
		Camera.main.GetComponent<PatchFinding>().gotoPoint(patchObject, "character");
		}
	}
	
	public virtual void initTalk()
	{
		refDialogTree.SendMessage("initDialog");
		Main.canTouchButtonArray[0] = false;
		Main.canTouchButtonArray[1] = false;
		Main.canTouchButtonArray[2] = false;
		refPlayerScript.rotateToObject(posToLook);
	}
}

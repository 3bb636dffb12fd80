/*
 * Hint chain. ShowHint follows entries from an index: an entry with hasHintToShow shows its object
 * for 3 s, otherwise it jumps to trueCaseId when every listed Main bool and required item passes,
 * else to falseCaseId. While a hint is showing, calls return at once.
 */
using UnityEngine;

[System.Serializable]
public class Hint
{
	public string name;
	public bool hasHintToShow;			
	public GameObject hintToShow;
	public string[] boolsToCheck; 
	public int[] requiredItens;
	public int trueCaseId;
	public int falseCaseId;
}

public class Hintcontroller : MonoBehaviour 
{
	[SerializeField] 
	private Hint[] hints;
	
	private GameObject activatedHint;
	
	public void ShowHint(int currentHintid=0)
	{
		print("current hint id" + currentHintid);
		if(activatedHint != null)
		{
			return;
		}
		
		Hint currentHint = hints[currentHintid];
		
		// Entries without a hint are pure branches; with empty requirement lists they go to
		// trueCaseId.
		if(currentHint.hasHintToShow)
		{
			activatedHint = currentHint.hintToShow;
			Invoke("CancelHint", 3.0f);	
			currentHint.hintToShow.SetActive(true);
		}
		else if(VerifyBools(currentHint)  && VerifyItens(currentHint))
		{
			ShowHint(currentHint.trueCaseId);
		}
		else
		{
			ShowHint(currentHint.falseCaseId);
		}
	}
	
	private bool VerifyItens(Hint currentHint)
	{
		
		foreach(int i in currentHint.requiredItens)
		{
			if(!Main.GetItemPlayerHas(i))
			{
				return false;
			}
		}
		
		return true;
		
	}
	
	private bool VerifyBools(Hint currentHint)
	{
		foreach(string str in currentHint.boolsToCheck)
		{
			if(!Main.GetBoolVariable(str))
			{
				return false;
			}
			
			print(str + true);
		}
		return true;
	}
	
	void CancelHint()
	{
		
		activatedHint.SetActive(false);
		
		activatedHint = null;
	}
	
}

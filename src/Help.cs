using UnityEngine;

/// <summary>
/// Pages through help screens; prevPage, nextPage and close are private and reached by name, so
/// names must stay.
/// </summary>
public class Help : MonoBehaviour {
	
	public Sprite[] arrayOfSprites;
	
	private int currentScreen;
	public SpriteRenderer renderer;
	
	// Use this for initialization
	void Start ()
	{
		changePage();
	}
	
	
	/// <summary>
	/// 	CAMINHAR NAS PÁGINAS
	/// </summary>
	private void prevPage()
	{
		if(currentScreen > 0)
		{
			currentScreen--;
			changePage();
		}
	}
	
	private void nextPage()
	{
		// The upper bound is fixed at index 2, so three pages are shown whatever arrayOfSprites
		// holds.
		if(currentScreen < 2)
		{
			currentScreen++;
			changePage();
		}
	}
	
	private void close()
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 	TROCAR DE PAG
	/// </summary>
	private void changePage()
	{
		renderer.sprite = arrayOfSprites[currentScreen];
	}
	
}

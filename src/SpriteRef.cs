using UnityEngine;

public class SpriteRef : MonoBehaviour {

	// Referencia aos sprites diferentes para reside√™ncias diferentes, sem o uso de scripts a mais.

	public Sprite [] frames;

	public SpriteRef () {
	}
}

using UnityEngine;

/// <summary>
/// A floor tile, named by its column number under the object tagged "pachHolder_" plus its line.
/// </summary>
public class Patchs : MonoBehaviour {

	public int line;
	/// <summary>
	/// 0 is free, any other value is blocked.
	/// </summary>
	public int value;
	/// <summary>
	/// The hero's scale while standing on this tile.
	/// </summary>
	public float valueScale;
}

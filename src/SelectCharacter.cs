using UnityEngine;

/// <summary>
/// Holds no behaviour; it only attaches to a scene object.
/// </summary>
public class SelectCharacter : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}

/*
 * Interactive object that adds no behaviour to InteractiveObjects.
 */
using UnityEngine;

public class KeyLock : InteractiveObjects {
	
}

/*
 * Draws a small white sphere at the object's position as an editor gizmo.
 */
using UnityEngine;

public class DrawGizmos : MonoBehaviour
{
	void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawSphere(transform.position, 0.1f);
	}
}

/*
 * Player's marble, created by BolaGudeGame.checkTouch while the press is still held.
 * isDraggingBall starts true, so each frame the marble aims and scales its arrow toward the
 * pointer until the touch ends or the mouse button is released. That release calls finishDrag,
 * which pushes the marble and sets refGame.hasBallInMotion so the game starts its round clock.
 * Leaving the areaTabuleiro trigger destroys the marble.
 */
using UnityEngine;

public class BolaGude : MonoBehaviour
{
	public GameObject arrow;
	public Camera refCamera;
	public BolaGudeGame refGame;
	public Vector3 initialTouchPosition;
	
	private Vector3 mouse_pos;
	private Vector3 object_pos;
	private Vector3 mouseDir;
	float angle;
	private bool isDraggingBall = true;
	
	private const float defautDistanceForScale = 2.5f;
	
	private bool hasDestroyed;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Main.isOnTouchDevice())
		{
			if(Input.touchCount == 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
				}
			}

			if(Input.touchCount == 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					finishDrag();
				}
			}
		}else{
			if(Input.GetMouseButtonDown(0))
			{
			}
			
			if(Input.GetMouseButtonUp(0))
			{
				finishDrag();
			}
		}

		if(isDraggingBall)
		{
			if(Main.isOnTouchDevice())
			{
				if(Input.touchCount == 1)
				{
					lookToPoint(Input.GetTouch(0).position);
				}
			}else{
				lookToPoint(Input.mousePosition);
			}
		}
		
		transform.position = new Vector3(transform.position.x,transform.position.y,17.77f);
	}
	
	private void lookToPoint(Vector3 valuePos)
	{
		// Screen-pixel distance from the press point is divided by 100, capped at 2.5, then
		// divided by 2.5 to give 0..1. A pointer 150 px away gives 1.5, so the arrow's x scale is
		// 0.6.
		float scaleArrow = Vector3.Magnitude(initialTouchPosition - valuePos) / 100;
		
		if(scaleArrow > defautDistanceForScale)
		{
			scaleArrow = defautDistanceForScale;
		}
		
		arrow.transform.localScale = new Vector3(scaleArrow / defautDistanceForScale,transform.localScale.y,transform.localScale.z);
		
		mouse_pos = valuePos;
		mouse_pos.z = refCamera.transform.position.z - transform.position.z;
		object_pos = refCamera.WorldToScreenPoint(transform.position);
		mouse_pos.x = mouse_pos.x - object_pos.x;
		mouse_pos.y = mouse_pos.y - object_pos.y;
		
		mouseDir = mouse_pos - (this.gameObject.transform.position);
		
		// Angle in degrees of the pointer relative to the marble's screen position, so the arrow
		// turns toward the pointer.
		angle = Mathf.Atan2(mouse_pos.y, mouse_pos.x) * Mathf.Rad2Deg;
		arrow.transform.localEulerAngles = new Vector3(0,0,angle);
	}
	
	private void finishDrag()
	{
		// A marble already launched is not pushed again by a later release.
		if(!isDraggingBall) return;
		// Pushes opposite to mouseDir from the last aim, scaled by 10.
		GetComponent<Rigidbody>().AddForce(-mouseDir*10);
		refGame.hasBallInMotion = true;
		isDraggingBall = false;
		arrow.GetComponent<Renderer>().enabled = false;
	}
	
	private void OnTriggerExit(Collider other)
	{
		if(other.name == "areaTabuleiro")
		{
			if(!hasDestroyed)
			{
				hasDestroyed = true;
				Destroy(gameObject);
			}
		}
	}
}

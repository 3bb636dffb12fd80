/*
 * Runs the marble match between the player and a computer-controlled hand. Start scatters nine
 * target marbles and begins the hand's turn. On the player's turn, checkTouch places a BolaGude
 * marble for the player to launch. On the hand's turn, animateHand, calculateEnemyShot and the
 * releaseBall coroutine drop and shoot an enemy marble. Either launch sets hasBallInMotion, and
 * after maxTimeOfRound seconds endTurn removes the shot marble, swaps turns and checks for the end
 * of the match. Balls scripts update both scores and remove themselves from listOfBallsInGame as
 * they leave the board.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BolaGudeGame : MonoBehaviour
{
	public Menina refMeninaScript;
	
	public GameObject areaTable;
	public Camera refCamera;
	public GameObject prefabBall;
	public GameObject areaToCreateBalls;
	public GameObject prefabBallPlayer;
	public GameObject prefabBallEnemy;
	
	public bool playerTurn;
	public GameObject scorePlayerText;
	public GameObject scoreEnemyText;
	public GameObject markerOfScore;
	public GameObject hand;
	
	public AudioClip audioPutBall;
	public AudioSource audioSource;
	
	public int scorePlayer;
	public int scoreEnemy;
	
	public bool hasBallInMotion;
	public Transform positionTurnPlayer;
	public Transform positionTurnEnemy;
	
	public GameObject textTurn;
	
	private float maxTimeOfRound = 5.0f;
	private float timeOfRound;
	private GameObject ballInMotion;
	private Vector3 initialHandPosition;
	private Vector3 finalHandPosition = new Vector3();
	private float handVelocity = 0.05f;
	private bool canAnimateHand;
	private GameObject enemyBall;
	private float lowerDistance;
	private GameObject ballClosestToEnemyBall;
	private bool canAnimatePullOfHand;
	private GameObject arrow;
	private Vector3 finalHandPositionPull = Vector3.zero;
	
	private Vector3 mouse_pos;
	private Vector3 object_pos;
	private Vector3 mouseDir;
	float angle;
	private Vector3 initialDragPos;
	
	public List<GameObject> listOfBallsInGame = new List<GameObject>();
	
	private string[] enemyTurnDescription = new string[]{"Turno da menina","Girl's turn"};
	
	private string[] putBallText = new string[]{"Aperte (e segure) onde \ndeseja colocar\n a bola","Press (and hold) where\n you wish\n to put the ball"};
	private string[] releaseText = new string[]{"Arraste e solte \na bola para \n lançá-la", "Drag and release \n the ball \n to launch it"};
	
	// Use this for initialization
	void Start ()
	{
		scorePlayer = 0;
		scoreEnemy = 0;

		// Index 1 also gates placing a marble in checkTouch, so clearing it stops the player from
		// placing one during the hand's opening turn.
		Main.canTouchButtonArray[0] = false; //remover os 3 botoes de tela
		Main.canTouchButtonArray[1] = false;
		Main.canTouchButtonArray[2] = false;
		putBallsOnBoard();
		initiateEnemyTurn();
		
		// Recorded before the hand has moved, because animateHand only runs from Update. endTurn
		// and releaseBall return the hand to this point.
		initialHandPosition = hand.transform.position;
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
					// Only the first frame of a single touch counts, so holding a touch does not
					// place more marbles.
					checkTouch(Input.GetTouch(0).position);
				}
			}
		}else{
			if(Input.GetMouseButtonDown(0))
			{
				checkTouch(Input.mousePosition);
			}
		}
		
		scoreEnemyText.GetComponent<TextMesh>().text = "x " + scoreEnemy.ToString();
		scorePlayerText.GetComponent<TextMesh>().text = "x " + scorePlayer.ToString();
		
		// The round clock runs only while a launched marble is in play; endTurn resets it.
		if(hasBallInMotion)
		{
			timeOfRound += Time.deltaTime;
			if(timeOfRound >= maxTimeOfRound)
			{
				endTurn();
			}
		}

		if(canAnimateHand)
		{
			animateHand();
		}
		
		if(canAnimatePullOfHand)
		{
			animeHandFromPull();
		}
	}
	
	private void putBallsOnBoard()
	{
		for (int i = 0; i < 9; i++)
		{
			// Each marble joins the list before its position is chosen, so calculateBallPosition
			// also checks it against its own prefab position.
			GameObject ball = Instantiate(prefabBall);
			listOfBallsInGame.Add(ball);
			ball.transform.position = calculateBallPosition(ball);
			ball.GetComponent<Balls>().refGame = this;
			audioSource.enabled = true;
		}
	}
	
	private Vector3 calculateBallPosition(GameObject ball)
	{
		// Treats the spawn area's position as its lower-left corner and its BoxCollider size as
		// the extent. A candidate within 0.5 of an existing marble on both x and y is redrawn by
		// recursion. With a marble at (2, 1), a draw of (2.3, 0.6) is rejected, but (2.6, 1) is
		// kept.
		float x = Random.Range(areaToCreateBalls.transform.position.x + 0.5f,areaToCreateBalls.transform.position.x + areaToCreateBalls.GetComponent<BoxCollider>().size.x);
		float y = Random.Range(areaToCreateBalls.transform.position.y,areaToCreateBalls.transform.position.y + areaToCreateBalls.GetComponent<BoxCollider>().size.y);
		
		for (int i = 0; i < listOfBallsInGame.Count; i++)
		{
			float tempXPos = listOfBallsInGame[i].transform.position.x;
			float tempYPos = listOfBallsInGame[i].transform.position.y;
			
			if(x >= tempXPos - 0.5f && x <= tempXPos + 0.5f)
			{
				if(y >= tempYPos - 0.5f && y <= tempYPos + 0.5f)
				{
					return calculateBallPosition(ball);
				}
			}
		}
		
		return new Vector3(x,y,17.8f);
	}
	
	private void checkTouch(Vector3 wp)
	{
		var ray = refCamera.ScreenPointToRay(wp);
		RaycastHit hitInfo;
		// Only x and y of this point are used; z is then fixed to the board depth.
		Vector3 positionOfGUIGame = refCamera.ScreenToWorldPoint(wp);
		positionOfGUIGame = new Vector3(positionOfGUIGame.x,positionOfGUIGame.y,17.8f);
		
		if (Physics.Raycast(ray, out hitInfo))
		{
			// A touch during the hand's turn doubles game speed. It stays at 2 until the player
			// next places a marble.
			if(playerTurn == false)
			{
				Time.timeScale = 2;
			}
			
			if(hitInfo.collider.name == "areaTabuleiro")
			{
				if(Main.canTouchButtonArray[1] == true)
				{
					// True means no target lies within 0.5 units, so the spot is free.
					if(verifyIfBallIsOnSamePlaceThanOtherBall(positionOfGUIGame))
					{
						PlayAudio(audioPutBall);
						
						Main.canTouchButtonArray[0] = false;
						Main.canTouchButtonArray[1] = false;
						Main.canTouchButtonArray[2] = false;
						
						GameObject ballPlayer = Instantiate(prefabBallPlayer,positionOfGUIGame,Quaternion.identity);
						ballPlayer.GetComponent<BolaGude>().refCamera = refCamera;
						ballPlayer.GetComponent<BolaGude>().refGame = this;
						// BolaGude measures its arrow length from this screen point.
						ballPlayer.GetComponent<BolaGude>().initialTouchPosition = wp;
						textTurn.GetComponent<TextMesh>().text = releaseText[Main.languageId];
						
						Time.timeScale = 1;
						
						// endTurn destroys whatever is stored here when the round clock runs out.
						ballInMotion = ballPlayer;
					}
				}
			}
		}
	}
	
	public void endTurn()
	{
		Destroy(ballInMotion);
		playerTurn = !playerTurn;
		timeOfRound = 0;
		hasBallInMotion = false;
		
		// The player wins only with a strictly higher score; a tie or a loss restarts the match
		// through Start, which resets the scores and adds nine new marbles in place of those left.
		if(listOfBallsInGame.Count == 0 || scoreEnemy >= 5 || scorePlayer >= 5)
		{
			if(scorePlayer > scoreEnemy)
			{
				Debug.LogWarning("PLAYER WIN !!!!111ONZE");
				refMeninaScript.winGame();
				return;
			}else{
				hand.transform.position = initialHandPosition;
				playerTurn = false;
				foreach(GameObject ball in listOfBallsInGame) Destroy(ball);
				listOfBallsInGame.Clear();
				Start();
			}
		}

		// Re-pins every remaining target to the board depth after the shot.
		for (int i = 0; i < listOfBallsInGame.Count; i++)
		{
			listOfBallsInGame[i].transform.position = new Vector3(listOfBallsInGame[i].transform.position.x,listOfBallsInGame[i].transform.position.y,17.8f);
		}
		
		if(playerTurn == true)
		{
			// Reopens the placement gate that checkTouch checks.
			Main.canTouchButtonArray[1] = true;
			markerOfScore.transform.position = positionTurnPlayer.position;
			textTurn.GetComponent<TextMesh>().text = putBallText[Main.languageId];
		}else{
			initiateEnemyTurn();
			markerOfScore.transform.position = positionTurnEnemy.position;
		}
	}
	
	private void initiateEnemyTurn()
	{
		//iniciar a mao
		hand.SetActive(true);
		
		textTurn.GetComponent<TextMesh>().text = enemyTurnDescription[Main.languageId];
		
		// Picks a random spot inside the table's SphereCollider, 0.5 inside the radius on x and
		// 0.5 inside half the radius on y. With a radius of 4 that is ±3.5 on x and ±1.5 on y
		// around the center. A spot within 0.5 of a target is redrawn by recursion.
		float x = Random.Range(areaTable.transform.position.x - areaTable.GetComponent<SphereCollider>().radius + 0.5f,areaTable.transform.position.x + areaTable.GetComponent<SphereCollider>().radius - 0.5f);
		float y = Random.Range(areaTable.transform.position.y - areaTable.GetComponent<SphereCollider>().radius / 2 + 0.5f,areaTable.transform.position.y + areaTable.GetComponent<SphereCollider>().radius / 2 - 0.5f);
		
		Vector3 posBallToVerify = new Vector3(x,y,17.8f);
		
		if(verifyIfBallIsOnSamePlaceThanOtherBall(posBallToVerify))
		{
			finalHandPosition = new Vector3(x,y,17);
			canAnimateHand = true;
		}else{
			initiateEnemyTurn();
		}
	}
	
	private void animateHand()
	{
		Vector3 dif = finalHandPosition - hand.transform.position;

		// Each frame moves the hand handVelocity of the remaining gap, scaled by deltaTime times
		// desiredFramerate, so it slows as it nears the target. At desiredFramerate frames per
		// second, it closes 5% of the gap per frame.
		hand.transform.position += dif * handVelocity * Time.deltaTime * Main.desiredFramerate;
		
		Transform childPos = hand.transform.FindChild("positionToCreateBall");
		Vector3 positionOfBall = new Vector3(childPos.transform.position.x,childPos.transform.position.y,17.8f);
		
		// Within 0.1 units, the enemy marble is dropped at the positionToCreateBall child and the
		// shot is computed. Clearing canAnimateHand makes this happen once per turn.
		if(dif.magnitude <= 0.1f)
		{
			enemyBall = Instantiate(prefabBallEnemy,positionOfBall,Quaternion.identity);
			enemyBall.GetComponent<BallEnemy>().refGame = this;
			canAnimateHand = false;
			calculateEnemyShot();
		}
	}
	
	private void calculateEnemyShot()
	{
		// Expects at least one target in listOfBallsInGame. It picks one at random and adds up to
		// 0.5 of jitter on each axis.
		ballClosestToEnemyBall = listOfBallsInGame[Random.Range(0,listOfBallsInGame.Count)];
		
		float x = ballClosestToEnemyBall.transform.position.x + Random.Range(-0.5f,0.5f);
		float y = ballClosestToEnemyBall.transform.position.y + Random.Range(-0.5f,0.5f);
		Vector3 positionToCalculateHit = new Vector3(x,y,17.8f);

		initialDragPos = hand.transform.position;
		
		// This aim vector becomes the launch force in releaseBall, scaled by 500.
		Vector3 forceInBall = positionToCalculateHit - enemyBall.transform.position;
		
		// The hand's pull target is set back against the aim by the aim divided by 2.5. An aim of
		// (2, 1) moves the target by (-0.8, -0.4).
		finalHandPositionPull = new Vector3(hand.transform.position.x - forceInBall.x/2.5f,hand.transform.position.y - forceInBall.y/2.5f,hand.transform.position.z);
		
		canAnimatePullOfHand = true;
		StartCoroutine(releaseBall(forceInBall));
	}
	
	IEnumerator releaseBall(Vector3 forceInBall)
	{
		// The hand gets two seconds of pull animation before the shot.
		yield return new WaitForSeconds(2.0f);
		
		canAnimatePullOfHand = false;
		arrow.SetActive(false);
		enemyBall.GetComponent<Rigidbody>().AddForce(forceInBall*500);
		hasBallInMotion = true;
		ballInMotion = enemyBall;
		hand.transform.position = initialHandPosition;
		hand.SetActive(false);
	}
	
	private void animeHandFromPull()
	{
		// The arrow child of the current enemy marble is looked up each frame; releaseBall hides
		// it.
		arrow = enemyBall.transform.FindChild("arrow_charfinger").gameObject;
		
		// Lerp by deltaTime moves the hand a frame-sized fraction of the remaining gap toward the
		// pull point.
		hand.transform.position = Vector3.Lerp(hand.transform.position, finalHandPositionPull,Time.deltaTime);
		
		lookToPoint(hand.transform.position);
	}
	
	/// <summary>
	/// Returns true when the point is free, meaning no target marble lies within 0.5 units of it.
	/// An empty list yields true.
	/// </summary>
	private bool verifyIfBallIsOnSamePlaceThanOtherBall(Vector3 posBallToVerify)
	{
		for (int i = 0; i < listOfBallsInGame.Count; i++)
		{
			float distanceBetweenBalls = (posBallToVerify - listOfBallsInGame[i].transform.position).magnitude;
			
			if(distanceBetweenBalls >= -0.5f && distanceBetweenBalls <= 0.5f)
			{
				return false;
			}
		}
		
		return true;
	}
	
	private void lookToPoint(Vector3 valuePos)
	{
		arrow.SetActive(true);
		
		// Arrow length is the hand's pull distance from its start minus 0.25, capped at 2.5. A
		// pull of 1 unit gives 0.75.
		float scaleArrow = Vector3.Magnitude(initialDragPos - valuePos) - 0.25f;
		print(scaleArrow);
		if(scaleArrow > 2.5f)
		{
			scaleArrow = 2.5f;
		}
		
		arrow.transform.localScale = new Vector3(scaleArrow,arrow.transform.localScale.y,arrow.transform.localScale.z);
		
		// Angle of the vector from the hand back to its start; the added -180 turns the arrow to
		// lie along the pull.
		angle = Mathf.Atan2((initialDragPos - valuePos).y, (initialDragPos - valuePos).x) * Mathf.Rad2Deg;
		
		arrow.transform.localEulerAngles = new Vector3(0,0,angle-180);
	}

	public void PlayAudio(AudioClip refClip)
	{
		// Replacing the clip on the single shared source cuts off any sound still playing.
		audioSource.clip = refClip;
		audioSource.Play();
	}
}

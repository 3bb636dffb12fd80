/*
 * Runs the girl's marble trade. winGame closes the minigame, restores the main camera and plays
 * give_balls. Update then sets the player to item_take_front at 1.06 seconds, and at 1.92 seconds
 * adds item 1, opens the bag and starts take_doll. After another 0.5 seconds she holds the doll
 * and touch buttons 0 to 3 unlock. Outside these sequences, and while no dialog runs, she shows
 * the doll with play_doll if item 1 is caught, or the ball with idle otherwise.
 */
using UnityEngine;

public class Menina : ItemReceiver {

	private Handbag refBag;
	public Player refPlayerScript;
	public Animation refAnimation;
	public GameObject gudeGame;
	public GameObject refMainCamera;
	public GameObject dollGO;
	public GameObject ballGO;
	private float timeAnimating;
	private const float maxTimeGiveBalls = 1.06f;
	private const float maxTimeReceiveDoll = 0.5f;
	private const float maxTimeToPlayerCatchBalls = 0.86f;
	private bool isDeliveringBalls;
	private bool isReceiveingDoll;
	private DialogTree refDialogTree;

	void Start () {
		refPlayerScript = GameObject.Find("Player").GetComponent<Player>();

		if(Main.GetAspectRatio() == "16:9")
			refBag = GameObject.Find("Borda").transform.FindChild("bag").GetComponent<Handbag>();
		else
			refBag = GameObject.Find("Interface").transform.FindChild("bag").GetComponent<Handbag>();

		// The DialogTree must be on this same object, because Update reads its isTalking every
		// frame.
		refDialogTree = this.gameObject.GetComponent<DialogTree>();
	}

	void Update () {

		// This idle display is skipped during the two timed phases so that it does not override
		// their animations.
		if(!refDialogTree.isTalking && !isDeliveringBalls && !isReceiveingDoll) {
			if(Main.itensCatched[1]) {
				dollGO.SetActive(true);
				ballGO.SetActive(false);
				refAnimation.Play("play_doll");
			}
			else {
				dollGO.SetActive(false);
				ballGO.SetActive(true);
				refAnimation.Play("idle");
			}
		}

		if(isDeliveringBalls) {
			timeAnimating += Time.deltaTime;

			if(timeAnimating >= maxTimeGiveBalls)
				refPlayerScript.state = "item_take_front";

			if(timeAnimating >= 1.92f) {
				refPlayerScript.state = "idle";
				// The shared timer resets here so the 0.5-second doll phase counts from zero.
				timeAnimating = 0;
				isDeliveringBalls = false;
				isReceiveingDoll = true;

				refAnimation.Play("take_doll");
				Main.arrayOfItensPlayerHas.Add(1);
				Main.itensCatched[1] = true;

				refBag.openBag();
			}
		}

		if(isReceiveingDoll) {

			timeAnimating += Time.deltaTime;
			if(timeAnimating >= maxTimeReceiveDoll) {
				timeAnimating = 0;
				isReceiveingDoll = false;
				dollGO.SetActive(true);
				ballGO.SetActive(false);
				refAnimation.Play("play_doll");
				Main.canTouchButtonArray[0] = true;
				Main.canTouchButtonArray[1] = true;
				Main.canTouchButtonArray[2] = true;
				Main.canTouchButtonArray[3] = true;
			}
		}
	}
	
	public override void activateItem() {
		refDialogTree.closedConversation = false;
		refDialogTree.playDialog(83);
	}

	public void winGame() {
		refMainCamera.SetActive(true);
		gudeGame.SetActive(false);
		refAnimation.Play("give_balls");
		isDeliveringBalls = true;
	}

	public void InitBallGame() {
		gudeGame.SetActive(true);
	}
}

using UnityEngine;

public class Minigame : MonoBehaviour {

    // UUID of the Badge to be revealed when accquired
    protected string eventUUID;

    // the parent DialoguseTreeView object, used to callback to send the Badge signal
    protected MonoBehaviour parentDialogueTreeView;
	
    /// <summary>
    /// Subclasses override Init to receive the caller and event UUID; the base does nothing.
    /// </summary>
    public virtual void Init(MonoBehaviour parent, string callerUUID){}

    // Awake is called when the script instance is being loaded.
    public virtual void Awake() {}

    // Start is called just before any of the Update methods is called the first time.
	public virtual void Start () {}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		
	}
	
    // magic name to begin a game
    public virtual void NewMatch()
	{

	}
    
    
    // when the win
	public virtual void WonMatch()
	{
		// Winning destroys the whole minigame object, so nothing should use it after this call.
		Destroy (gameObject);
	}
	
}

/*
 * Runs the title menu. Keyboard or gamepad input moves a wrapped three-item selection and confirms
 * it, and OnGUI draws the menu with the highlighted button, the help image or the credits image,
 * depending on menuState. Update passes directions and confirms to menuHandler, which moves
 * selection or returns to the menu from another screen. go turns the chosen item into a new
 * menuState. Choosing the first item also starts a countdown while the help image stays up, and
 * the scene "Prototype" loads when the countdown runs out or the player confirms. The joystick
 * count read once in Start decides which input branch Update uses.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	public string SceneName;
	public Texture2D bg;
	public Texture2D help;
	public Texture2D credit;
	int menuState = 0; //  0 is menu ... 1 is help ... 2 is credits;
	/// <summary>
	/// Screen rectangles for the three buttons, set in Start from fixed pixel positions and the
	/// sizes of the highlighted textures.
	/// </summary>
	private Rect startButtonPos;
	private Rect helpButtonPos;
	private Rect creditButtonPos;
	public Texture2D startButtonOn;
	public Texture2D startButtonOff;
	public Texture2D helpButtonOn;
	public Texture2D helpButtonOff;
	public Texture2D creditButtonOn;
	public Texture2D creditButtonOff;
	private float currTime = 0;
	int instructionTime = 10; // change this value to make the thing end faster
	/// <summary>
	/// Set only by go for the first item; once true, Update runs just the countdown-and-confirm
	/// block, so menuHandler is no longer called and the help screen stays up.
	/// </summary>
	bool itIsPlaytime = false;
	private int hasJoystick = 0;

	int selection = 0;
	/// <summary>
	/// Wrap limit: selection stays in 0 to SELECTION_MAX - 1, matching the three cases that
	/// drawButtons and go handle.
	/// </summary>
	int SELECTION_MAX = 3;
	/// <summary>
	/// Edge latch for the analogue up/down axis: one step per push, re-armed only when the axis
	/// reads exactly zero.
	/// </summary>
	bool backToZero = true;

	void Start () {
		if (Input.GetJoystickNames().Length > 0) {
			hasJoystick = Input.GetJoystickNames().Length;
		}

		// Sizes come from the highlighted textures, so those must be assigned; the plain textures
		// are drawn into the same rectangles.
		startButtonPos = new Rect (325, 300, startButtonOn.width, startButtonOn.height);
		helpButtonPos = new Rect (600, 425, helpButtonOn.width, helpButtonOn.height);
		creditButtonPos = new Rect (825, 540, creditButtonOn.width, creditButtonOn.height);
	}
	
	void Update () {

		if (itIsPlaytime == true) {
			currTime += Time.deltaTime;

			if (currTime > instructionTime){
				Debug.Log ("Time did it!");
				Application.LoadLevel ("Prototype");
			}

			// With a joystick present only its button 0 skips ahead here; without one, Return or
			// keypad Enter does.
			if (hasJoystick > 0) {
				if (Input.GetButtonDown ("joystick button 0")) {
					Debug.Log ("Joystick did it!");
					Application.LoadLevel ("Prototype");
				}
			} else {
					Debug.Log ("Comptroller did it!");
					if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) ) {
						Application.LoadLevel ("Prototype");
					}
				}

		}

		if (hasJoystick > 0 && itIsPlaytime == false) {
						if (Input.GetButtonDown ("joystick button 0") || Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
								
								menuHandler ("button");
								
								// Looked up by name on every press, so the scene needs objects
								// MenuConfirm, MenuUp and MenuDown, each with an AudioSource.
								GameObject MenuConfirm = GameObject.Find ("MenuConfirm");
								MenuConfirm.GetComponent<AudioSource> ().Play ();
						}

						if (Input.GetButtonDown ("back button") || Input.GetKeyDown (KeyCode.Escape)) {
								Application.Quit ();
						}

						if (Input.GetButtonDown ("start button") || Input.GetKeyDown (KeyCode.R)) {		
								Application.LoadLevel (Application.loadedLevel);
						}

						// && binds tighter than ||, so this reads (axis up and latch armed) or
						// UpArrow, and arrow keys step even while the latch is down. Up decrements
						// selection.
						if (Input.GetAxis ("up and down") > 0 && backToZero == true || Input.GetKeyDown(KeyCode.UpArrow)) {
								menuHandler ("up");
								backToZero = false;
								GameObject MenuUp = GameObject.Find ("MenuUp");
								MenuUp.GetComponent<AudioSource> ().Play ();
						} else if (Input.GetAxis ("up and down") < 0 && backToZero == true || Input.GetKeyDown(KeyCode.DownArrow)) {
				menuHandler ("down");
				backToZero = false;
				GameObject MenuDown = GameObject.Find ("MenuDown");
				MenuDown.GetComponent<AudioSource> ().Play ();
						} 									

						if (Input.GetAxis ("up and down") == 0) {
								backToZero = true;
						}
				
		} else if (hasJoystick == 0 && itIsPlaytime == false) {
			if (Input.GetKeyDown (KeyCode.Return)) {
				
				menuHandler ("button");
				
				GameObject MenuConfirm = GameObject.Find ("MenuConfirm");
				MenuConfirm.GetComponent<AudioSource> ().Play ();
			}
			
			if (Input.GetKeyDown (KeyCode.Escape)) {
				Application.Quit ();
			}
			
			if (Input.GetKeyDown (KeyCode.R)) {		
				Application.LoadLevel (Application.loadedLevel);
			}
			
			if (Input.GetKeyDown (KeyCode.UpArrow)) {
				menuHandler ("up");
				GameObject MenuUp = GameObject.Find ("MenuUp");
				MenuUp.GetComponent<AudioSource> ().Play ();
			} else if (Input.GetKeyDown (KeyCode.DownArrow)) {
				menuHandler ("down");
				GameObject MenuDown = GameObject.Find ("MenuDown");
				MenuDown.GetComponent<AudioSource> ().Play ();
			} 
		}
	}

	/// <summary>
	/// dir is matched case-insensitively. On any screen other than the menu, every call returns to
	/// the menu, whatever dir is.
	/// </summary>
	public void menuHandler(string dir)
	{
		if (menuState == 0) {
			switch (dir.ToLower ()) {
			case "up":
				selection--;
				break;
			case "down":
				selection++;
				break;
			case "button":
				go ();
				break;
			}
			// Wrap: from 0, "up" gives -1, which becomes 2; from 2, "down" gives 3, which becomes
			// 0.
			if (selection > (SELECTION_MAX - 1)) {
				selection = 0;
			} else if (selection < 0) {
				selection = (SELECTION_MAX - 1);
			}
		} else {
			menuState = 0;
		}
	}

	/// <summary>
	/// Maps selection to a screen: 0 shows help and starts the countdown, 1 shows help alone, 2
	/// shows credits.
	/// </summary>
	private void go()

		{
			switch (selection) {
			
			case 0:
				menuState = 1; // = menuState.HELP;
				itIsPlaytime = true;
				break;
				
			case 1:
				menuState  = 1;//menuState.HELP;
				break;
				
			case 2:
				menuState = 2; //menuState.CREDIT;
				break;
				
			}
	}
	
	/// <summary>
	/// Draws all three buttons on every call; only the one matching selection uses its highlighted
	/// texture.
	/// </summary>
	public void drawButtons()
	{
		
		switch (selection) {
		case 0:
			GUI.Label(startButtonPos, startButtonOn);
			GUI.Label(helpButtonPos, helpButtonOff);
			GUI.Label(creditButtonPos , creditButtonOff);
			break;
		case 1:
			GUI.Label(startButtonPos, startButtonOff);
			GUI.Label(helpButtonPos, helpButtonOn);
			GUI.Label(creditButtonPos , creditButtonOff);
			break;
		case 2:
			GUI.Label(startButtonPos, startButtonOff);
			GUI.Label(helpButtonPos, helpButtonOff);
			GUI.Label(creditButtonPos , creditButtonOn);
			break;
		}
		
	}
	
	void OnGUI () {
		
		// design our main Menu Screen 
		switch (menuState) {
		case 0:
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), bg);
			
			drawButtons();
			
			break;
			
		case 1:
			GUI.Box(new Rect(0,0,Screen.width,Screen.height), help);
			break;
		
		case 2:
			GUI.Box (new Rect (0,0,Screen.width,Screen.height), credit);
			
			break;
		}	
		
	}
	
}

/*
 * Shows who won a ride once go is called with "left", "right" or "tie": until then OnGUI draws
 * nothing, and after it draws that picture over the whole screen with two buttons, the chosen one
 * in its On texture. menuHandler takes a direction word in any case and moves the choice or acts
 * on it: the first button reloads the current level, the second loads Menu.
 */
using UnityEngine;

public class EndScreen : MonoBehaviour {
	public Texture2D leftWins;
	public Texture2D rightWins;
	public Texture2D tie;
	private Rect againButtonPos;
	private Rect menuButtonPos;
	public Texture2D againButtonOn;
	public Texture2D againButtonOff;
	public Texture2D menuButtonOn;
	public Texture2D menuButtonOff;
	string winner = ""; // empty until the ride is over ... then "left", "right" or "tie"

	int selection = 0;
	int SELECTION_MAX = 2;

	void Start () {
		againButtonPos = new Rect (325, 540, againButtonOn.width, againButtonOn.height);
		menuButtonPos = new Rect (825, 540, menuButtonOn.width, menuButtonOn.height);
	}

	public void go (string winner)
	{
		this.winner = winner;
	}

	public void menuHandler (string dir)
	{
		switch (dir.ToLower ()) {
		case "up":
			selection--;
			break;
		case "down":
			selection++;
			break;
		case "button":
			if (selection == 0) {
				Application.LoadLevel (Application.loadedLevel);
			} else {
				Application.LoadLevel ("Menu");
			}
			break;
		case "done":
			Application.LoadLevel (Application.loadedLevel);
			break;
		case "del":
			Application.Quit ();
			break;
		}
		// Wraps the choice into 0..SELECTION_MAX-1, so with two buttons going down from 1 gives 0
		// and up from 0 gives 1.
		if (selection > (SELECTION_MAX - 1)) {
			selection = 0;
		} else if (selection < 0) {
			selection = (SELECTION_MAX - 1);
		}
	}

	public void drawButtons ()
	{
		switch (selection) {
		case 0:
			GUI.Label (againButtonPos, againButtonOn);
			GUI.Label (menuButtonPos, menuButtonOff);
			break;
		case 1:
			GUI.Label (againButtonPos, againButtonOff);
			GUI.Label (menuButtonPos, menuButtonOn);
			break;
		}
	}

	void OnGUI () {
		switch (winner) {
		case "left":
			GUI.Box (new Rect (0, 0, Screen.width, Screen.height), leftWins);
			drawButtons ();
			break;
		case "right":
			GUI.Box (new Rect (0, 0, Screen.width, Screen.height), rightWins);
			drawButtons ();
			break;
		case "tie":
			GUI.Box (new Rect (0, 0, Screen.width, Screen.height), tie);
			drawButtons ();
			break;
		}
	}
}

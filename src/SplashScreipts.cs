/*
 * Shows two full-screen splash textures for fadeTime seconds each (5 by default), then loads the
 * scene "Menu". Update advances currentSplash on the timer, and OnGUI draws the matching texture
 * or, after the second one, starts the load.
 */
using UnityEngine;

public class SplashScreipts : MonoBehaviour
{
	
	public Texture TOJam;
	public Texture MELBEZO;
	
	float currTime = 0;
	int currentSplash = 0;
	float fadeTime = 5.0f;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		currTime += Time.deltaTime;
		
		if (currTime > fadeTime) {
			currentSplash++;
			currTime = 0;
		}
		
	}
	
	void OnGUI ()
	{
		
		if (currentSplash == 0)
						GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), TOJam, ScaleMode.ScaleToFit);
		else if (currentSplash == 1)
						GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), MELBEZO, ScaleMode.ScaleToFit);
		else
						Application.LoadLevel ("Menu");
	}
}

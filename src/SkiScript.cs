using UnityEngine;

public class SkiScript : MonoBehaviour
{

	//Tell the manager what this ski smashed into
	void OnTriggerEnter (Collider other)
	{
		// Large wins over side; any ski not named LeftSki counts as right.
		if (other.gameObject.tag == "Large") {
			PlayerManager.LargeCollision ();
		} else if (gameObject.name == "LeftSki") {
			PlayerManager.LeftLegSmallCollision ();
		} else {
			PlayerManager.RightLegSmallCollision ();
		}
		ShakeCam.Shake ();
	}
}

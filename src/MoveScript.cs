/*
 * Moves its object each frame along -z by PlayerManager.playersSpeed * 10 and sideways by
 * playersDirection * 60 per second, keeps y at its starting height, and destroys the object once z
 * is below -15.
 */
using UnityEngine;

public class MoveScript : MonoBehaviour
{

	float startingY;

	// Use this for initialization
	void Start ()
	{
		startingY = gameObject.transform.position.y;

	}
  

	// Update is called once per frame
	void Update ()
	{
		Vector3 newDownPos = new Vector3(transform.position.x - (PlayerManager.playersDirection * Time.deltaTime * 60), startingY, transform.position.z - (PlayerManager.playersSpeed * Time.deltaTime * 10));
		transform.position = newDownPos;
		if (this.gameObject.transform.position.z < -15) {
						Destroy (this.gameObject);
				}
	}

}

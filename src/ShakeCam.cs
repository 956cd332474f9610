using UnityEngine;

public class ShakeCam : MonoBehaviour
{

		//Shake the camera when something hit
		private static Vector3 originPosition;
		private static Quaternion originRotation;
		private static float shake_decay;
		private static float shake_intensity;
	
		// Use this for initialization
		void Start ()
		{
				// The origin comes from Camera.main, but Update moves this transform, so the
				// script belongs on the main camera.
				originPosition = Camera.main.transform.position;
				originRotation = Camera.main.transform.rotation;
		}

		// Update is called once per frame
		void Update ()
		{
				if (shake_intensity > 0) {
						transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
						transform.rotation = new Quaternion (
							   originRotation.x + Random.Range (-shake_intensity, shake_intensity) * .2f, 
							   originRotation.y + Random.Range (-shake_intensity, shake_intensity) * .2f,
							   originRotation.z + Random.Range (-shake_intensity, shake_intensity) * .2f,
						originRotation.w + Random.Range (-shake_intensity, shake_intensity) * .2f);
						// From 0.3, a decay of 0.02 per frame lasts about 15 frames.
						shake_intensity -= shake_decay;
				}
		}

		//Called when smashed into object
		public static void Shake ()
		{
				shake_intensity = .3f;
				shake_decay = 0.02f;
		}
}

/*
 * Scrolls the material's main texture each frame, horizontally by PlayerManager.playersDirection
 * and vertically by playersSpeed, each scaled by its weight and switched on by its flag.
 */
using UnityEngine;

public class ScrollTexture : MonoBehaviour
{

		float offsetX = 0.0f;
		float offsetY = 0.0f;

		public bool doVertScroll = true;
		public bool doHorizScroll = true;
		public float scrollWeightX = 1.0f;
		public float scrollWeightY = 1.0f;

		Vector2 offset = Vector2.zero;

		// Use this for initialization
		void Start ()
		{
	
		}

		// Update is called once per frame
		void Update ()
		{
				if (doHorizScroll == true) {
						// Offsets keep accumulating; at speed 7.5 and weight 1, offset.y falls by
						// 7.5 per second.
						offset.x += Time.deltaTime * PlayerManager.playersDirection * -15 * scrollWeightX;
				}
				if (doVertScroll == true) {	
						offset.y += Time.deltaTime * PlayerManager.playersSpeed * -1 * scrollWeightY;
				}
				
				renderer.material.SetTextureOffset ("_MainTex", offset);
		}
}

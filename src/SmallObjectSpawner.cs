/*
 * Spawns waves of random obstacles far ahead and makes the waves larger over time, until
 * PlayerManager reports game over. Start places one wave at once; Update counts down spawnTimer
 * and spawns a new wave each time it runs out.
 */
using UnityEngine;

public class SmallObjectSpawner : MonoBehaviour
{

	public GameObject[] obstacles;


	int numberOfWavesPassed;
	float timeSinceLastSpawn;
	float spawnTimer = 1.0f;
	/// <summary>
	/// With the defaults, a wave comes every second with 10 objects, and every 5 waves adds one: 11
	/// after the fifth wave, 12 after the tenth.
	/// </summary>
	int moreObjectsIn = 5;
	float backEnd = 350.0f;
	Vector2 spawnLimits = new Vector2 (-300.0f, 300.0f);
	int numberOfObjectsPerSpawn = 10;

	// Use this for initialization
	void Start ()
	{
		timeSinceLastSpawn = spawnTimer;

		for (int i = 0; i < numberOfObjectsPerSpawn; i++) {
						SpawnObject ();
		
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (PlayerManager.isGameOver == false) {
						if (timeSinceLastSpawn <= 0.0f) {
								timeSinceLastSpawn = spawnTimer;
								numberOfWavesPassed++;
								for (int i = 0; i < numberOfObjectsPerSpawn; i++) {
										SpawnObject ();
								}
						}
			
						if (numberOfWavesPassed >= moreObjectsIn) {
								numberOfObjectsPerSpawn += 1;
								numberOfWavesPassed = 0;
						}


						timeSinceLastSpawn -= Time.deltaTime;
				}
	}

	/// <summary>
	/// Picks a random prefab and a random x from -300 to 300, and places it at y -2 and z backEnd;
	/// the prefab at index 3 is also shrunk by up to 4 on each axis.
	/// </summary>
	void SpawnObject ()
	{
		float x = (Random.Range (spawnLimits.x, spawnLimits.y));
		int objectType = Random.Range(0, obstacles.Length);
		GameObject obstacle = Instantiate (obstacles [objectType],
		                                       new Vector3 (x, -2, backEnd), 
		                                       new Quaternion(Random.Range(0.0f, 360f), 
								Random.Range(0.0f, 360f),
								Quaternion.identity.z,
								Quaternion.identity.w)) as GameObject;
		if (objectType == 3) {
			obstacle.transform.localScale -= 
				new Vector3(
					Random.Range(0.0f, 4f),
					Random.Range(0.0f, 4f),
					Random.Range(0.0f, 4f));
					
		}
	}

}

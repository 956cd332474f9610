/*
 * Runs the skier. Each frame before game over it turns the two child skis from keyboard or trigger
 * input and works out the shared direction, speed, instability and distance from their rotations.
 * It ends the run when either leg's HP runs out or instability reaches its limit. The static
 * fields are shared state that other scripts read and the static collision methods write, so Start
 * resets them on every scene load. GameOver throws the skis off with physics and passes the
 * outcome to the EndScreen component on the same object; after that, Update only forwards menu
 * input to that component.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{


		//These are public so other objects can check in to this manger to do calculations
		public static float playersSpeed = 1.0f;
		/// <summary>
		/// Sum of both skis' rotation.y; MoveScript and ScrollTexture turn it into sideways motion.
		/// </summary>
		public static float playersDirection = 0.0f;
		/// <summary>
		/// Kept between 0 and 100 in steps of one per frame; reaching 100 ends the run through
		/// DoubleFail.
		/// </summary>
		public static float playersInstability = 0.0f;
		/// <summary>
		/// Scales playersSpeed; GameOver sets it to 0, which stops forward motion.
		/// </summary>
		public static float playersVelocityGain = 5.0f;

	public static int playerDistance;

	public float gravityGain = 0.001f;
		/// <summary>
		/// Grows by gravityGain once per playing frame.
		/// </summary>
		public static float playerGravity;

	//Difference between the rotations of both skis
	private float skiDifference = 0.0f;

	/// <summary>
	/// Leg HP, lowered by the static collision methods; Update checks both each frame, and either
	/// one at 0 or below ends the run.
	/// </summary>
	public static int leftHP = 100;
		public static int rightHP = 100;
		public static int smallDamage = 10;

	//Label for debug window
		private string testUI;
		//Rotation of each ski
		private Vector3 leftOrigin;
		private Vector3 rightOrigin;

	    /// <summary>
	    /// SmallObjectSpawner reads this to stop spawning; once it is true, Update switches from
	    /// steering to end-screen input.
	    /// </summary>
	    public static bool isGameOver;
		private EndScreen endScript;

		/// <summary>
		/// Joystick count from Start: 1 lets the first trigger axis steer the left ski, 2 adds the
		/// second trigger for the right ski, and any other count uses keys only.
		/// </summary>
		private int hasJoystick = 0;

	/// <summary>
	/// Edge latch for the end-screen up/down axis, re-armed when the axis reads exactly zero.
	/// </summary>
	bool backToZero = true;

		// Use this for initialization
		void Start ()
		{

		Screen.SetResolution(1280, 720, true); // <- Still required for old Unity version to set the proper Resolution.

				if (Input.GetJoystickNames ().Length > 0) {
						hasJoystick = Input.GetJoystickNames ().Length;
				}


				//Get the origins of each ski's postions
				leftOrigin = this.transform.FindChild ("LeftSki").transform.position;
				// Start positions of the skis; the instability spread offsets each ski from these.
				rightOrigin = this.transform.FindChild ("RightSki").transform.position;

				// Static fields outlive a scene reload, so they are reset here so each run starts
				// from the same values.
				playersSpeed = 1.0f;
				playersDirection = 0.0f;
				playersInstability = 0.0f;
				playersVelocityGain = 5.0f; 

				leftHP = 100;
				rightHP = 100;

		isGameOver = false;

				playerDistance = 0;
	
		// Looked up by type name on this object; GameOver and the post-game input both need it to
		// be present.
		endScript = (EndScreen)GetComponent ("EndScreen");
		}

		// Update is called once per frame
		void Update ()
		{

				if (!isGameOver) {
			// Each bound is tested on the quaternion's y component before the 100 degrees per
			// second turn is applied, so a ski can pass a bound by one frame's step; the joystick
			// branches use a smaller right-turn bound than the keyboard-only branch.
			if (hasJoystick == 1) {
								if (Input.GetKey (KeyCode.A) || Input.GetAxis ("P1Trig") > 0 ) {
										if (this.transform.FindChild ("LeftSki").transform.rotation.y >= -0.3826835) {
												this.transform.FindChild ("LeftSki").transform.Rotate (Vector3.up * -100 * Time.deltaTime, Space.World);
										}
								} else if (Input.GetKey (KeyCode.D) || Input.GetAxis ("P1Trig") < 0 ) {
										if (this.transform.FindChild ("LeftSki").transform.rotation.y <= 0.2840152) {
												this.transform.FindChild ("LeftSki").transform.Rotate (Vector3.up * 100 * Time.deltaTime, Space.World);
										}
								}
				if (Input.GetKey (KeyCode.J)) {
										if (this.transform.FindChild ("RightSki").transform.rotation.y >= -0.3826835) {
												this.transform.FindChild ("RightSki").transform.Rotate (Vector3.up * -100 * Time.deltaTime, Space.World);
										}
								} else if (Input.GetKey (KeyCode.L)) {
										if (this.transform.FindChild ("RightSki").transform.rotation.y <= 0.2840152) {
												this.transform.FindChild ("RightSki").transform.Rotate (Vector3.up * 100 * Time.deltaTime, Space.World);
										}
								}
			} else if (hasJoystick == 2){

				// With two joysticks each trigger axis steers one ski; with one joystick only the
				// left ski has a trigger.
				if (Input.GetKey (KeyCode.A) || Input.GetAxis ("P1Trig") > 0 ) {
					if (this.transform.FindChild ("LeftSki").transform.rotation.y >= -0.3826835) {
						this.transform.FindChild ("LeftSki").transform.Rotate (Vector3.up * -100 * Time.deltaTime, Space.World);
					}
				} else if (Input.GetKey (KeyCode.D) || Input.GetAxis ("P1Trig") < 0 ) {
					if (this.transform.FindChild ("LeftSki").transform.rotation.y <= 0.2840152) {
						this.transform.FindChild ("LeftSki").transform.Rotate (Vector3.up * 100 * Time.deltaTime, Space.World);
					}
				}
				if (Input.GetKey (KeyCode.J) || Input.GetAxis ("P2Trig") > 0 ) {
					if (this.transform.FindChild ("RightSki").transform.rotation.y >= -0.3826835) {
						this.transform.FindChild ("RightSki").transform.Rotate (Vector3.up * -100 * Time.deltaTime, Space.World);
					}
				} else if (Input.GetKey (KeyCode.L) || Input.GetAxis ("P2Trig") < 0 ) {
					if (this.transform.FindChild ("RightSki").transform.rotation.y <= 0.2840152) {
						this.transform.FindChild ("RightSki").transform.Rotate (Vector3.up * 100 * Time.deltaTime, Space.World);
					}
				}


			} else {
								//If A is pressed, and the ski hasn't snapped then rotate it
								if (Input.GetKey (KeyCode.A)) {
										if (this.transform.FindChild ("LeftSki").transform.rotation.y >= -0.3826835) {
												this.transform.FindChild ("LeftSki").transform.Rotate (Vector3.up * -100 * Time.deltaTime, Space.World);
										}
								} else if (Input.GetKey (KeyCode.D)) {
										if (this.transform.FindChild ("LeftSki").transform.rotation.y <= 0.3826835) {
												this.transform.FindChild ("LeftSki").transform.Rotate (Vector3.up * 100 * Time.deltaTime, Space.World);
										}
								}

								//Do the same thing for the other ski
								if (Input.GetKey (KeyCode.J)) {
										if (this.transform.FindChild ("RightSki").transform.rotation.y >= -0.3826835) {
												this.transform.FindChild ("RightSki").transform.Rotate (Vector3.up * -100 * Time.deltaTime, Space.World);
										}
								} else if (Input.GetKey (KeyCode.L)) {
										if (this.transform.FindChild ("RightSki").transform.rotation.y <= 0.3826835) {
												this.transform.FindChild ("RightSki").transform.Rotate (Vector3.up * 100 * Time.deltaTime, Space.World);
										}
								}
						}

			// Example: left y -0.2 and right y 0.15 give -0.35, which raises instability and gives
			// speed (1 - 0.35) * 5 * 1.5 = 4.875.
			skiDifference = this.transform.FindChild ("LeftSki").transform.rotation.y - this.transform.FindChild ("RightSki").transform.rotation.y;


						//The direction is dictated by the combination of both skies
						playersDirection = this.transform.FindChild ("LeftSki").transform.rotation.y + this.transform.FindChild ("RightSki").transform.rotation.y;

						//Instability calculation 
					if (skiDifference < -0.3f && playersInstability < 100.0f) {
							// Between -0.3 and -0.2 instability holds; below -0.3 it rises one per
							// frame and above -0.2 it falls one per frame.
							playersInstability += 1;
					} else if (skiDifference > -0.2f && playersInstability > 0){
							playersInstability -= 1;
		
					}

						//Visual representation of instability
						Vector3 leftSkiPos = new Vector3 (leftOrigin.x - playersInstability * 0.05f, leftOrigin.y, leftOrigin.z);
						// Each ski is pushed outward from its origin by instability * 0.05, so at
						// the limit of 100 each ski sits 5 units further out.
						Vector3 rightSkiPos = new Vector3 (rightOrigin.x + playersInstability * 0.05f, rightOrigin.y, rightOrigin.z);

						this.transform.FindChild ("LeftSki").transform.position = leftSkiPos;
						this.transform.FindChild ("RightSki").transform.position = rightSkiPos;

						//Calculate the players speed
						playersSpeed = (1 - Mathf.Abs (skiDifference)) * playersVelocityGain*1.5f;
						// The scene needs an object named "Direct Emitter" with a particle system;
						// its start speed is 25 + speed * 10, for example 100 at speed 7.5.
						GameObject emitter = GameObject.Find ("Direct Emitter");
						emitter.particleSystem.startSpeed = 25 + (playersSpeed*10);

						// The cast applies to playersSpeed before the integer division: speed 7.5
						// gives 7 / 5 + 1 = 2 per frame, and any speed under 5 gives 1.
						playerDistance += (int)playersSpeed / 5 + 1;
				
						playerGravity += gravityGain;

				// HP is checked before instability, so when HP and the instability limit are both
				// hit in one frame, GameOver uses the HP as they stand rather than DoubleFail's
				// tie.
				if (leftHP <= 0 || rightHP <= 0) {
								GameOver ();
						} else if (playersInstability >= 100.0f) {
								DoubleFail ();
						} 
				} else 
				{
			// After game over, input is passed to the EndScreen component as the strings "button",
			// "del", "done", "up" and "down".
			if(hasJoystick > 0)
			{
				if(Input.GetButtonDown ("joystick button 0")|| Input.GetKeyDown (KeyCode.Return)){
					endScript.menuHandler ("button");
					Debug.LogError ("BUTTON!");
				}
			
				if (Input.GetButtonDown ("back button") || Input.GetKeyDown (KeyCode.Escape)) {
					endScript.menuHandler ("del");
					Debug.LogError ("QUIT!");
				}
			
				if (Input.GetButtonDown ("start button") || Input.GetKeyDown (KeyCode.R)) {		
					endScript.menuHandler("done");
					Debug.LogError ("RESTART!");
				}
			
				// Same precedence as the main menu: (axis and latch armed) or the arrow key.
				if (Input.GetAxis ("up and down") > 0 && backToZero == true || Input.GetKeyDown (KeyCode.UpArrow)) {
					backToZero = false;
					endScript.menuHandler ("up");
					Debug.LogError ("Up???");
				} else if (Input.GetAxis ("up and down") < 0 && backToZero == true || Input.GetKeyDown (KeyCode.DownArrow)) {
					backToZero = false;
					endScript.menuHandler ("down");
					Debug.LogError ("Down???");
				} 

				if (Input.GetAxis ("up and down") == 0) {
					backToZero = true;
				}
			} else if (hasJoystick == 0)
			{
				if (Input.GetKeyDown (KeyCode.Return)) {
					endScript.menuHandler ("button");
					Debug.LogError ("BUTTON!");
				}

				if (Input.GetKeyDown (KeyCode.Escape)) {
					endScript.menuHandler ("del");
					Debug.LogError ("QUIT!");
				}

				if (Input.GetKeyDown (KeyCode.R)) {
					endScript.menuHandler ("done");
					Debug.LogError ("RESTART!");
				}

				if (Input.GetKeyDown (KeyCode.UpArrow)) {
					endScript.menuHandler ("up");
					Debug.LogError ("Up???");
				} else if (Input.GetKeyDown (KeyCode.DownArrow)) {
					endScript.menuHandler ("down");
					Debug.LogError ("Down???");
				}
			}
		}
				
				return;
		}

		/// <summary>
		/// Static so other objects can call it without a reference; it lowers HP and plays a sound,
		/// and Update acts on the HP the next frame.
		/// </summary>
		public static void LeftLegSmallCollision ()
		{
		leftHP -= smallDamage;

		// Random.Range with int arguments excludes the upper bound, so this yields 0 or 1 and
		// picks one of the two crash sounds found by name.
		int damageSound = UnityEngine.Random.Range (0,2);
		if (damageSound == 0) {
						GameObject smallCrash = GameObject.Find ("Small Crash");
						smallCrash.GetComponent<AudioSource> ().Play ();
				} else if (damageSound == 1) {
						GameObject smallCrash2 = GameObject.Find ("Small Crash 2");
						smallCrash2.GetComponent<AudioSource> ().Play ();
				} else {
						Debug.LogError ("FUCK SOUNDS");
				}

		}

		public static void RightLegSmallCollision ()
		{
		int damageSound = UnityEngine.Random.Range (0,2);
		                  
		if (damageSound == 0) {
			GameObject smallCrash = GameObject.Find ("Small Crash");
			smallCrash.GetComponent<AudioSource> ().Play ();
		} else if (damageSound == 1) {
			GameObject smallCrash2 = GameObject.Find ("Small Crash 2");
			smallCrash2.GetComponent<AudioSource> ().Play ();
		} else {
			Debug.LogError ("FUCK SOUNDS");
		}

				rightHP -= smallDamage;
		}

		/// <summary>
		/// Takes 20 from both legs at once, so if both are at 20 or less the run ends in a tie.
		/// </summary>
		public static void LargeCollision ()
		{
		int damageSound = UnityEngine.Random.Range (0,2);
		
		if (damageSound == 0) {
			GameObject largeCrash = GameObject.Find ("Large Crash");
			largeCrash.GetComponent<AudioSource> ().Play ();
		} else if (damageSound == 1) {
			GameObject largeCrash2 = GameObject.Find ("Large Crash 2");
			largeCrash2.GetComponent<AudioSource> ().Play ();
		} else {
			Debug.LogError ("FUCK SOUNDS");
		}
				leftHP -= 20;
				rightHP -= 20;
		}

		/// <summary>
		/// Runs once, because isGameOver then stops steering in Update; zeroing the shared movement
		/// values halts scrolling and obstacle motion before the skis are released.
		/// </summary>
		void GameOver ()
		{
				//Stop speed
		isGameOver = true;
				playersSpeed = 0.0f;
				playersDirection = 0.0f;
				playersInstability = 0.0f;
				playersVelocityGain = 0.0f;
				skiDifference = 0.0f;
				//Fling off skis
		//Emitter for left ski
		this.transform.FindChild ("LeftSki").GetComponentInChildren<ParticleSystem> ().Play ();
		//Emitter for right ski
		this.transform.FindChild ("RightSki").GetComponentInChildren<ParticleSystem> ().Play ();
		//Explosion effect to left ski
		this.transform.FindChild ("LeftSki").GetComponentInChildren<ParticleSystem> ().startLifetime = 10.0f;
		//Explosion effect to right ski
		this.transform.FindChild ("RightSki").GetComponentInChildren<ParticleSystem> ().startLifetime = 10.0f;
		//Activate physics with left ski
		this.transform.FindChild ("LeftSki").rigidbody.useGravity = true;
		//Activate physics with right ski
		this.transform.FindChild ("RightSki").rigidbody.useGravity = true;

		// Turning off kinematic lets physics move the skis, so the impulses below take effect.
		this.transform.FindChild ("LeftSki").rigidbody.isKinematic = false;
		//Activate physics with right ski
		this.transform.FindChild ("RightSki").rigidbody.isKinematic = false;

		//Apply leftward force to left ski
		this.transform.FindChild ("LeftSki").rigidbody.AddForceAtPosition (new Vector3 (0.0f,
		                                                                    UnityEngine.Random.Range (5.0f, 20.0f),
				                                                            UnityEngine.Random.Range (5.0f, 50.0f)),
		                                                           new Vector3 (0, 0, -2.5f), 
		                                                           ForceMode.Impulse);
		// Each ski gets a random upward (5–20) and z (5–50) impulse at a world point, z -2.5 for
		// the left ski and +2.5 for the right.
		this.transform.FindChild ("RightSki").rigidbody.AddForceAtPosition (new Vector3 (0.0f,
		                                                                                UnityEngine.Random.Range (5.0f, 20.0f),
		                                                                                UnityEngine.Random.Range (5.0f, 50.0f)),
		                                                                    new Vector3 (0, 0, +2.5f), 
		                                                                    ForceMode.Impulse);
		//Unparent the skis from the player
		this.transform.FindChild ("LeftSki").parent = null;
		// After this, FindChild on this transform no longer finds the skis.
		this.transform.FindChild ("RightSki").parent = null;

				// Reports the leg still standing: leftHP 30 and rightHP 0 give "left"; both at 0
				// or below give "tie".
				if (leftHP > 0) {
						endScript.go ("left");
				} else if (rightHP > 0) {
						endScript.go ("right");
				} else {
						endScript.go ("tie");
				}
		}

		/// <summary>
		/// Instability at its limit counts as both legs failing, so zeroing both HP makes GameOver
		/// report "tie".
		/// </summary>
		void DoubleFail ()
		{
				//Quickly Apply a GameOver to each ski

				leftHP = 0;
				rightHP = 0;

				GameOver ();
		}
}

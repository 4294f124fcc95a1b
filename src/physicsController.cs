/*
 * Runs the player vehicle's gameplay rules each frame and on contact. It drains and refills fuel,
 * records top speed and a one-time speed achievement, flattens tyres on spiked ground, and scores
 * parking by comparing the vehicle's yaw with a zone's yaw. Update reads ground hits from the four
 * wheel colliders that Start looks up. The trigger and collision callbacks advance checkpoints,
 * attach trailers, drop cargo and count hits. Most shared state lives on gameManager.instance and
 * on static MainMenu fields, and many objects are reached by fixed child indices, so the scene
 * hierarchy's child order is part of the contract.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;
public class physicsController : MonoBehaviour
{
	private Material AftercollideMaterial;
	private Material collidedMaterial;
	/// <summary>
	/// Radius a tyre is shrunk to on spikes; Start copies it from flat_tyre_radius, and a wheel
	/// already at or below it is not burst again.
	/// </summary>
	private float wheelRadius;
	/// <summary>
	/// Its first four children must hold WheelColliders in the order FL, FR, RL, RR, as Start reads
	/// them by index.
	/// </summary>
	public Transform wheel_colliders;
	private WheelCollider FR;
	private WheelCollider RR;
	private WheelCollider FL;
	private WheelCollider RL;
	[SerializeField]
	private float flat_tyre_radius;
	private RCC_CarControllerV3 carController;
	public GameObject trailer;
	private bool isTrailer;
	/// <summary>
	/// Static, so other scripts can read it without a reference; Awake resets it, and only mode 3
	/// parking sets it.
	/// </summary>
	public static bool isBusParked;

	void Awake()
	{
		// Each spawn re-arms the speed achievement and clears the bus-parked flag left over from
		// an earlier run.
		carController = GetComponent<RCC_CarControllerV3>();
		isBusParked = false;
		gameManager.instance.isAchievement = true;
		isCollidable = true;
	}
	int hitCount = 5;
	/// <summary>
	/// Gates hit counting: a counted collision clears it, and makeItCollide restores it 1.5 seconds
	/// later, so a burst of contacts costs one hit.
	/// </summary>
	public bool isCollidable = true;
	// Use this for initialization
	IEnumerator Start()
	{
		// Registering here lets other scripts, such as the sprite facing code, find the vehicle
		// through gameManager.
		gameManager.instance.Player = this.gameObject;
		FL = wheel_colliders.transform.GetChild(0).GetComponent<WheelCollider>();
		FR = wheel_colliders.transform.GetChild(1).GetComponent<WheelCollider>();
		RL = wheel_colliders.transform.GetChild(2).GetComponent<WheelCollider>();
		RR = wheel_colliders.transform.GetChild(3).GetComponent<WheelCollider>();
		wheelRadius = flat_tyre_radius;
		// Start runs as a coroutine; the wheels are set before the yield, so the first Update has
		// them, but isKinematic is forced off only a second later.
		yield return new WaitForSeconds(1.0f);
		GetComponent<Rigidbody>().isKinematic = false;
	}
	// Update is called once per frame
	void Update()
	{
		// Above rounded speed 10 the gauge drops 1/200 per second, so a full tank lasts 200
		// seconds; slower driving stretches that to 450 seconds. Image clamps fillAmount at 0.
		if (Mathf.Round(carController.speed) > 10)
			gameManager.instance.fuel.fillAmount -= Time.deltaTime / 200;
		else
			gameManager.instance.fuel.fillAmount -= Time.deltaTime / 450;
		if (gameManager.instance.isAchievement)
		{
			// Clearing isAchievement first makes the popup trigger fire only once per spawn, the
			// first frame speed beats MainMenu.achievementSpeed.
			if (Mathf.Round(carController.speed) > MainMenu.achievementSpeed)
			{
				gameManager.instance.isAchievement = false;
				gameManager.instance.Canvas.transform.GetChild(0).GetChild(2).GetComponent<Animator>().SetTrigger("play");
			}
		}
		// The comparison uses rounded speed but the raw speed is stored, so the record keeps its
		// fraction.
		if (Mathf.Round(carController.speed) > gameManager.instance.speed_points)
		{
			gameManager.instance.speed_points = carController.speed;
		}
		WheelHit hit;
		// A burst sets the wheel to the flat radius, stops the body dead and plays the burst
		// sound; the radius test makes each wheel burst once.
		if (FR.GetGroundHit(out hit))
		{
			if (hit.collider.tag == "spikes" && FR.radius > wheelRadius)
			{
				if (FR.radius > wheelRadius)
					FR.radius = wheelRadius;
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				gameManager.instance.tyreBurst.GetComponent<AudioSource>().Play();
			}
		}
		if (RR.GetGroundHit(out hit))
		{
			if (hit.collider.tag == "spikes" && RR.radius > wheelRadius)
			{
				if (RR.radius > wheelRadius)
					RR.radius = wheelRadius;
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				gameManager.instance.tyreBurst.GetComponent<AudioSource>().Play();
			}
		}
		if (FL.GetGroundHit(out hit))
		{
			if (hit.collider.tag == "spikes" && FL.radius > wheelRadius)
			{
				if (FL.radius > wheelRadius)
					FL.radius = wheelRadius;
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				gameManager.instance.tyreBurst.GetComponent<AudioSource>().Play();
			}
		}
		if (RL.GetGroundHit(out hit))
		{
			if (hit.collider.tag == "spikes" && RL.radius > wheelRadius)
			{
				if (RL.radius > wheelRadius)
					RL.radius = wheelRadius;
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				gameManager.instance.tyreBurst.GetComponent<AudioSource>().Play();
			}
		}
		// Parking.
		float parkingAngle = 0;
		// True if any wheel stands on a Finish or notFinish zone. Short-circuit evaluation leaves
		// hit holding the ground hit of the first wheel, in FL, FR, RL, RR order, that matched,
		// which is the zone read below.
		if (FL.GetGroundHit(out hit) && (hit.collider.tag == "Finish" || hit.collider.tag == "notFinish") || FR.GetGroundHit(out hit) && (hit.collider.tag == "Finish" || hit.collider.tag == "notFinish") || RL.GetGroundHit(out hit) && (hit.collider.tag == "Finish" || hit.collider.tag == "notFinish") || RR.GetGroundHit(out hit) && (hit.collider.tag == "Finish" || hit.collider.tag == "notFinish"))
		{
			gameManager.instance.hud.transform.GetChild(0).GetComponent<Animator>().SetBool("isOnTrack", true);
			// Brings yaw into the range -180 to 180; for example 350 becomes -10.
			float thisAngle = transform.eulerAngles.y;
			while (thisAngle > 180)
			{
				thisAngle -= 360;
			}
			while (thisAngle < -180)
			{
				thisAngle += 360;
			}
			// Yaw of the zone collider found by the any-wheel test above.
			float finishAngle = hit.collider.transform.eulerAngles.y;
			while (finishAngle > 180)
			{
				finishAngle -= 360;
			}
			while (thisAngle < -180)
			{
				finishAngle += 360;
			}
			// The difference is taken the short way round, so 179 and -179 are 2 degrees apart.
			parkingAngle = Mathf.DeltaAngle(finishAngle, thisAngle);
			gameManager.instance.parking_tutorial_UI.SetActive(true);
			if (parkingAngle < 0)
			{
				parkingAngle *= -1;
			}
			// The score is 100 minus ten per degree of misalignment and shows only above 50,
			// meaning under 5 degrees; 2.5 degrees reads "75.00 %", while 6 degrees scores 40 and
			// shows "0 %" in red.
			if (100 - (parkingAngle * 10) > 50)
			{
				gameManager.instance.hud.transform.GetChild(0).GetChild(3).GetComponent<Text>().text = (100 - (parkingAngle) * 10).ToString("F2") + " %";
				gameManager.instance.hud.transform.GetChild(0).GetChild(3).GetComponent<Text>().color = Color.white;
			}
			else
			{
				gameManager.instance.hud.transform.GetChild(0).GetChild(3).GetComponent<Text>().text = "0 %";
				gameManager.instance.hud.transform.GetChild(0).GetChild(3).GetComponent<Text>().color = Color.red;
			}
		}
		else
		{
			gameManager.instance.hud.transform.GetChild(0).GetComponent<Animator>().SetBool("isOnTrack", false);
			gameManager.instance.parking_tutorial_UI.SetActive(false);
		}
		// All four wheels must be on Finish. hit ends as the rear-right wheel's hit, while
		// parkingAngle was measured from the first matching wheel above.
		if (FL.GetGroundHit(out hit) && hit.collider.tag == "Finish" &&
		    FR.GetGroundHit(out hit) && hit.collider.tag == "Finish" &&
		    RL.GetGroundHit(out hit) && hit.collider.tag == "Finish" &&
		    RR.GetGroundHit(out hit) && hit.collider.tag == "Finish")
		{
			gameManager.instance.finishTrack = hit.collider.transform.parent.gameObject;
			if (100 - (parkingAngle * 10) > 50)
			{
				gameManager.instance.finishTrack.GetComponent<MeshRenderer>().material = gameManager.instance.finishAfterMat;
			}
			// While stopped and aligned, the ring fills 0.25 per second, so holding still for
			// about four seconds completes the level. isComplete keeps LevelComplete to one call,
			// and moving resets the fill to 0.
			if (Mathf.Round(carController.speed) <= 0)
			{
				if (100 - (parkingAngle * 10) > 50)
				{
					gameManager.instance.parking_tutorial_UI.SetActive(false);
					gameManager.instance.ParkingImageGameobject.SetActive(true);
					// Stores the absolute angle in degrees, not the percentage shown on the HUD.
					gameManager.instance.parking_points = parkingAngle;
					gameManager.instance.ParkingImageGameobject.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount += 0.25f * Time.deltaTime;

					if (gameManager.instance.ParkingImageGameobject.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount >= 1 && !gameManager.isComplete)
					{
						gameManager.isComplete = true;
						GetComponent<Rigidbody>().isKinematic = true;
						gameManager.instance.LevelComplete();
					}
				}
			}
			else
			{
				gameManager.instance.ParkingImageGameobject.SetActive(false);
				gameManager.instance.ParkingImageGameobject.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = 0;
			}
		}
		else if (FL.GetGroundHit(out hit) && hit.collider.tag == "notFinish" &&
		         FR.GetGroundHit(out hit) && hit.collider.tag == "notFinish" &&
		         RL.GetGroundHit(out hit) && hit.collider.tag == "notFinish" &&
		         RR.GetGroundHit(out hit) && hit.collider.tag == "notFinish")
		{
			// A notFinish zone uses the same alignment and fill rules as Finish, but a full ring
			// advances a checkpoint rather than ending the level.
			gameManager.instance.finishTrack = hit.collider.transform.parent.gameObject;
			if (100 - (parkingAngle * 10) > 50)
			{
				gameManager.instance.finishTrack.GetComponent<MeshRenderer>().material = gameManager.instance.finishAfterMat;
			}
			if (Mathf.Round(carController.speed) <= 0)
			{
				if (100 - (parkingAngle * 10) > 50)
				{
					gameManager.instance.parking_tutorial_UI.SetActive(false);
					gameManager.instance.ParkingImageGameobject.SetActive(true);
					gameManager.instance.ParkingImageGameobject.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount += 0.25f * Time.deltaTime;
					// In mode 3 the first fill frames, up to 0.15 (about 0.6 seconds), freeze the
					// bus and show child 1. A full ring releases it, hides the stop three parents
					// up, activates the next stop by cpIndex four parents up, and disables the
					// collider so that zone cannot fill again.
					if (MainMenu.currentMode == 3)
					{
						if (gameManager.instance.ParkingImageGameobject.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount <= 0.15f)
						{
							isBusParked = true;
							GetComponent<Rigidbody>().isKinematic = true;
							transform.GetChild(1).gameObject.SetActive(true);
						}
						else if (gameManager.instance.ParkingImageGameobject.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount >= 1)
						{
							gameManager.instance.ParkingImageGameobject.SetActive(false);
							gameManager.instance.ParkingImageGameobject.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = 0;
							hit.collider.transform.parent.parent.parent.gameObject.SetActive(false);
							GetComponent<Rigidbody>().isKinematic = false;
							transform.GetChild(1).gameObject.SetActive(false);
							gameManager.instance.cpIndex++;
							hit.collider.transform.parent.parent.parent.parent.GetChild(gameManager.instance.cpIndex).gameObject.SetActive(true);
							hit.collider.enabled = false;
						}
					}
					else
					{
						// In other modes a full ring hides this zone and shows child 1 of its
						// grandparent and the sibling at the new cpIndex. If that sibling is named
						// "trailer", the cargo variant at randCargos is shown inside it.
						if (gameManager.instance.ParkingImageGameobject.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount >= 1)
						{
							gameManager.instance.cpIndex++;
							hit.collider.transform.parent.gameObject.SetActive(false);
							gameManager.instance.finishTrack = hit.collider.transform.parent.gameObject;
							hit.collider.transform.parent.parent.GetChild(1).gameObject.SetActive(true);
							gameManager.instance.ParkingImageGameobject.SetActive(false);
							gameManager.instance.ParkingImageGameobject.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = 0;
							hit.collider.transform.parent.parent.GetChild(gameManager.instance.cpIndex).gameObject.SetActive(true);
							if (hit.collider.transform.parent.parent.GetChild(gameManager.instance.cpIndex).name == "trailer")
							{
								hit.collider.transform.parent.parent.GetChild(gameManager.instance.cpIndex).GetChild(0).GetChild(0).GetChild(gameManager.instance.randCargos).gameObject.SetActive(true);
							}
						}
					}
				}
				else
				{
					gameManager.instance.ParkingImageGameobject.SetActive(false);
					gameManager.instance.ParkingImageGameobject.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = 0;
				}
			}
		}
		else
		{
			// Off every zone, except in mode 2, the last finishTrack goes back to finishBeforeMat
			// and the ring empties. finishTrack must already be assigned before this path first
			// runs.
			if (MainMenu.currentMode != 2)
			{
				gameManager.instance.finishTrack.GetComponent<MeshRenderer>().material = gameManager.instance.finishBeforeMat;
				gameManager.instance.ParkingImageGameobject.SetActive(false);
				gameManager.instance.ParkingImageGameobject.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = 0;
			}
		}
	}

	/// <summary>
	/// The water check stands apart from the tag chain below, so water fails the level whatever
	/// else happens; after it, only the first matching tag is handled.
	/// </summary>
	void OnTriggerEnter(Collider obj)
	{
		if (obj.GetComponent<Collider>().tag == "water")
		{
			gameManager.instance.LevelFail();
			GetComponent<Rigidbody>().isKinematic = true;
		}
		if (obj.tag == "civil")
		{
			Destroy(obj.gameObject);
		}
		else if (obj.tag == "camAngle")
		{
			gameManager.instance.isCamAngle = true;
			// camAngle stays set for two seconds before camDisable clears it.
			Invoke("camDisable", 2f);
		}
		else if (obj.tag == "notFinish")
		{
			if (MainMenu.currentMode == 0)
			{
				// In mode 0 passing a notFinish gate counts only when the heading is within 40
				// degrees of the gate's, either way round the wrap point.
				if (Mathf.DeltaAngle(obj.transform.eulerAngles.y, transform.eulerAngles.y) > -40)
				{
					if (Mathf.DeltaAngle(obj.transform.eulerAngles.y, transform.eulerAngles.y) < 40)
					{
						// Passing the gate in mode 0 advances cpIndex, hides the gate, marks it
						// with finishAfterMat and shows child 1 of its grandparent.
						gameManager.instance.cpIndex++;
						obj.transform.parent.gameObject.SetActive(false);
						gameManager.instance.finishTrack = obj.transform.parent.gameObject;
						gameManager.instance.finishTrack.GetComponent<MeshRenderer>().material = gameManager.instance.finishAfterMat;
						obj.transform.parent.parent.GetChild(1).gameObject.SetActive(true);
						if (obj.transform.parent.parent.GetChild(gameManager.instance.cpIndex).name == "trailer")
						{
							obj.transform.parent.parent.GetChild(gameManager.instance.cpIndex).GetChild(0).GetChild(0).GetChild(gameManager.instance.randCargos).gameObject.SetActive(true);
						}
					}
				}
			}
		}
		else if (obj.tag == "trailer")
		{
			// Mode 1 pickup advances the checkpoint and shows the trailer model at index
			// MainMenu.currentTrailer under child 0. It unparents the chosen cargo so it stays
			// where it is, and pulls the camera back to distance 8, height 5.
			if (MainMenu.currentMode == 1)
			{
				gameManager.instance.cpIndex++;
				obj.transform.parent.gameObject.SetActive(false);
				obj.transform.parent.parent.GetChild(gameManager.instance.cpIndex).gameObject.SetActive(true);
				transform.GetChild(0).GetChild(MainMenu.currentTrailer).gameObject.SetActive(true);
				transform.GetChild(0).GetChild(MainMenu.currentTrailer).GetChild(0).GetChild(gameManager.instance.randCargos).parent = null;
				gameManager.instance.rccCamera.GetComponent<RCC_Camera>().TPSDistance = 8;
				gameManager.instance.rccCamera.GetComponent<RCC_Camera>().TPSHeight = 5f;
			}
		}
		else if (obj.tag == "checkPoint")
		{
			// cpIndex indexes siblings under the checkpoint's parent, so checkpoints must sit in
			// driving order. The sound gets its own AudioSource, loaded from the "checkPoint"
			// resource and removed after 10 seconds.
			gameManager.instance.cpIndex++;
			obj.gameObject.SetActive(false);
			obj.transform.parent.GetChild(gameManager.instance.cpIndex).gameObject.SetActive(true);
			AudioSource sound = gameObject.AddComponent<AudioSource>();
			sound.clip = Resources.Load("checkPoint") as AudioClip;
			sound.Play();
			Destroy(sound, 10f);
		}
		else if (obj.tag == "LnotFinish")
		{
			if (MainMenu.currentMode == 0)
			{
				// LnotFinish uses a tighter 10-degree window and only swaps which child is shown;
				// cpIndex is not changed.
				if (Mathf.DeltaAngle(obj.transform.eulerAngles.y, transform.eulerAngles.y) > -10)
				{
					if (Mathf.DeltaAngle(obj.transform.eulerAngles.y, transform.eulerAngles.y) < 10)
					{
						obj.transform.parent.gameObject.SetActive(false);
						obj.transform.parent.parent.GetChild(1).gameObject.SetActive(true);
					}
				}
			}
		}
		else if (obj.GetComponent<Collider>().tag == "movableHurdle")
		{
			// Parenting to the moving trigger carries the vehicle along with it; OnTriggerExit
			// undoes this.
			transform.parent = obj.transform;
		}
	}

	void OnTriggerExit(Collider obj)
	{
		if (obj.GetComponent<Collider>().tag == "movableHurdle")
		{
			transform.parent = null;
		}
	}

	void OnTriggerStay(Collider obj)
	{
		// Refuelling needs rounded speed 0 and the engine off. The camera eases toward the
		// station's child 0 using unscaled time, and the gauge rises 1/10 per second, so empty to
		// full takes about ten seconds; above 0.2 it turns cyan.
		if (obj.tag == "fuel")
		{
			if (Mathf.Round(carController.speed) < 1 && Mathf.Round(carController.speed) > -1)
			{
				if (!carController.engineRunning)
				{
					gameManager.instance.rccCamera.GetComponent<RCC_Camera>().enabled = false;
					gameManager.instance.rccCamera.transform.position = Vector3.Lerp(gameManager.instance.rccCamera.transform.position, obj.transform.GetChild(0).position, Time.unscaledDeltaTime * 2);
					gameManager.instance.rccCamera.transform.rotation = Quaternion.Lerp(gameManager.instance.rccCamera.transform.rotation, obj.transform.GetChild(0).rotation, Time.unscaledDeltaTime * 2);
					gameManager.instance.fuel.fillAmount += Time.deltaTime / 10;
					if (gameManager.instance.fuel.fillAmount > 0.2f)
					{
						gameManager.instance.fuel.color = Color.cyan;
					}
					if (gameManager.instance.fuel.fillAmount >= 1)
					{
						gameManager.instance.instruction.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Tank's Full";
						gameManager.instance.instruction.SetActive(true);
					}
					else
					{
						gameManager.instance.instruction.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Please wait! \nRefilling Fuel";
						gameManager.instance.instruction.SetActive(true);
					}
				}
				else
				{
					// With the engine running, camera control comes back and the fuel gauge's
					// great-grandparent is moved under the HUD's parent.
					gameManager.instance.rccCamera.GetComponent<RCC_Camera>().enabled = true;
					gameManager.instance.instruction.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Please switch of your engine";
					gameManager.instance.instruction.SetActive(true);
					gameManager.instance.fuel.transform.parent.parent.parent = gameManager.instance.hud.transform.parent;
				}
			}
			else
			{
				gameManager.instance.instruction.SetActive(false);
			}
		}
		else if (obj.tag == "notFinish")
		{
			// Mode 2 drop-off needs the carried cargo child active, the vehicle stopped and the
			// engine off. The carried cargo is hidden and a copy is placed at the same pose, with
			// its trailer script, wheels, lights, joint and body removed so it stays still.
			// Disabling the trigger limits each zone to one drop.
			if (MainMenu.currentMode == 2)
			{
				if (transform.GetChild(gameManager.instance.selectedCargoIndex).gameObject.activeSelf)
				{
					if (Mathf.Round(carController.speed) > 1 || Mathf.Round(carController.speed) < -1 || carController.engineRunning)
					{
						gameManager.instance.instruction.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Apply Brakes and switch off your Engine.";
						gameManager.instance.instruction.SetActive(true);
					}
					else
					{
						gameManager.instance.instruction.SetActive(false);
						transform.GetChild(gameManager.instance.selectedCargoIndex).gameObject.SetActive(false);
						// The source child was just deactivated, so the clone starts inactive and
						// is only activated once its parts are marked for removal.
						GameObject cargoClone = (GameObject)Instantiate(transform.GetChild(gameManager.instance.selectedCargoIndex).gameObject,
						                                                transform.GetChild(gameManager.instance.selectedCargoIndex).position,
						                                                transform.GetChild(gameManager.instance.selectedCargoIndex).rotation);
						Destroy(cargoClone.GetComponent<RCC_TruckTrailer>());
						foreach (WheelCollider wheel in cargoClone.transform.GetComponentsInChildren<WheelCollider>())
						{
							Destroy(wheel.gameObject);
						}
						foreach (RCC_Light lights in cargoClone.transform.GetComponentsInChildren<RCC_Light>())
						{
							Destroy(lights);
						}
						Destroy(cargoClone.GetComponent<ConfigurableJoint>());
						Destroy(cargoClone.GetComponent<Rigidbody>());
						cargoClone.gameObject.SetActive(true);
						obj.enabled = false;
					}
				}
			}
		}
		else if (obj.tag == "trailer")
		{
			// Hooking a trailer in mode 2 uses the same yaw comparison with a looser bar: a score
			// above 35 means under 6.5 degrees, so 5 degrees (score 50) passes. The camera then
			// pulls back to distance 15, height 10.
			if (MainMenu.currentMode == 2)
			{
				float thisAngle = transform.eulerAngles.y;
				while (thisAngle > 180)
				{
					thisAngle -= 360;
				}
				while (thisAngle < -180)
				{
					thisAngle += 360;
				}
				float finishAngle = obj.transform.eulerAngles.y;
				while (finishAngle > 180)
				{
					finishAngle -= 360;
				}
				while (thisAngle < -180)
				{
					finishAngle += 360;
				}
				float parkingAngle = Mathf.DeltaAngle(finishAngle, thisAngle);
				gameManager.instance.parking_tutorial_UI.SetActive(true);
				if (parkingAngle < 0)
				{
					parkingAngle *= -1;
				}
				print("ROT: " + thisAngle + ", obj: " + finishAngle + parkingAngle + ", " + parkingAngle * 10 + ", " + (100 - (parkingAngle * 10)));
				if (100 - (parkingAngle * 10) > 35)
				{
					gameManager.instance.cpIndex++;
					obj.transform.parent.gameObject.SetActive(false);
					// The next checkpoint is looked up three parents above the trigger, one level
					// higher than the other checkpoint lookups.
					obj.transform.parent.parent.parent.GetChild(gameManager.instance.cpIndex).gameObject.SetActive(true);
					transform.GetChild(0).GetChild(MainMenu.currentTrailer).gameObject.SetActive(true);
					gameManager.instance.rccCamera.GetComponent<RCC_Camera>().TPSDistance = 15;
					gameManager.instance.rccCamera.GetComponent<RCC_Camera>().TPSHeight = 10f;
				}
			}
		}
	}

	/// <summary>
	/// A barrier arm stops animating, gets a Rigidbody, is flung up with spin and is destroyed
	/// after two seconds; untagging it stops it from being handled again. Other movable hurdles
	/// just freeze their parent's animation.
	/// </summary>
	void OnCollisionEnter(Collision obj)
	{
		if (obj.collider.tag == "movableHurdle")
		{
			if(obj.transform.parent.name == "Barrier"){
				obj.transform.gameObject.GetComponent<Animator>().enabled = false;
				obj.transform.gameObject.AddComponent<Rigidbody>();
				obj.transform.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up*5,ForceMode.Impulse);
				obj.transform.gameObject.GetComponent<Rigidbody>().AddTorque(Vector3.right*10,ForceMode.Impulse);
				Destroy(obj.gameObject,2);
				obj.transform.tag = "Untagged";

			}
			else
				obj.gameObject.transform.parent.GetComponent<Animator>().enabled = false;
		}
		// A crash above rounded speed 30 stalls the engine and swaps the full HUD for the
		// essentials HUD.
		if (Mathf.Round(carController.speed) > 30)
		{
			carController.KillEngine();
			gameManager.instance.hud.SetActive(false);
			gameManager.instance.hudEssentials.SetActive(true);
		}
		if (isCollidable)
		{
			if(obj.collider.tag != "noCol"){
				// Remaining hits live only as HitsText's text, which is parsed and rewritten, so
				// "3" becomes "2". Contacts tagged noCol never count.
				gameManager.instance.HitsText.text = (int.Parse(gameManager.instance.HitsText.text) - 1).ToString();
				isCollidable = false;
				Invoke("makeItCollide", 1.5f);
			}
		}
		// Checked on every collision, counted or not, so any contact once the count reaches 0
		// calls LevelFail.
		if (int.Parse(gameManager.instance.HitsText.text) <= 0 )
		{
			gameManager.instance.LevelFail();
			GetComponent<Rigidbody>().isKinematic = true;
		}
		// Hurdle feedback runs only while the level is neither over nor complete; a vehicle
		// hurdle's alarm animator and sound are removed again after 10 seconds.
		if (!gameManager.isOver && !gameManager.isComplete)
		{
			if (obj.collider.tag == "hurdle")
			{
				obj.transform.GetComponentInChildren<SpriteRenderer>().sprite = gameManager.instance.criticalWarningSprite;
			}
			else if (obj.collider.tag == "vehicleHurdle")
			{
				obj.transform.GetChild(0).gameObject.AddComponent<Animator>().runtimeAnimatorController = gameManager.instance.animController;
				obj.transform.GetChild(0).gameObject.AddComponent<AudioSource>().clip = gameManager.instance.carAlarm;
				obj.transform.GetChild(0).gameObject.GetComponent<AudioSource>().Play();
				Destroy(obj.transform.GetChild(0).gameObject.GetComponent<Animator>(), 10);
				Destroy(obj.transform.GetChild(0).gameObject.GetComponent<AudioSource>(), 10);
			}
		}
	}

	/// <summary>
	/// Ends the camAngle view and turns the RCC camera back on. The "instructions03" preference
	/// makes the compass tutorial, which freezes the car, appear only once per install.
	/// </summary>
	void camDisable()
	{
		gameManager.instance.isCamAngle = false;
		gameManager.instance.CarCamera.SetActive(false);
		gameManager.instance.rccCamera.transform.GetChild(0).GetChild(0).GetComponent<Camera>().enabled = true;
		if (PlayerPrefs.GetInt("instructions03") != 1)
		{
			carController.GetComponent<Rigidbody>().isKinematic = true;
			gameManager.instance.InstructionPanel.SetActive(true);
			PlayerPrefs.SetInt("instructions03", 1);
			gameManager.instance.InstructionPanel.transform.GetChild(0).GetComponent<Animator>().SetTrigger("Hmap");
			gameManager.instance.InstructionPanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Tap on the Compass";
		}
	}

	/// <summary>
	/// Called by Invoke 1.5 seconds after a counted hit, to end the grace period.
	/// </summary>
	void makeItCollide()
	{
		isCollidable = true;
	}
}

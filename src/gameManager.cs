/*
 * Runs a single driving level: it picks the player's vehicle and level from MainMenu's static
 * selection, places the vehicle at the level's spawn point, and then each frame updates the timer,
 * the fuel check, the compass and the optional map camera. Button handlers switch between the
 * engine-start screen and the driving HUD, and pause or resume the game with ads timed around the
 * pause. Finishing or failing opens a result panel; on completion it scores the run, stores best
 * time, grade and coins in PlayerPrefs, and can double the coin reward. The complete and fail
 * handlers check each other's panel, so only one result panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class gameManager : MonoBehaviour {
	public Transform Canvas;
	public AudioSource aud;
	public Button reward;


	[Header("Gameobjects")]
	[Header("Canvas Elements")]
	public GameObject hud;
	public GameObject hudEssentials;
	public GameObject completeHudPanel;
	public GameObject failHudPanel;
	public GameObject pauseHudPanel;
	public GameObject RewardHudPanel;
	public GameObject CarCamera;
	public GameObject rccCamera;
	public GameObject CamerasSwitcher;
	public GameObject ParkingImageGameobject;
    public GameObject parking_tutorial_UI;
	public GameObject[] cameraButtons;
	public GameObject instruction;
	public Image fuel;
	public Text precision_text;
	public Text speed_text;
	public Text Damage_text;
	public Text grade_text;
	public Text best_time_text;
	public Text Achievement_text;


	[Header("Other GameObjects")]
	public GameObject Player;
	public RuntimeAnimatorController animController;
	public GameObject finishTrack;
	public GameObject levels;
	public GameObject indicator;
	/// <summary>
	/// Transform of the temporary map camera made by MapIndication(true) and destroyed by
	/// MapIndication(false); Update moves it only while isShowingPath is true.
	/// </summary>
	private Transform camHelp;
	public GameObject InstructionPanel;


	[Header("Particle System")]
	public ParticleSystem TyreBurstParticle;
	
	
	[Header("Materials")]
	public Material AftercollideMaterial, finishBeforeMat, finishAfterMat;
	
	
	[Header("AudioSource")]
	public AudioSource tyreBurst;
	
	
	[Header("Boolean")]
	public bool isCamAngle;
	/// <summary>
	/// Static, so it is shared by every instance and is reset to false in OnEnable; while it is
	/// false, Update keeps counting time and checking fuel.
	/// </summary>
	public static bool isComplete;
	private bool isPause;
	
	
	[Header("Float")]
	public float speed;
	/// <summary>
	/// Index of the current target checkpoint under the level's first child; Update uses it for the
	/// map camera, the mission arrow and trailer cargo.
	/// </summary>
	public int cpIndex;
	
	
	[Header("Sprites")]
	public Sprite LightWarningSprite;
	public Sprite criticalWarningSprite;
	
	
	[Header("Animators")]
	public Animator CanvasAnimator;
	
	
	[Header("Grade Calculations")]
	public float parking_points;
	public float time_points;
	public float speed_points;
	public float collision_points;
	public int selectedCargoIndex;
    
    
	[Header("Audio Clips")]
	public AudioClip carAlarm;
	private int camSwitchIndex, camIndex;
	public static bool isOver = false;
	public int randCargos;
	private bool isBrakes;
    public Text HitsText;
    public Text timerText;
	public string minutes, seconds;
	public float totalTime;
	public Text total;
	public Text coin;
	public bool isAchievement ;
    
    public Vector3 NortDirection;
    public Quaternion MissionDirection;

    public RectTransform Northlayer;
    public RectTransform MissionLayer;

	public Transform missionPlace;


	public bool _reward;
	public static bool isShowingPath;
    public GameObject RewardedButton;

	public GameObject[] rewardPanel;
	public static gameManager instance;
	public static bool isLevelComplete;
	public GameObject closeMapButton;
    /// <summary>
    /// Player must start as the root of all vehicles: its child at index currentMode is the mode
    /// group, and that group's child at index currentCar is the car that is activated.
    /// </summary>
    void OnEnable () {
		instance = this;
		Time.timeScale = 1;
		HitsText.text = MainMenu.currentHit.ToString ();
		Player = Player.transform.GetChild (MainMenu.currentMode).gameObject;//currentMode selected
		Player = Player.transform.GetChild (MainMenu.currentCar).gameObject;//Selected car

		Player.gameObject.SetActive (true);
		isComplete = false;
		isOver = false;
	    RewardedButton.SetActive (true);
	    // A nonzero "music" preference pauses all audio through the listener.
	    AudioListener.pause = PlayerPrefs.GetInt ("music") == 0 ? false : true;
	}

	void Start () {
		isLevelComplete = false;

		// The integer form of Random.Range leaves out the upper bound, so the cargo index is 0 to
		// 3.
		randCargos = Random.Range (0, 4);
		if (MainMenu.currentMode == 1) {
			Player.transform.GetChild (0).GetChild (MainMenu.currentTrailer).GetChild (0).GetChild (randCargos).gameObject.SetActive (true);
		} else if (MainMenu.currentMode == 2) {
			// Maps the level to a trailer index: levels 1–4 give level−1, level 5 gives 2, and any
			// later level gives 3; for example, level 3 gives 2 and level 7 gives 3.
			MainMenu.currentTrailer = MainMenu.currentLevel <= 4 ? MainMenu.currentLevel-1 : MainMenu.currentLevel==5 ? 2:3 ;
			print (MainMenu.currentTrailer);
		}
		// After this line, levels refers to the group for the current mode. Inside it, each
		// level's child 0 is the spawn point and checkpoint container, and its child 1 is the
		// level's car camera.
		levels =  levels.transform.GetChild (MainMenu.currentMode).gameObject;//enable current mode
		levels.transform.GetChild (MainMenu.currentLevel - 1).gameObject.SetActive (true);//CurrentLevel

		rccCamera.transform.GetChild (0).GetChild (0).GetComponent<Camera> ().enabled = false;
	    hud = Canvas.GetChild (0).gameObject;
	    hudEssentials = Canvas.GetChild (1).gameObject;
	    Player.transform.position = levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (0).position;
	    Player.transform.rotation = levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (0).rotation;
		CarCamera = levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (1).gameObject;
	    rccCamera.GetComponent<RCC_Camera> ().playerCar = Player.transform;

	    // Each instruction flag is set when its hint is first shown, so each hint appears once per
	    // device; the fuel hint is hidden again by cancel after 3 seconds.
	    if (PlayerPrefs.GetInt ("instructions01") != 1) {
			InstructionPanel.SetActive (true);
            PlayerPrefs.SetInt ("instructions01", 1);
		    InstructionPanel.transform.GetChild (0).GetComponent<Animator> ().SetTrigger ("Hengine");
		    InstructionPanel.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = "Start Your Engine by pressing Ignite switch";
	    }

		if (MainMenu.currentMode > 0) {
			if (PlayerPrefs.GetInt ("instructions02") != 1) {
				InstructionPanel.SetActive (true);
				PlayerPrefs.SetInt ("instructions02", 1);
				InstructionPanel.transform.GetChild (0).GetComponent<Animator> ().SetTrigger ("Hfuel");
				InstructionPanel.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = "Watch for the fule meter" +
				"\nFuel Pumps are located in different locations of the city";
				Invoke ("cancel", 3);
			}
		}
		AdsManager.Instance.HideBanner_StartApp ();
		AdsManager.Instance.HideNativeAd_FB ();

	}

    void cancel(){
		InstructionPanel.SetActive (false);
	}



    void Update () {
		if (isShowingPath) {
			if (MainMenu.currentMode == 0) {
				// In mode 0 the checkpoints are one level deeper, under the spawn point's first
				// child. The helper camera aims at the checkpoint and moves toward a point offset
				// from it by (-5, 2, 0).
				Vector3 target = MainMenu.currentMode <= 1 ? levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (0).GetChild (0).GetChild (cpIndex).position + new Vector3 (-5, 2, 0) :
				levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (0).GetChild (cpIndex).position - new Vector3 (0, 2, -10);
				camHelp.LookAt (MainMenu.currentMode <= 1 ? levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (0).GetChild (0).GetChild (cpIndex).position :
				levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (0).GetChild (cpIndex).position);
				// MoveTowards limits each step to 10 units per second, so the view travels toward
				// the checkpoint instead of jumping there.
				camHelp.position = Vector3.MoveTowards (camHelp.position, target, Time.deltaTime * 10);
			} else {

				Vector3 target = MainMenu.currentMode <= 1 ? levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (0).GetChild (cpIndex).position + new Vector3 (-5, 2, 0) :
				levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (0).GetChild (cpIndex).position + new Vector3 (0, 2, -10);
				camHelp.LookAt (MainMenu.currentMode <= 1 ? levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (0).GetChild (cpIndex).position :
				levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (0).GetChild (cpIndex).position);
				camHelp.position = Vector3.MoveTowards (camHelp.position, target, Time.deltaTime * 10);
			}

		}
		if (!isComplete) {
			totalTime += Time.deltaTime;
			 // For example, 125.4 seconds shows as "02:05"; the minutes use an int cast and the
			 // seconds use the remainder formatted with two digits.
			 minutes = ((int)totalTime / 60).ToString ("00");
			 seconds = (totalTime % 60).ToString ("00");
			timerText.text = minutes + ":" + seconds;
			// While the level is running, empty fuel calls LevelFail on every frame; LevelFailed
			// checks the panels, so only the first call opens the fail panel.
			if (fuel.fillAmount <= 0) {
				LevelFail ();
			} else if (fuel.fillAmount < 0.2f) {
				fuel.color =Color.red;
			}
		}
		if (MainMenu.currentMode <= 1) {
            
            // The north layer turns with the player's yaw, so the compass follows the heading.
            NortDirection.z = Player.transform.eulerAngles.y;
			
			Northlayer.localEulerAngles = NortDirection;

			if (MainMenu.currentMode == 0) {
                
				Vector3 difference2 = Player.transform.position - levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (0).GetChild (0).GetChild (cpIndex).position;
				MissionDirection = Quaternion.LookRotation (difference2);
			} else {
				Vector3 difference2 = Player.transform.position - levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (0).GetChild (cpIndex).position;
				MissionDirection = Quaternion.LookRotation (difference2);
			}
			// Only the quaternion's y component is kept and moved to z with its sign flipped,
			// which turns the look rotation toward the checkpoint into a rotation in the UI plane;
			// it is then combined with the north rotation.
			MissionDirection.z = -MissionDirection.y;
			MissionDirection.x = 0;
			MissionDirection.y = 0;

					MissionLayer.localRotation = MissionDirection * Quaternion.Euler (NortDirection);
		
		} else {
			NortDirection.z = Player.transform.eulerAngles.y;

			Northlayer.localEulerAngles = NortDirection;
            
            Vector3 difference2 = Player.transform.position - levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (0).GetChild (cpIndex).position;
            MissionDirection = Quaternion.LookRotation(difference2);
			
			MissionDirection.z = -MissionDirection.y;
			MissionDirection.x = 0;
			MissionDirection.y = 0;
				MissionLayer.localRotation = MissionDirection * Quaternion.Euler (NortDirection);

			// When the current checkpoint is named "trailer", the cargo chosen in Start
			// (randCargos) is switched on inside it.
			if (levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (0).GetChild (instance.cpIndex).name == "trailer") {
				levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (0).GetChild (instance.cpIndex).GetChild (0).GetChild (0).GetChild (instance.randCargos).gameObject.SetActive (true);
			}
				
		}
		if (isCamAngle) {
			speed *= 1.025f;
			// Both position and rotation are blended toward the RCC camera's inner child, so the
			// level camera moves to the chase view.
			CarCamera.transform.position = Vector3.Lerp (CarCamera.transform.position, rccCamera.transform.GetChild (0).GetChild (0).transform.position, Time.deltaTime * speed);
			CarCamera.transform.rotation = Quaternion.Lerp (CarCamera.transform.rotation, rccCamera.transform.GetChild (0).GetChild (0).transform.rotation, Time.deltaTime * speed);
		}
	}
	/// <summary>
	/// Takes its command from a string: "engine" shows the ignition screen, "engineStart" starts
	/// the animation and turns the ignition button into a non-clickable Start type, and "cam"
	/// changes the shown camera button.
	/// </summary>
	public void buttonsFunctionality (string attribute) {
		if (attribute == "engineStart") {
			CanvasAnimator.SetTrigger ("EngineStart");
			hudEssentials.transform.GetChild (2).GetComponent<Image> ().raycastTarget=false;
			hudEssentials.transform.GetChild (2).GetComponent<RCC_UIDashboardButton> ()._buttonType=RCC_UIDashboardButton.ButtonType.Start;
		} else if (attribute == "cam") {
			cameraButtons[camIndex].SetActive (false);
			// Goes through the buttons at indices 0, 1, 2 and back to 0.
			camIndex = camIndex < 2 ? camIndex += 1 : 0;
			cameraButtons [camIndex].SetActive (true);
		} else if (attribute == "engine") {
		
			hudEssentials.SetActive (true);
			hud.SetActive (false);
			hudEssentials.transform.GetChild (2).GetComponent<Image> ().raycastTarget=true;

		}
	}
	public void EngineStart () {
		hudEssentials.SetActive (false);
		hud.SetActive (true);
		InstructionPanel.SetActive (false);
	}

	public float precision_percentage () {
		// Each parking point takes 10 off; for example, 2 points give 80.
		return 100 - (parking_points * 10);
	}
	public float speed_percentage () {
		// Divides by the larger of speed_points and currentSpeed, so the result is at most 100;
		// for example, 40 and 50 give 80.
		return (speed_points / (speed_points > MainMenu.currentSpeed ? speed_points : MainMenu.currentSpeed)) * 100;
	}
	public float Damage_percentage () {
        return (System.Int32.Parse(HitsText.text) / MainMenu.currentHit) * 100;
	}
	public float best_time__percentage () {
		return (MainMenu.currentTime / time_points) * 100;
	}

	public string calculateGrade () {
		// The three percentages are averaged; for example, 90 + 100 + 80 = 270, which gives 90 and
		// the grade "A++". The highest average for each mode and level is stored.
		float temp = precision_percentage () + Damage_percentage () + speed_percentage ();
		float percentage = (temp / 300) * 100;
		if (percentage > PlayerPrefs.GetFloat ("percentage" + MainMenu.currentMode + MainMenu.currentLevel)) {
			PlayerPrefs.SetFloat ("percentage" + MainMenu.currentMode + MainMenu.currentLevel, percentage);
		}
		return percentage >= 95 ? "ULTIMATE" : percentage >= 85 ? "A++" : percentage >= 80 ? "A" : percentage >= 70 ? "B+" : percentage >= 65 ? "B" : percentage >= 55 ? "C+" : "C";
	}

	public void LevelComplete () {
		// The result panels open after a delay (1 s for complete, 0.5 s for fail) through Invoke.
		Invoke ("LevelCompleted", 1);
	}
	public void LevelFail () {
		Invoke ("LevelFailed", 0.5f);
	}
	public void LevelPause () {
		// Pausing is ignored once a result panel is showing.
		if (!completeHudPanel.activeSelf && !failHudPanel.activeSelf) {
			isPause = !isPause;
			pauseHudPanel.SetActive (isPause);
			hud.SetActive (!isPause);
            if(isPause){
                AdsManager.Instance.ShowNativeAd_FB();
                // The pause ad runs after 0.5 s and timeScale becomes 0 after another 0.05 s.
                // Invoke runs on scaled time, so setting timeScale to 0 has to be the last step.
                Invoke("pause_Ads",0.5f);
            }else{
                // Pending pause calls are cancelled so that a quick resume is not followed by a
                // late freeze.
                CancelInvoke("pause_Ads");
                CancelInvoke("pause");
                Time.timeScale = 1;
                AdsManager.Instance.HideNativeAd_FB();
            }
            
		}
	}
	public void LevelCompleted () {
		if (!completeHudPanel.activeSelf && !failHudPanel.activeSelf) {
			Invoke("complete_Ads",0.3f);
			hud.SetActive (false);
			hudEssentials.SetActive (false);
			// The time is stored as whole seconds for each mode and level, and it replaces the
			// stored value only when it is smaller.
			if (!PlayerPrefs.HasKey ("levelBestTime" + MainMenu.currentMode + MainMenu.currentLevel) || PlayerPrefs.GetFloat ("levelBestTime" + MainMenu.currentMode + MainMenu.currentLevel) > totalTime) {
				PlayerPrefs.SetFloat ("levelBestTime" + MainMenu.currentMode + MainMenu.currentLevel, (int)totalTime);
			}
			// The minutes are floored. For example, 125 gives "2:5".
			minutes = Mathf.Floor (PlayerPrefs.GetFloat ("levelBestTime" + MainMenu.currentMode + MainMenu.currentLevel) / 60).ToString ("F0");
			seconds = (PlayerPrefs.GetFloat ("levelBestTime" + MainMenu.currentMode + MainMenu.currentLevel) % 60).ToString ("F0");
			best_time_text.text = minutes + ":" + seconds;
			Achievement_text.text = isAchievement ? "COMPLETE" : "FAIL";
			PlayerPrefs.SetString ("achievement" + MainMenu.currentLevel, Achievement_text.text);
			// These first calls discard their results; calculateGrade also updates the stored best
			// percentage, and it is called again below for the text.
			precision_percentage ();
			speed_percentage ();
			Damage_percentage ();
			calculateGrade ();
			precision_text.text = (precision_percentage () / 10).ToString ("F1");
			speed_text.text = (speed_percentage () / 10).ToString ("F1");
			Damage_text.text = (Damage_percentage () / 10).ToString ("F1");
            print(PlayerPrefs.GetInt ("level" + MainMenu.currentMode)+" "+MainMenu.currentLevel);
			grade_text.text = calculateGrade ();
			PlayerPrefs.SetString ("grade" + MainMenu.currentMode + MainMenu.currentLevel, grade_text.text);
			// Only the first clear of a level raises the unlocked level and pays the larger
			// reward. For example, an average of 90 gives to_add 9, so 900 coins, plus 3 × 2 × 500
			// for level 3 in mode 1, which makes 3900.
			if (PlayerPrefs.GetInt ("level" + MainMenu.currentMode) < MainMenu.currentLevel) {
				PlayerPrefs.SetInt ("level" + MainMenu.currentMode, MainMenu.currentLevel);
                print ("DaldeTra");
				float temp = precision_percentage () + Damage_percentage () + speed_percentage ();
				float to_add = (temp / 300) * 10;
				// The cast is applied before the multiplication, so 9.4 becomes 900, not 940.
				int to_add_to_total_score = (int)to_add * 100;
				to_add_to_total_score += MainMenu.currentLevel * (MainMenu.currentMode + 1) * 500;
				PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins") + to_add_to_total_score);
				coin.text = to_add_to_total_score.ToString ();
				total.text = PlayerPrefs.GetInt ("coins").ToString ();
				// The "achievements" value is replaced only by a smaller value.
				if (PlayerPrefs.GetFloat ("achievements") > (to_add / 100)) {
					PlayerPrefs.SetFloat ("achievements", (to_add / 100));
				}
			} else {
				float temp = precision_percentage () + Damage_percentage () + speed_percentage ();
				// Replays pay half: an average of 90 gives 4.5, which is cast to 400, plus level ×
				// (mode + 1) × 250.
				float to_add = (temp / 300) * 5;
				int to_add_to_total_score = (int)to_add * 100;
				to_add_to_total_score += MainMenu.currentLevel * (MainMenu.currentMode + 1) * 250;
				PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins") + to_add_to_total_score);
				coin.text = to_add_to_total_score.ToString ();
				total.text = PlayerPrefs.GetInt ("coins").ToString ();
			}
			completeHudPanel.SetActive (true);
			hud.SetActive (false);
		}
	}
	public void LevelFailed () {

		if (!failHudPanel.activeSelf && !completeHudPanel.activeSelf) {
			hud.SetActive (false);
			hudEssentials.SetActive (false);
			failHudPanel.SetActive (true);
			// isOver is static and is reset to false in OnEnable.
			isOver = true;
            AdsManager.Instance.ShowNativeAd_FB();
            Invoke("fail_Ads",2.5f);
		}
	}

    void pause_Ads(){
		// pause_Ads is only invoked from LevelPause, and it then schedules the timeScale freeze.
		AdsManager.Instance.PauseAd_Unity_Heyzapp_FaceBook_admob_applovin_Startapp();
        Invoke ("pause", 0.05f);
    }
    void pause(){
        Time.timeScale = 0; 
    }
    void complete_Ads(){
              AdsManager.Instance.CompleteAd_FaceBook_Admob_Applovin_StartAppIntertitial();
    }
    void fail_Ads(){
		AdsManager.Instance.FailAd_Heyzapp_FaceBook_Admob_Applovin_Startapp();
    }
	public void Restart () {
		Application.LoadLevel (Application.loadedLevel);
	}
	public void home () {
		Application.LoadLevel (0);
	}
	public void next () {
	    // Static, so the value is still there after the next scene loads.
	    isLevelComplete = true;
		Application.LoadLevel (1);
	}

	public void MapIndication (bool value) {
	    isShowingPath = value;
		if (isShowingPath) {
			// A fresh camera starts at the RCC camera's inner child. Depth 10 draws it above the
			// other cameras, and Update then moves it toward the checkpoint.
			GameObject temp = new GameObject ();
			temp.transform.position = rccCamera.transform.GetChild (0).GetChild (0).position;
			temp.transform.rotation = rccCamera.transform.GetChild (0).GetChild (0).rotation;

			temp.AddComponent<Camera> ().depth = 10;
			camHelp = temp.transform;
			hudEssentials.SetActive (false);
			hud.SetActive (false);
			Invoke ("EnableCloseButton", 2f);
			InstructionPanel.SetActive (false);
			// The car is made kinematic while the map opens, and EnableCloseButton makes it
			// non-kinematic again after 2 seconds.
			Player.GetComponent<Rigidbody> ().isKinematic = true;
		} else {
			Destroy (camHelp.gameObject);
			// On close, the driving HUD comes back if the engine is running; otherwise the
			// ignition screen comes back.
			if (Player.GetComponent<RCC_CarControllerV3> ().engineRunning) {
				hud.SetActive (true);
			} else {
				hudEssentials.SetActive (true);
			}
			closeMapButton.SetActive (false);
		}
	}
	void EnableCloseButton () {
		closeMapButton.SetActive (true);
		Player.GetComponent<Rigidbody> ().isKinematic = false;
		InstructionPanel.SetActive (false);
	}

	
	
	/// <summary>
	/// The flag chooses the reward that GiveReward grants on the pause screen: true for an extra
	/// hit, false for a quarter tank of fuel.
	/// </summary>
	public void Reward (bool value) {
		_reward = value;
		AdsManager.Instance.RewardedAd_Admob_Unity_Applovin();
	}
	public void Reward () {
		rewardPanel [0].SetActive (true);
		rewardPanel [1].SetActive (true);
        AdsManager.Instance.HideNativeAd_FB();
	}
	/// <summary>
	/// On the pause panel the reward changes the hit counter or the fuel gauge. On the result
	/// screen it adds the coins just earned to the total again, shows double that amount, and hides
	/// the button so the reward is given once.
	/// </summary>
	public void GiveReward () {
		if (pauseHudPanel.activeSelf) {
			if (_reward) {
				instance.HitsText.text = ((System.Int32.Parse (instance.HitsText.text) + 1).ToString ());
			} else {
				instance.fuel.fillAmount = instance.fuel.fillAmount + 0.25f;
			}
		} else {
            RewardedButton.SetActive (false);
			int temp = int.Parse(coin.text);
			PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins") + temp);
			coin.text = (temp * 2).ToString();
			total.text = PlayerPrefs.GetInt ("coins").ToString();
		}
		rewardPanel [0].SetActive (false);
		rewardPanel [1].SetActive (false);
        AdsManager.Instance.ShowNativeAd_FB();
	}

	public void disable () {
		reward.interactable = false;
		// Makes the reward button unclickable for 2 seconds.
		Invoke ("enable", 2f);
	}
	public void enable () {
		reward.interactable = true;
	}

}

/*
 * Runs the front-end menu scene by switching between the main menu, garage, mode, level list,
 * briefing and quit panels, toggling GameObjects and firing Animator triggers on the camera and
 * the UI root. Car ownership, coins, cleared-level counts, grades, percentages and best times are
 * stored in PlayerPrefs keys built by string concatenation. Init, Level_init, levelSelection and
 * the purchase paths read and write those keys. BtnsArg takes string commands, while
 * back_operation closes whichever panel comes first in its priority order. The chosen level, car,
 * mode and tuning values sit in static fields, so they stay readable after LoadLevelAfter loads
 * the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using RCC;
using System;
using Random = UnityEngine.Random;

public class MainMenu : MonoBehaviour 
{
	/// <summary>
	/// Static so the gameplay scene can still read them after the switch. currentLevel is set by
	/// levelSelection, and currentCar is set when leaving the garage and checked by ModeSelection.
	/// </summary>
	public static int currentLevel = 1, currentCar, currentTrailer;
	public static float currentTime = 30f;
	/// <summary>
	/// Written by hits, which converts its whole-number argument to float.
	/// </summary>
	public static float currentHit = 8f;
	public static float currentSpeed = 30f;
	public static int currentMode = 1;
	/// <summary>
	/// Set by _achievement. The briefing shows it as a seconds limit on even levels and as a km/h
	/// limit on odd ones.
	/// </summary>
	public static int achievementSpeed = 30;
	public Button reward;

	public GameObject Licence;

	/// <summary>
	/// Indexed by carIndex, so it needs an entry for every child of cars. Each value is both the
	/// shown price and the number of coins compared and deducted.
	/// </summary>
	public int[] priceIndex;

	/// <summary>
	/// One entry is picked at random every 2.5 seconds. An empty array would make the index out of
	/// range.
	/// </summary>
	public string [] LoadingText;

	/// <summary>
	/// Child index of the car currently displayed under cars. It is saved to "carIndex" only when
	/// that car is owned, so browsing unowned cars is not remembered.
	/// </summary>
	private int carIndex;

	public GameObject MainMenuPanel,
					  LevelSelectionPanel,
					  QuitPanel,
					  garagePanel,
					  loadingPanel,
					  cars,
					  RCCCamera,
					  indicator,
					  LicenceUI;


	public Image sound;
	/// <summary>
	/// Indexed by the "music" pref: 0 when audio plays and 1 when it is paused.
	/// </summary>
	public Sprite[] musicOnOff;
	public GameObject Board;

	/// <summary>
	/// Both Board text fields are overwritten in Start from fixed child paths under Board, so any
	/// Inspector assignment is replaced.
	/// </summary>
	[SerializeField] private Text BoardTextVehicleName;

	[SerializeField] private Text BoardPrice;

	[SerializeField] private Button BoardPurchaseButton;

	public Text [] CarNameText;
	public int Licount;

	/// <summary>
	/// Assigned in Start; the most recently started MainMenu becomes the instance.
	/// </summary>
	public static MainMenu instance;


	void Start () 
	{
		instance = this;

		// Invoke delays use scaled time, so a time scale of 0 would stop the delayed panel, ad and
		// load calls from ever firing.
		Time.timeScale = 1f;

		// A missing "music" key reads as 0, so audio plays by default; any nonzero value pauses
		// it.
		AudioListener.pause = PlayerPrefs.GetInt ("music") == 0 ? false : true;

		sound.sprite = musicOnOff [PlayerPrefs.GetInt ("music")];

		// The price text is at child 0 of a four-deep chain under Board, and the vehicle name is
		// its sibling at index 1.
		BoardPrice = Board.transform.GetChild (0).GetChild (0).GetChild (0).GetChild (0).GetComponent<Text> ();

		BoardTextVehicleName = Board.transform.GetChild (0).GetChild (0).GetChild (0).GetChild (1).GetComponent<Text> ();

		Init ();

		// After a completed level the main menu is skipped and the level list opens directly.
		// isComlpete runs 0.025 s later to fill the grid and fire the UI root trigger.
		if (gameManager.isLevelComplete) 
		{
			Invoke ("isComlpete", .025f);

			Camera.main.GetComponent<Animator> ().SetTrigger ("isLevelSelection");

			MainMenuPanel.SetActive (false);

            LevelSelectionPanel.SetActive(true);

			// Child 2 of the level panel is the mode chooser and child 0/0 is the level grid;
			// hiding the first and showing the second returns to the list for currentMode.
			LevelSelectionPanel.transform.GetChild(2).gameObject.SetActive (false);

			LevelSelectionPanel.transform.GetChild (0).GetChild (0).gameObject.SetActive (true);

			LevelSelectionPanel.transform.GetChild (0).gameObject.SetActive (true);

            AdsManager.Instance.ShowBannerAtTop_StartApp();
        }

        else

            Level_init();

        AdsManager.Instance.HideNativeAd_FB();
    }


    void isComlpete () 
	{
        Level_init();

		MainMenuPanel.transform.root.GetComponent<Animator> ().SetTrigger ("isLevelSelection");
	}



	/// <summary>
	/// Re-reads the coin count every frame, so purchases and Reward update the garage label without
	/// an explicit refresh.
	/// </summary>
	void Update () 
	{
		(garagePanel.transform.GetChild (1).GetChild(0).GetComponent<Text>()).text = PlayerPrefs.GetInt ("coins") + " $";
	}

	void Init ()
	{
		// Car 6 is marked owned on every call, whatever was bought. ModeSelection ties mode 2 to
		// this car.
		PlayerPrefs.SetInt ("cars" + 6, 1);

		carIndex = PlayerPrefs.GetInt ("carIndex");
		
		// Only on first run, car 0 is given as owned so the garage always has a usable default.
		if (!PlayerPrefs.HasKey ("cars" + 0)) 
		{
			PlayerPrefs.SetInt ("cars" + 0, 1);
		}

		// A missing "carIndex" key reads as 0; the stored value must be below the child count of
		// cars.
		cars.transform.GetChild (carIndex).gameObject.SetActive (true);

        StartCoroutine(loadingHints());
    }


    /// <summary>
    /// Fills the six level buttons for currentMode. For example, "level1" = 2 unlocks buttons 1 and
    /// 2 with grade and percentage, and buttons 3 to 6 show their lock child.
    /// </summary>
    public void Level_init () 
	{
		for (int i = 0; i < 6; i++) 
		{
			// Two-digit label: for i = 0 the text is "01"; numbers of 10 and above would print
			// unpadded.
			LevelSelectionPanel.transform.GetChild (0).GetChild (0).GetChild (i).GetChild (0).GetChild (0).GetComponent<Text> ().text = (i + 1) < 10 ? "0" + (i + 1) : (i + 1).ToString ();
			// Keys join mode and level, e.g. mode 1 level 2 reads "percentage12". A stored 75
			// becomes a fill of 0.75.
			LevelSelectionPanel.transform.GetChild (0).GetChild (0).GetChild (i).GetChild (0).GetChild (1).GetComponent<Image> ().fillAmount = PlayerPrefs.GetFloat ("percentage" + currentMode + (i + 1)) / 100;
            print(PlayerPrefs.GetFloat("percentage" + 0) / 100);
			if (i < PlayerPrefs.GetInt ("level" + currentMode) ) 
			{
				LevelSelectionPanel.transform.GetChild (0).GetChild (0).GetChild (i).GetChild (1).GetChild (0).gameObject.SetActive (false);
				LevelSelectionPanel.transform.GetChild (0).GetChild (0).GetChild (i).GetChild (1).GetChild (1).gameObject.SetActive (true);
				LevelSelectionPanel.transform.GetChild (0).GetChild (0).GetChild (i).GetChild (1).GetChild (2).gameObject.SetActive (true);
				LevelSelectionPanel.transform.GetChild (0).GetChild (0).GetChild (i).GetChild (1).GetChild (2).GetComponent<Text>().text = PlayerPrefs.GetString ("grade" + currentMode + (i + 1));
				// B+ is green, B is yellow, C+ and C are cyan, and anything else, including an
				// empty grade, is red.
				LevelSelectionPanel.transform.GetChild (0).GetChild (0).GetChild (i).GetChild (1).GetChild (2).GetComponent<Text>().color =  PlayerPrefs.GetString ("grade"  + currentMode + (i + 1)) == "B+" ?  Color.green : PlayerPrefs.GetString ("grade"  + currentMode + (i + 1)) == "B" ? Color.yellow : PlayerPrefs.GetString ("grade" + currentMode + (i + 1)) == "C+" ? Color.cyan :  PlayerPrefs.GetString ("grade" + currentMode + (i + 1)) == "C" ? Color.cyan : Color.red;
				LevelSelectionPanel.transform.GetChild (0).GetChild (0).GetChild (i).GetChild (2).GetComponent<Text>().text = PlayerPrefs.GetFloat ("percentage" + currentMode + (i + 1)).ToString("F2")	+ "%";	
			}
			else
			{
				LevelSelectionPanel.transform.GetChild (0).GetChild (0).GetChild (i).GetChild (1).GetChild (0).gameObject.SetActive (true);
				LevelSelectionPanel.transform.GetChild (0).GetChild (0).GetChild (i).GetChild (1).GetChild (1).gameObject.SetActive (false);
				LevelSelectionPanel.transform.GetChild (0).GetChild (0).GetChild (i).GetChild (1).GetChild (2).gameObject.SetActive (false);	
			}
		}
	} 	



	/// <summary>
	/// Dispatches on the command string; a string matching no branch does nothing.
	/// </summary>
	public void BtnsArg (string args) 
	{
		if (args == "start") 
		{
			MainMenuPanel.SetActive (false);

			garagePanel.SetActive (true);

			Camera.main.GetComponent<Animator> ().SetTrigger ("isGarage");

			MainMenuPanel.transform.root.GetComponent<Animator> ().SetTrigger ("isGarage");
            AdsManager.Instance.ShowBannerAtBottom_StartApp();
        }
		

		else if (args == "garageNext") 
		{
			// An owned car (value 1 or more) moves to level selection and becomes currentCar;
			// otherwise shop tries to buy it with the current coins.
			if (PlayerPrefs.GetInt ("cars" + carIndex) >= 1) 
			{
				
				garagePanel.SetActive (false);

				LevelSelectionPanel.gameObject.SetActive (true);

				currentCar = carIndex;

				Camera.main.GetComponent<Animator> ().SetTrigger ("isLevelSelection");

                AdsManager.Instance.ShowInterstitial();
                AdsManager.Instance.HideBanner_StartApp();
            
            }

			else 
			{
				shop ();
			}
		}

		else if (args == "play") 
		{
			print (currentMode);
			
			// A level may be played when it is at most one past the cleared count. For example,
			// "level1" = 2 allows levels 1 to 3; otherwise the last child of the briefing panel is
			// shown until "close".
			if (currentLevel <= PlayerPrefs.GetInt ("level" + currentMode) + 1 || currentLevel == 1) 
			{
				loadingPanel.SetActive (true);

				// The loading panel stays up for 3 seconds, showing hints, before the scene load
				// starts.
				Invoke ("LoadLevelAfter", 3f);

                AdsManager.Instance.LevelSelectionAd_LoadingAd_Admob_FaceBook();
            }

            else 
			{
				print ("locked");
				
				LevelSelectionPanel.transform.GetChild (1).GetChild (LevelSelectionPanel.transform.GetChild (1).childCount - 1).gameObject.SetActive (true);
			}
		}

		else if (args == "close") 
		{
			LevelSelectionPanel.transform.GetChild (1).GetChild (LevelSelectionPanel.transform.GetChild (1).childCount - 1).gameObject.SetActive (false);
		}
        else if (args == "rateUs")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.carparking");
        }
		else if (args == "quit") 
		{
			Application.Quit ();
		}
		else if (args == "deals") 
		{
			MainMenuPanel.transform.GetChild (8).gameObject.SetActive (true);
		}

		else if (args == "next") 
		{
			cars.transform.GetChild (carIndex).gameObject.SetActive (false);
			// Wraps forward: with 8 cars, index 7 goes to 0, and any other index moves up by one.
			carIndex = carIndex >= cars.transform.childCount - 1 ? carIndex = 0 : carIndex += 1 ;

			cars.transform.GetChild (carIndex).gameObject.SetActive (true);

			print (carIndex);

			// A car not marked 1 shows the price Board and hides garage child 0; an owned car
			// hides the Board and saves its index so Init restores it next time.
			if (PlayerPrefs.GetInt ("cars" + carIndex) != 1) 
			{
				 garagePanel.transform.GetChild (0).gameObject.SetActive (false);

				Board.SetActive (true);

				BoardPrice.GetComponent<Text>().text = priceIndex [carIndex] +" $";
				BoardTextVehicleName.GetComponent<Text>().text = cars.transform.GetChild (carIndex).gameObject.name;
			}

			else 
			{
				garagePanel.transform.GetChild (0).gameObject.SetActive (true);

				Board.SetActive (false);

				PlayerPrefs.SetInt ("carIndex", carIndex);

			}

			CarNameText[0].text = cars.transform.GetChild (carIndex).gameObject.name;
			CarNameText[1].text = cars.transform.GetChild (carIndex).gameObject.name;
		}

		else if (args == "prev") 
		{
			cars.transform.GetChild (carIndex).gameObject.SetActive (false);
			// Wraps backward: index 0 goes to the last child, and any other index moves down by
			// one.
			carIndex = carIndex <= 0 ? carIndex = cars.transform.childCount - 1  : carIndex -= 1 ;
			cars.transform.GetChild (carIndex).gameObject.SetActive (true);

			if (PlayerPrefs.GetInt ("cars" + carIndex) != 1) 
			{
				 garagePanel.transform.GetChild (0).gameObject.SetActive (false);

				Board.SetActive (true);

				BoardPrice.GetComponent<Text>().text = priceIndex [carIndex]+ " $";
				BoardTextVehicleName.GetComponent<Text>().text = cars.transform.GetChild (carIndex).gameObject.name;
			}

			else 
			{
				garagePanel.transform.GetChild (0).gameObject.SetActive (true);

				Board.SetActive (false);

				PlayerPrefs.SetInt ("carIndex", carIndex);

			}

			CarNameText[0].text = cars.transform.GetChild (carIndex).gameObject.name;
			CarNameText[1].text = cars.transform.GetChild (carIndex).gameObject.name;
		}


		else if (args == "engineStart") 
		{
			Licence.transform.GetChild (0).GetChild (1).gameObject.SetActive (false);

			Licence.transform.GetChild (0).GetChild (0).gameObject.SetActive (true);

			RCCCamera.transform.GetChild (0).GetComponent<Animator> ().SetTrigger ("play");
		}

		else if (args == "licenceUI") 
		{
			// Stores the typed name, closes the licence view and its camera, and sets the tutorial
			// flag before Init shows the saved car again.
			PlayerPrefs.SetString ("_user_name", LicenceUI.transform.GetChild (0).GetChild (0).GetChild (1).GetComponent<Text> ().text);

			Licence.SetActive (false);

			RCCCamera.SetActive (false);

			PlayerPrefs.SetInt ("tutorial", 1);

			Init ();

		}

		else if (args == "purchase") 
		{
			// An affordable car has its price deducted, is marked owned and saved as the
			// selection; otherwise a notice child shows for 2 seconds until boardFalse hides it.
			if (PlayerPrefs.GetInt ("coins") >= priceIndex [carIndex]) 
			{
				PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins") - priceIndex [carIndex]);
				PlayerPrefs.SetInt ("cars" + carIndex, 1);

				garagePanel.transform.GetChild (0).gameObject.SetActive (true);

				Board.SetActive (false);

				PlayerPrefs.SetInt ("carIndex", carIndex);

			} 

			else 
			{
				Board.transform.GetChild (0).GetChild(1).gameObject.SetActive (true);

				Invoke ("boardFalse" , 2f);
			}
		}

		else if (args == "sound") 
		{
			AudioListener.pause = !AudioListener.pause;
			
			// Stores 1 while paused, keeping the sprite index convention that Start relies on.
			PlayerPrefs.SetInt ("music", AudioListener.pause ? 1 : 0);
			
			sound.sprite = musicOnOff [PlayerPrefs.GetInt ("music")];
		}

		else if (args == "reward") 
		{
            AdsManager.Instance.RewardedAd_Admob_Unity_Applovin();
		}

	}

	void boardFalse ()
	{
		Board.transform.GetChild (0).GetChild(1).gameObject.SetActive (false);
	}

	void LoadLevelAfter () 
	{
		// Loads the scene that follows this one in build order, so the gameplay scene must sit
		// right after the menu.
		SceneManager.LoadSceneAsync (SceneManager.GetActiveScene ().buildIndex + 1);
	}

	

	/// <summary>
	/// Opens the briefing for levelNum. For example, level 4 with achievementSpeed 30 reads
	/// "Complete in less than 30 sec", and level 3 reads "Stay below 30 KM/H".
	/// </summary>
	public void levelSelection (int levelNum) 
	{
		currentLevel = levelNum;

		LevelSelectionPanel.transform.GetChild (0).gameObject.SetActive (false);

		LevelSelectionPanel.transform.GetChild (1).gameObject.SetActive (true);
		
		MainMenuPanel.transform.root.GetComponent<Animator> ().SetTrigger ("isBriefing");

		LevelSelectionPanel.transform.GetChild (1).GetChild (0).GetChild (0).GetChild (0).GetComponent<Text> ().text = currentLevel.ToString ();

		LevelSelectionPanel.transform.GetChild (1).GetChild (0).GetChild (0).GetChild (1).GetComponent<Image> ().fillAmount = PlayerPrefs.GetFloat ("achievements");
		
		LevelSelectionPanel.transform.GetChild (1).GetChild (1).GetChild (1).GetChild (1).GetComponent<Text> ().text = currentLevel % 2 == 0 ? "Complete in less than "+ achievementSpeed + " sec" : "Stay below " + achievementSpeed + " KM/H";
		
		// For a cleared level, the grade, best time and progress fill replace the defaults. The
		// fill is set several times, and the final value comes from the grid button.
		if (currentLevel <= PlayerPrefs.GetInt ("level" + currentMode))
		{
            print(PlayerPrefs.GetFloat("percentage" + 0) / 100);
            LevelSelectionPanel.transform.GetChild (1).GetChild (0).GetChild (1).GetChild (0).gameObject.SetActive (false);
			LevelSelectionPanel.transform.GetChild (1).GetChild (0).GetChild (1).GetChild (1).gameObject.SetActive (true);
			LevelSelectionPanel.transform.GetChild (1).GetChild (0).GetChild (1).GetChild (2).gameObject.SetActive (true);

			LevelSelectionPanel.transform.GetChild (1).GetChild (0).GetChild (0).GetChild (1).GetComponent<Image> ().fillAmount = PlayerPrefs.GetFloat ("percentage" + (currentLevel + 1)) / 100;

			LevelSelectionPanel.transform.GetChild (1).GetChild (0).GetChild (1).GetChild (2).GetComponent<Text>().text = PlayerPrefs.GetString ("grade" + currentMode + ( currentLevel ));
			LevelSelectionPanel.transform.GetChild (1).GetChild (0).GetChild (1).GetChild (2).GetComponent<Text>().color =  PlayerPrefs.GetString ("grade" + currentMode + (currentLevel)) == "B+" ?  Color.green : PlayerPrefs.GetString ("grade" + currentMode + (currentLevel)) == "B" ? Color.yellow : PlayerPrefs.GetString ("grade" + currentMode + (currentLevel)) == "C+" ? Color.cyan :  PlayerPrefs.GetString ("grade" + currentMode + (currentLevel)) == "C" ? Color.cyan : Color.red;
			// Best time is split into minutes and seconds: 125 seconds gives "02" and "05", shown
			// as "02:05 sec".
			string	 min = Mathf.Floor (PlayerPrefs.GetFloat ("levelBestTime" + currentMode + currentLevel) / 60).ToString ("00");
			string	 sec = Mathf.Floor (PlayerPrefs.GetFloat ("levelBestTime" + currentMode + currentLevel) % 60).ToString ("00");
			LevelSelectionPanel.transform.GetChild (1).GetChild (1).GetChild (0).GetChild (1).GetComponent<Text> ().text = min + ":" + sec + " sec"; 
			// Copies the fill Level_init gave the grid button. levelNum must be 1 to 6 so that
			// currentLevel - 1 indexes a grid child.
			LevelSelectionPanel.transform.GetChild (1).GetChild (0).GetChild (0).GetChild (1).GetComponent<Image> ().fillAmount = LevelSelectionPanel.transform.GetChild (0).GetChild (0).GetChild (currentLevel - 1).GetChild (0).GetChild (1).GetComponent<Image> ().fillAmount;
		}

	}       

	/// <summary>
	/// Checks panels in a fixed priority and closes only the first one found active. The order
	/// matters when several are active together, as with a popup inside the mode chooser.
	/// </summary>
	public void back_operation() 
	{	
		if (LevelSelectionPanel.transform.GetChild (2).GetChild (LevelSelectionPanel.transform.GetChild (2).childCount - 1).gameObject.activeSelf) //? exit level mode panel
		{
			LevelSelectionPanel.transform.GetChild (2).GetChild (LevelSelectionPanel.transform.GetChild (2).childCount - 1).gameObject.SetActive (false);

        }

        else if (MainMenuPanel.transform.GetChild (8).gameObject.activeSelf) //? exit deal panel
        {
            MainMenuPanel.transform.GetChild (8).gameObject.SetActive(false);
        }


		else if (QuitPanel.activeSelf) //? exit quit panel
		{
			QuitPanel.SetActive (false);

			// Cancels the quit ad queued when the quit panel opened, so it does not appear after
			// the player backs out within 2 seconds.
			CancelInvoke ("quitAd");

			MainMenuPanel.SetActive (true);

            Camera.main.GetComponent<Animator> ().SetTrigger ("isMenu");

            AdsManager.Instance.HideNativeAd_FB();

        }

        else if (LevelSelectionPanel.transform.GetChild (2).gameObject.activeSelf && LevelSelectionPanel.gameObject.activeSelf) //? exit level selection panel
		{
			
			LevelSelectionPanel.gameObject.SetActive (false);

            garagePanel.SetActive (true);

			Camera.main.GetComponent<Animator> ().SetTrigger ("isGarage");

            AdsManager.Instance.ShowBannerAtBottom_StartApp();
        }

		else if (LevelSelectionPanel.transform.GetChild(1).gameObject.activeSelf) //? exit level briefing panel or exit level info panel
		{
			LevelSelectionPanel.transform.GetChild(1).gameObject.SetActive (false);

			LevelSelectionPanel.transform.GetChild(0).gameObject.SetActive (true);	

			MainMenuPanel.transform.root.GetComponent<Animator> ().SetTrigger ("isLevelSelection");
		}

		else if (MainMenuPanel.activeSelf) //? exit main menu panel
		{
			MainMenuPanel.SetActive (false);

            QuitPanel.SetActive(true);

            Camera.main.GetComponent<Animator> ().SetTrigger ("isQuit");

            // The quit ad fires 2 seconds later unless the quit panel is closed first.
            Invoke("quitAd", 2f);

            print("working");
        }

		else if (garagePanel.activeSelf) //? exit garage panel
		{
			garagePanel.SetActive (false);

            MainMenuPanel.SetActive (true);

	        MainMenuPanel.transform.root.GetComponent<Animator> ().SetTrigger ("isMenu");

			Camera.main.GetComponent<Animator> ().SetTrigger ("isMenu");

            AdsManager.Instance.ShowBannerAtTop_StartApp();

        }

		else if (LevelSelectionPanel.activeSelf) //? exit level selection panel
		{
			// Resets the level panel to its mode-chooser state before returning to the garage, so
			// the next visit starts at mode selection.
			LevelSelectionPanel.SetActive (false);

			LevelSelectionPanel.transform.GetChild (2).gameObject.SetActive (true);

			LevelSelectionPanel.transform.GetChild (0).GetChild(0).gameObject.SetActive (false);

			LevelSelectionPanel.transform.GetChild (0).gameObject.SetActive (false);

			garagePanel.SetActive (true);

			MainMenuPanel.transform.root.GetComponent<Animator> ().SetTrigger ("isGarage");

			Camera.main.GetComponent<Animator> ().SetTrigger ("isGarage");

            AdsManager.Instance.ShowAppLovin();
            AdsManager.Instance.ShowBannerAtBottom_StartApp();

        }
	}

    public void quitAd()
    {
        AdsManager.Instance.ShowNativeAd_FB();
        AdsManager.Instance.QuitAd_BackPressAd_Applovin_Startapp();

    }

    /// <summary>
    /// Modes 0 and 1 need car index 0 to 5, mode 2 needs car 6, and mode 3 needs an index above 6.
    /// For example, currentCar 6 with mode 1 only opens the locked-mode popup.
    /// </summary>
    public void ModeSelection (int mode) 
	{
		if ((mode == 2 && currentCar != 6) || (mode == 3 && currentCar <= 6) || (mode < 2 && currentCar > 5))
		{
			LevelSelectionPanel.transform.GetChild (2).GetChild (LevelSelectionPanel.transform.GetChild (2).childCount - 1).gameObject.SetActive (true);
			print(currentCar + ", " + mode);
		} 

		else 
		{	
			currentMode = mode;
			print(currentMode);
			
			LevelSelectionPanel.transform.GetChild (2).gameObject.SetActive (false);

			LevelSelectionPanel.transform.GetChild (0).GetChild(0).gameObject.SetActive (true);

			LevelSelectionPanel.transform.GetChild (0).gameObject.SetActive (true);

			MainMenuPanel.transform.root.GetComponent<Animator>().SetTrigger ("isLevelSelection");

            AdsManager.Instance.ShowBannerAtTop_StartApp();

            // Refills the grid because the progress keys depend on the newly set currentMode.
            Level_init ();
        }
	}

	public void hits (int value) 
	{
		currentHit = value;
	}

	/// <summary>
	/// Loops forever, swapping the hint text every 2.5 seconds while the component runs.
	/// </summary>
	IEnumerator loadingHints()
    {
        while(true)
        {
			loadingPanel.transform.GetChild (1).GetComponent<Text> ().text = "Hint: " + LoadingText [Random.Range (0, LoadingText.Length)];
			yield return new WaitForSeconds (2.5f);
		}
	}

	/// <summary>
	/// When coins cover the price, the car is marked owned and selected, and the garage text is set
	/// to "Enter".
	/// </summary>
	void shop()
    {
        if (PlayerPrefs.GetInt("coins") >= priceIndex[carIndex])
        {
            garagePanel.transform.GetChild(1).GetComponent<Text>().text = "Enter";

            garagePanel.transform.GetChild(0).gameObject.SetActive(false);

			PlayerPrefs.SetInt ("cars" + carIndex, 1);

			PlayerPrefs.SetInt ("carIndex", carIndex);
        }
    }

    public void _achievement (int speed) 
	{
		// Sets the value the next briefing shows in its goal text.
		achievementSpeed = speed;
	}

	public void Reward ()
	{
		// Adds 250 coins; Update shows the new total on the next frame.
		PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins") + 250);
	}

	/// <summary>
	/// Locks the reward button for 2 seconds; enable unlocks it.
	/// </summary>
	public void disable () 
	{
		reward.interactable = false;
		Invoke ("enable", 2f);
	}

	public void enable () 
	{
		reward.interactable = true;
	}
}

/*
 * Tests drive the main menu end to end through its button handlers and read the results back from
 * PlayerPrefs, child objects and animator triggers. Each test builds a menu with Menu, optionally
 * seeding PlayerPrefs or game state in a setup lambda whose values the opened menu is expected to
 * reflect. Timed behaviour (hints, notices, loading, licence start) is checked by advancing Engine
 * by set amounts just before and after each deadline. Child objects are reached by index paths
 * through At and Get, so reordering the menu hierarchy changes what these tests look at.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
	/// <summary>
	/// Read through the static instance, so these assertions only see the menu that Menu made
	/// current.
	/// </summary>
	static GameObject Panel { get { return MainMenu.instance.LevelSelectionPanel; } }

	[Fact]
	public void OpeningRestoresSoundOwnsTheFirstCarsShowsTheSavedCarHintsAndCoins ()
	{
		MainMenu menu = Menu (() => { PlayerPrefs.SetInt ("music", 1); PlayerPrefs.SetInt ("carIndex", 3); PlayerPrefs.SetInt ("coins", 40); });
		// A saved music value of 1 means muted: the listener starts paused and the sound button
		// shows sprite 1.
		Assert.True (AudioListener.pause);
		Assert.Same (menu.musicOnOff[1], menu.sound.sprite);
		// Neither key is seeded, so a sum of 2 shows that opening the menu marks both cars 0 and 6
		// as owned.
		Assert.Equal (2, PlayerPrefs.GetInt ("cars0") + PlayerPrefs.GetInt ("cars6"));
		Assert.True (menu.cars.transform.GetChild (3).gameObject.activeSelf);
		Assert.Equal ("40 $", Get<Text> (menu.garagePanel, 1, 0).text);
		Text hint = Get<Text> (menu.loadingPanel, 1);
		// The hint is cleared first so the check after 2.5 s proves it was rewritten, not left
		// over from loading.
		hint.text = "";
		Engine.Run (2.5f);
		Assert.StartsWith ("Hint: ", hint.text);
	}

	[Fact]
	public void BackFromAFinishedLevelOpensLevelSelectionWithItsGrid ()
	{
		// A finished level, with level 1 reached and graded, makes opening go straight to level
		// selection instead of the main panel.
		MainMenu menu = Menu (() => { gameManager.isLevelComplete = true; PlayerPrefs.SetInt ("level1", 1); PlayerPrefs.SetString ("grade11", "A"); });
		Assert.False (menu.MainMenuPanel.activeSelf);
		Assert.True (Panel.activeSelf && At (Panel, 0, 0).gameObject.activeSelf && !At (Panel, 2).gameObject.activeSelf);
		Assert.Equal ("A", Get<Text> (Panel, 0, 0, 0, 1, 2).text);
		Assert.Contains ("isLevelSelection", menu.MainMenuPanel.transform.root.GetComponent<Animator> ().triggers);
	}

	[Fact]
	public void GarageShowsAnUnownedCarsPriceAndSavesAnOwnedOne ()
	{
		MainMenu menu = Menu ();
		menu.BtnsArg ("start");
		Assert.True (menu.garagePanel.activeSelf && !menu.MainMenuPanel.activeSelf);
		Assert.Contains ("isGarage", Camera.main.GetComponent<Animator> ().triggers);
		menu.BtnsArg ("next");
		Assert.True (menu.Board.activeSelf && menu.cars.transform.GetChild (1).gameObject.activeSelf);
		// Car 1 is the first unowned car: its board shows the price 250 and its name appears in
		// both name labels.
		Assert.Equal ("250 $ Sedan Sedan Sedan", Get<Text> (menu.Board, 0, 0, 0, 0).text + " " + Get<Text> (menu.Board, 0, 0, 0, 1).text + " " + menu.CarNameText[0].text + " " + menu.CarNameText[1].text);
		// Ownership is rewritten by hand so that stepping back lands on an owned car 0, which
		// hides the board and saves carIndex 0.
		PlayerPrefs.SetInt ("cars6", 0);
		PlayerPrefs.SetInt ("cars0", 1);
		menu.BtnsArg ("prev");
		Assert.False (menu.Board.activeSelf || menu.cars.transform.GetChild (1).gameObject.activeSelf);
		Assert.Equal (0, PlayerPrefs.GetInt ("carIndex"));
	}

	[Theory]
	[InlineData ("next", 7, 0)]
	[InlineData ("prev", 0, 7)]
	public void GarageWrapsAtBothEnds (string button, int from, int to)
	{
		// Car indices run 0 to 7; next from 7 gives 0 and prev from 0 gives 7, and the old car is
		// hidden.
		MainMenu menu = Menu (() => PlayerPrefs.SetInt ("carIndex", from));
		menu.BtnsArg (button);
		Assert.True (menu.cars.transform.GetChild (to).gameObject.activeSelf);
		Assert.False (menu.cars.transform.GetChild (from).gameObject.activeSelf);
	}

	[Fact]
	public void PurchaseTakesThePriceOrShowsTheNoticeForTwoSeconds ()
	{
		// With 250 coins, car 2 cannot be bought, so the notice shows and is gone by 2.1 s; car 1
		// costs exactly 250, leaving 0 coins, owning car 1 and selecting it.
		MainMenu menu = Menu (() => PlayerPrefs.SetInt ("coins", 250));
		menu.BtnsArg ("next");
		menu.BtnsArg ("next");
		menu.BtnsArg ("purchase");
		Assert.True (At (menu.Board, 0, 1).gameObject.activeSelf);
		Engine.Run (2.1f);
		Assert.False (At (menu.Board, 0, 1).gameObject.activeSelf);
		menu.BtnsArg ("prev");
		menu.BtnsArg ("purchase");
		Assert.Equal (new[] { 1, 1 }, new[] { PlayerPrefs.GetInt ("cars1"), PlayerPrefs.GetInt ("carIndex") });
		// Coins and the cars2 flag must both be 0, so the failed purchase left car 2 unowned.
		Assert.Equal (0, PlayerPrefs.GetInt ("coins") + PlayerPrefs.GetInt ("cars2"));
		Assert.False (menu.Board.activeSelf);
	}

	[Fact]
	public void GarageNextTakesAnOwnedCarToLevelSelectionAndAnUnownedOneThroughTheShop ()
	{
		MainMenu menu = Menu (() => PlayerPrefs.SetInt ("coins", 300));
		menu.BtnsArg ("next");
		menu.BtnsArg ("garageNext");
		Assert.Equal ("Enter", Get<Text> (menu.garagePanel, 1).text);
		// After garageNext on car 1 the button reads Enter and car 1 is owned while the 300 coins
		// are untouched.
		Assert.Equal (new[] { 1, 300 }, new[] { PlayerPrefs.GetInt ("cars1"), PlayerPrefs.GetInt ("coins") });
		menu.BtnsArg ("next");
		menu.BtnsArg ("garageNext");
		Assert.Equal (0, PlayerPrefs.GetInt ("cars2"));
		// Only after returning to the owned car 1 does garageNext open level selection, setting
		// currentCar to 1.
		menu.BtnsArg ("prev");
		menu.BtnsArg ("garageNext");
		Assert.True (Panel.activeSelf && !menu.garagePanel.activeSelf);
		Assert.Equal (1, MainMenu.currentCar);
	}

	/// <summary>
	/// Rows give mode, car and whether the pair is accepted: mode 2 takes 6 but not 0, mode 3 takes
	/// 7 but not 6, mode 0 takes 5, mode 1 refuses 6.
	/// </summary>
	[Theory]
	[InlineData (2, 6, true)]
	[InlineData (2, 0, false)]
	[InlineData (3, 7, true)]
	[InlineData (3, 6, false)]
	[InlineData (0, 5, true)]
	[InlineData (1, 6, false)]
	public void EachModeKeepsItsCarRule (int mode, int car, bool allowed)
	{
		MainMenu menu = Menu ();
		MainMenu.currentCar = car;
		menu.ModeSelection (mode);
		// A refused car shows the notice under panel child 2 and keeps the level grid hidden; an
		// accepted one does the reverse.
		Assert.Equal (!allowed, At (Panel, 2, 4).gameObject.activeSelf);
		Assert.Equal (allowed, At (Panel, 0).gameObject.activeSelf);
	}

	[Fact]
	public void ModeGridShowsReachedLevelsWithGradeColourAndPercentageAndLocksTheRest ()
	{
		MainMenu menu = Menu (() =>
		{
			// Keys join mode and level, so grade21 is mode 2 level 1; level2 = 4 means four levels
			// reached in mode 2.
			PlayerPrefs.SetInt ("level2", 4);
			PlayerPrefs.SetFloat ("percentage21", 80);
			string[] grades = { "B+", "B", "C+", "A" };
			for (int i = 0; i < 4; i++) PlayerPrefs.SetString ("grade2" + (i + 1), grades[i]);
		});
		MainMenu.currentCar = 6;
		menu.ModeSelection (2);
		// Level labels are zero padded to two digits, so the first cell reads 01 and the sixth 06.
		Assert.Equal ("01 06", Get<Text> (Panel, 0, 0, 0, 0, 0).text + " " + Get<Text> (Panel, 0, 0, 5, 0, 0).text);
		// A saved percentage of 80 becomes a ring fill of 0.8 and the label 80.00%.
		Assert.Equal (0.8f, Get<Image> (Panel, 0, 0, 0, 0, 1).fillAmount, 3);
		Assert.Equal ("80.00%", Get<Text> (Panel, 0, 0, 0, 2).text);
		Color[] colours = { Color.green, Color.yellow, Color.cyan, Color.red };
		// Grades B+, B, C+ and A map to green, yellow, cyan and red.
		for (int i = 0; i < 4; i++) Assert.Equal (colours[i], Get<Text> (Panel, 0, 0, i, 1, 2).color);
		// Level 4 is reached, so it shows its grade and no lock; level 5 shows the lock and no
		// grade.
		Assert.True (At (Panel, 0, 0, 3, 1, 2).gameObject.activeSelf && !At (Panel, 0, 0, 3, 1, 0).gameObject.activeSelf);
		Assert.True (At (Panel, 0, 0, 4, 1, 0).gameObject.activeSelf && !At (Panel, 0, 0, 4, 1, 2).gameObject.activeSelf);
	}

	[Fact]
	public void BriefingShowsTheGoalAndOnAReachedLevelItsGradeBestTimeAndRing ()
	{
		MainMenu menu = Menu (() =>
		{
			PlayerPrefs.SetInt ("level1", 2);
			PlayerPrefs.SetString ("grade12", "B");
			PlayerPrefs.SetFloat ("levelBestTime12", 125);
			PlayerPrefs.SetFloat ("percentage12", 50);
		});
		// Level 3 is past the two reached in mode 1, so only its goal shows and the grade label
		// stays hidden.
		menu.levelSelection (3);
		Assert.Equal ("Stay below 30 KM/H", Get<Text> (Panel, 1, 1, 1, 1).text);
		Assert.False (At (Panel, 1, 0, 1, 2).gameObject.activeSelf);
		menu.levelSelection (2);
		// The best time of 125 seconds is shown as 02:05, and grade B is shown in yellow.
		Assert.Equal ("2 Complete in less than 30 sec 02:05 sec B", Get<Text> (Panel, 1, 0, 0, 0).text + " " + Get<Text> (Panel, 1, 1, 1, 1).text + " " + Get<Text> (Panel, 1, 1, 0, 1).text + " " + Get<Text> (Panel, 1, 0, 1, 2).text);
		Assert.Equal (Color.yellow, Get<Text> (Panel, 1, 0, 1, 2).color);
		Assert.Equal (0.5f, Get<Image> (Panel, 1, 0, 0, 1).fillAmount, 3);
		Assert.Contains ("isBriefing", menu.MainMenuPanel.transform.root.GetComponent<Animator> ().triggers);
	}

	[Fact]
	public void PlayLoadsTheLevelAfterThreeSecondsOrShowsTheLockNotice ()
	{
		MainMenu menu = Menu ();
		menu.levelSelection (2);
		// Level 2 is not yet playable with nothing reached, so play opens the lock notice, which
		// close hides.
		menu.BtnsArg ("play");
		Assert.True (At (Panel, 1, 2).gameObject.activeSelf);
		menu.BtnsArg ("close");
		Assert.False (At (Panel, 1, 2).gameObject.activeSelf);
		menu.levelSelection (1);
		menu.BtnsArg ("play");
		Assert.True (menu.loadingPanel.activeSelf);
		// Loading takes three seconds: at 2.9 s the scene is still 1 and by 3.1 s level 2 is
		// loaded.
		Engine.Run (2.9f);
		Assert.Equal (1, Application.loadedLevel);
		Engine.Run (0.2f);
		Assert.Equal (2, Application.loadedLevel);
	}

	[Theory]
	[InlineData (0, 1, true)]
	[InlineData (0, 2, false)]
	[InlineData (1, 2, true)]
	[InlineData (4, 6, false)]
	public void LevelsArePlayableUpToOnePastTheHighestReached (int reached, int level, bool playable)
	{
		MainMenu menu = Menu (() => PlayerPrefs.SetInt ("level1", reached));
		menu.levelSelection (level);
		menu.BtnsArg ("play");
		Assert.Equal (playable, menu.loadingPanel.activeSelf);
	}

	[Fact]
	public void BackClosesTheTopmostScreenInItsOrder ()
	{
		MainMenu menu = Menu ();
		menu.BtnsArg ("start");
		// Car 0 is owned, so garageNext opens level selection, and mode 3 then refuses car 0,
		// showing the car notice.
		menu.BtnsArg ("garageNext");
		menu.ModeSelection (3);
		menu.BtnsArg ("deals");
		// Back closes the car notice before the deals panel, though deals opened later, so the
		// order is fixed and not last-opened-first.
		menu.back_operation ();
		Assert.True (!At (Panel, 2, 4).gameObject.activeSelf && At (menu.MainMenuPanel, 8).gameObject.activeSelf);
		menu.back_operation ();
		Assert.False (At (menu.MainMenuPanel, 8).gameObject.activeSelf);
		menu.ModeSelection (1);
		menu.levelSelection (1);
		menu.back_operation ();
		Assert.True (!At (Panel, 1).gameObject.activeSelf && At (Panel, 0).gameObject.activeSelf);
		menu.back_operation ();
		// Leaving level selection returns to the garage with the mode panel shown again.
		Assert.True (!Panel.activeSelf && menu.garagePanel.activeSelf && At (Panel, 2).gameObject.activeSelf);
		menu.back_operation ();
		Assert.True (!menu.garagePanel.activeSelf && menu.MainMenuPanel.activeSelf);
		// From the main panel back opens the quit panel, and within 2.1 s the quit ad is logged; a
		// further back cancels it.
		menu.back_operation ();
		Assert.True (menu.QuitPanel.activeSelf && !menu.MainMenuPanel.activeSelf);
		Assert.Contains ("ad: quit", Log (() => Engine.Run (2.1f)));
		menu.back_operation ();
		Assert.True (!menu.QuitPanel.activeSelf && menu.MainMenuPanel.activeSelf);
	}

	[Fact]
	public void SoundTogglesMuteSavesItAndSwapsTheSprite ()
	{
		MainMenu menu = Menu ();
		menu.BtnsArg ("sound");
		// The saved music value and the sprite index both follow the pause state: 1 when paused, 0
		// when playing.
		Assert.True (AudioListener.pause && PlayerPrefs.GetInt ("music") == 1 && menu.sound.sprite == menu.musicOnOff[1]);
		menu.BtnsArg ("sound");
		Assert.True (!AudioListener.pause && PlayerPrefs.GetInt ("music") == 0 && menu.sound.sprite == menu.musicOnOff[0]);
	}

	[Fact]
	public void RewardPlaysTheVideoForTwoHundredFiftyCoinsAndDisableBlocksTheButton ()
	{
		MainMenu menu = Menu ();
		// Each reward press, given a frame to finish, adds 250 coins, so two presses from 0 show
		// 500.
		menu.BtnsArg ("reward");
		Engine.Frame ();
		menu.BtnsArg ("reward");
		Engine.Frame ();
		Assert.Equal ("500 $", Get<Text> (menu.garagePanel, 1, 0).text);
		// disable locks the reward button for two seconds, so it is usable again by 2.1 s.
		menu.disable ();
		Assert.False (menu.reward.interactable);
		Engine.Run (2.1f);
		Assert.True (menu.reward.interactable);
	}

	[Fact]
	public void DealsRateUsAndQuit ()
	{
		MainMenu menu = Menu ();
		menu.BtnsArg ("deals");
		menu.BtnsArg ("rateUs");
		menu.BtnsArg ("quit");
		Assert.True (At (menu.MainMenuPanel, 8).gameObject.activeSelf && Application.quit);
		Assert.StartsWith ("https://play.google.com/store/apps/details?id=", Application.openedURL);
	}

	[Fact]
	public void HitsAndAchievementSetTheLevelsAllowedHitsAndSpeedGoal ()
	{
		MainMenu menu = Menu ();
		// Both values outlive a scene load: the speed goal changes level 1's briefing and the hit
		// count shows in the loaded level.
		menu.hits (3);
		menu._achievement (40);
		menu.levelSelection (1);
		Assert.Equal ("Stay below 40 KM/H", Get<Text> (Panel, 1, 1, 1, 1).text);
		Application.LoadLevel (2);
		Engine.Run (0.1f);
		Assert.Equal ("3", gameManager.instance.HitsText.text);
	}

	[Fact]
	public void LicenceTestCountsGatesFinishesAndSavesTheName ()
	{
		MainMenu menu = Menu ();
		GameObject car = At (menu.Licence, 1).gameObject;
		Transform course = At (menu.Licence, 2);
		// Engine start shows the first start child and hides the second, and keeps the car
		// kinematic for one second.
		menu.BtnsArg ("engineStart");
		Assert.True (At (menu.Licence, 0, 0).gameObject.activeSelf && !At (menu.Licence, 0, 1).gameObject.activeSelf);
		Assert.Contains ("play", Get<Animator> (menu.RCCCamera, 0).triggers);
		Assert.True (car.GetComponent<Rigidbody> ().isKinematic);
		Engine.Run (1);
		Assert.False (car.GetComponent<Rigidbody> ().isKinematic);
		// Mode 0 with the car at 5 degrees, matching the gate, lets the first gate count, hide
		// itself and show the next.
		MainMenu.currentMode = 0;
		car.transform.rotation = Quaternion.Euler (0, 5, 0);
		Touch ("OnTriggerEnter", course.GetChild (0).GetChild (0), car);
		Assert.True (menu.Licount == 1 && !course.GetChild (0).gameObject.activeSelf && course.GetChild (1).gameObject.activeSelf);
		// Reaching the finish point ends the test within a frame, showing the licence UI and
		// freezing the car.
		car.transform.position = course.GetChild (2).position;
		Engine.Frame ();
		Assert.True (menu.LicenceUI.activeSelf && car.GetComponent<Rigidbody> ().isKinematic);
		// Confirming saves the name Player, marks the tutorial done and hides the licence scene
		// and its camera.
		menu.BtnsArg ("licenceUI");
		Assert.Equal ("Player", PlayerPrefs.GetString ("_user_name"));
		Assert.True (!menu.Licence.activeSelf && !menu.RCCCamera.activeSelf && PlayerPrefs.GetInt ("tutorial") == 1);
	}

	[Theory]
	[InlineData (0, 9, 1)]
	[InlineData (0, -9, 1)]
	[InlineData (0, 11, 0)]
	[InlineData (0, -11, 0)]
	[InlineData (1, 0, 0)]
	public void LicenceGateCountsWithinTenDegreesInModeZero (int mode, float heading, int count)
	{
		MainMenu menu = Menu ();
		MainMenu.currentMode = mode;
		GameObject car = At (menu.Licence, 1).gameObject;
		Transform gate = At (menu.Licence, 2, 0);
		gate.rotation = Quaternion.Euler (0, 5, 0);
		car.transform.rotation = Quaternion.Euler (0, 5 + heading, 0);
		Touch ("OnTriggerEnter", gate.GetChild (0), car);
		Assert.Equal (count, menu.Licount);
	}

	[Fact]
	public void MenuWarningFadesInNearTheCarAndFacesTheMenuCamera ()
	{
		MainMenu menu = Menu ();
		Transform car = At (menu.Licence, 1), warning = At (menu.Licence, 3);
		// At z = 3 the warning is nearly opaque after a second and turned 180 degrees; at the
		// origin it loses over half that alpha within 0.5 s.
		car.position = new Vector3 (0, 0, 3);
		Engine.Run (1);
		float near = warning.GetComponent<SpriteRenderer> ().color.a;
		Assert.True (near > 0.8f);
		Assert.Equal (180, warning.eulerAngles.y, 2);
		car.position = new Vector3 (0, 0, 0);
		Engine.Run (0.5f);
		Assert.True (warning.GetComponent<SpriteRenderer> ().color.a < near / 2);
	}
}

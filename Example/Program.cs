/*
 * Drives one scripted session from the start scene to a finished level and back, with no input. It
 * registers the scene builders and advances Engine by fixed 0.02 s frames. It calls the menu and
 * game scripts' public handlers in the order a player's taps would, then prints UI text read back
 * after each stage. Label reaches texts by child-index paths, which must match the order in which
 * Scenes creates children.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: opens the start scene, which opens the menu, and plays one short session as a
/// player would, printing what the scripts show.
/// </summary>
public static class Program
{
	/// <summary>
	/// Each index takes one step down the hierarchy, so an index beyond a parent's child count
	/// throws from the list inside GetChild.
	/// </summary>
	static string Label (GameObject panel, params int[] path)
	{
		Transform t = panel.transform;
		foreach (int i in path) t = t.GetChild (i);
		return t.GetComponent<Text> ().text;
	}

	public static void Main ()
	{
		Scenes.Register ();
		Application.LoadLevel (0);
		// Run(0.1f) is Round(0.1 / 0.02) = 5 frames. Scenes are built only at the end of
		// Engine.Frame, so the menu exists once frames have run, not straight after LoadLevel.
		Engine.Run (0.1f);
		MainMenu menu = MainMenu.instance;
		Console.WriteLine ("== menu: " + Label (menu.garagePanel, 1, 0) + ", " + Label (menu.loadingPanel, 1));

		menu.BtnsArg ("reward");
		menu.BtnsArg ("start");
		menu.BtnsArg ("next");
		Engine.Frame ();
		// Board path 0, 0, 0 goes board, frame, labels; index 1 there is the name Text and index 0
		// the price Text.
		Console.WriteLine ("== garage: " + Label (menu.Board, 0, 0, 0, 1) + " for " + Label (menu.Board, 0, 0, 0, 0) + ", coins " + Label (menu.garagePanel, 1, 0));
		menu.BtnsArg ("purchase");
		Engine.Frame ();
		Console.WriteLine ("== bought: " + menu.CarNameText[0].text + ", coins " + Label (menu.garagePanel, 1, 0));

		menu.BtnsArg ("garageNext");
		menu.ModeSelection (1);
		menu.levelSelection (1);
		Console.WriteLine ("== level " + Label (menu.LevelSelectionPanel, 1, 0, 0, 0) + " of mode " + MainMenu.currentMode + ": " + Label (menu.LevelSelectionPanel, 1, 1, 1, 1));
		menu.BtnsArg ("play");
		// 3.2 s is 160 frames of 0.02 s.
		Engine.Run (3.2f);

		gameManager game = gameManager.instance;
		Console.WriteLine ("== level loaded: " + game.Player.name + ", hits " + game.HitsText.text);
		Engine.Run (1.1f);
		game.buttonsFunctionality ("engineStart");
		game.EngineStart ();
		RCC_CarControllerV3 car = game.Player.GetComponent<RCC_CarControllerV3> ();
		// The car's state and transform are set directly rather than through driving input.
		car.engineRunning = true;
		car.speed = 25;
		Engine.Run (2);
		Transform route = game.levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (0);
		Transform finish = route.GetChild (route.childCount - 1);
		car.transform.position = finish.position;
		car.transform.rotation = finish.rotation;
		car.speed = 0;
		Engine.Run (2);
		Console.WriteLine ("== parked: score " + game.hud.transform.GetChild (0).GetChild (3).GetComponent<Text> ().text + ", hold " + game.ParkingImageGameobject.transform.GetChild (0).GetChild (0).GetComponent<Image> ().fillAmount.ToString ("F2"));
		Engine.Run (3.5f);
		Console.WriteLine ("== complete: time " + game.timerText.text + ", " + game.Achievement_text.text + ", precision " + game.precision_text.text + ", speed " + game.speed_text.text + ", damage " + game.Damage_text.text + ", grade " + game.grade_text.text + ", coins " + game.coin.text + ", total " + game.total.text);

		game.next ();
		Engine.Run (0.2f);
		// Fetched again because a fresh menu build creates a new MainMenu.
		menu = MainMenu.instance;
		Console.WriteLine ("== back in level selection: level 01 grade " + Label (menu.LevelSelectionPanel, 0, 0, 0, 1, 2) + ", " + Label (menu.LevelSelectionPanel, 0, 0, 0, 2));
	}
}

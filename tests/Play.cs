using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Opens the example's scenes from a fresh start, as the program does, and plays them.</summary>
public static class Play
{
	static Dictionary<FieldInfo, object> first;

	/// <summary>Puts every static of the engine and the game back to its first value, as a new run has it.</summary>
	static void Reset ()
	{
		first = first ?? (from a in new[] { typeof (Engine).Assembly, typeof (MainMenu).Assembly }
		                  from t in a.GetTypes () where !t.Name.Contains ('<') && !t.ContainsGenericParameters
		                  from f in t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
		                  where !f.IsLiteral && !f.IsInitOnly select f).ToDictionary (f => f, f => f.GetValue (null));
		foreach (var f in first)
			f.Key.SetValue (null, f.Value is IEnumerable && !(f.Value is string) ? Activator.CreateInstance (f.Value.GetType ()) : f.Value);
	}

	public static MainMenu Menu (Action setup = null)
	{
		Reset ();
		Scenes.Register ();
		setup?.Invoke ();
		Application.LoadLevel (0);
		Engine.Run (0.1f);
		return MainMenu.instance;
	}

	/// <summary>Loads level n of a mode with a car, as "play" does after the menu set them; the car is released after 1 s.</summary>
	public static gameManager Level (int mode, int car, int level, float seconds = 1.2f, Action setup = null)
	{
		Menu (setup);
		MainMenu.currentMode = mode;
		MainMenu.currentCar = car;
		MainMenu.currentLevel = level;
		Application.LoadLevel (2);
		Engine.Run (seconds);
		return gameManager.instance;
	}

	public static Transform At (GameObject g, params int[] path)
	{
		Transform t = g.transform;
		foreach (int i in path) t = t.GetChild (i);
		return t;
	}

	public static T Get<T> (GameObject g, params int[] path) { return At (g, path).GetComponent<T> (); }

	public static RCC_CarControllerV3 Car { get { return gameManager.instance.Player.GetComponent<RCC_CarControllerV3> (); } }

	/// <summary>The route of the level being played.</summary>
	public static Transform Route { get { return gameManager.instance.levels.transform.GetChild (MainMenu.currentLevel - 1).GetChild (0); } }

	/// <summary>Sets the car on a place, turned by heading from it, with a speed, as a driver would.</summary>
	public static void Drive (Transform place, float heading = 0, float speed = 0)
	{
		Car.transform.position = place.position;
		Car.transform.rotation = Quaternion.Euler (0, place.eulerAngles.y + heading, 0);
		Car.speed = speed;
	}

	/// <summary>Sends a physics message from the car's contact with a collider, as a physics step would.</summary>
	public static void Touch (string message, Transform other, GameObject car = null)
	{
		Collider c = other.GetComponent<Collider> ();
		(car ?? gameManager.instance.Player).SendMessage (message, message == "OnCollisionEnter" ? new Collision (c) : (object)c);
	}

	/// <summary>What the scripts print while the action runs.</summary>
	public static string Log (Action action)
	{
		TextWriter out_ = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		try { action (); } finally { Console.SetOut (out_); }
		return log.ToString ();
	}
}

/*
 * Drives the gameplay scene through its rules. Each case sets up a mode, vehicle and level with
 * Play.Level, then moves the car, sends physics messages with Touch, and advances the clock with
 * Engine.Frame or Engine.Run. It then asserts on the gameManager singleton, its HUD objects and
 * PlayerPrefs. Props and route pieces are reached by child position, so the cases depend on that
 * hierarchy order. Run times sit just past the round delays they check, such as 2.1 or 4.1
 * seconds, so the frame that crosses the delay is included.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class LevelTests
{
	/// <summary>
	/// Reads the static instance on every use, so after a scene reload it gives the new manager
	/// rather than a cached one.
	/// </summary>
	static gameManager Game { get { return gameManager.instance; } }
	/// <summary>
	/// Props are addressed by child position under the object named props, so reordering that
	/// hierarchy changes which prop each case touches.
	/// </summary>
	static Transform Prop (int i) { return GameObject.Find ("props").transform.GetChild (i); }
	static Image Hold { get { return Get<Image> (Game.ParkingImageGameobject, 0, 0); } }
	static string Instruction { get { return Get<Text> (Game.instruction, 0, 0).text; } }

	/// <summary>
	/// Gives the yaw, from 0 to 360 degrees, of the direction from a point to a target by pointing
	/// a fresh transform at it. This is the same angle form that eulerAngles.y returns for the
	/// object being checked; a target due east of the point gives 90.
	/// </summary>
	static float Heading (Vector3 from, Transform target)
	{
		Transform probe = new GameObject ().transform;
		probe.position = from;
		probe.LookAt (target);
		return probe.eulerAngles.y;
	}

	static void Faces (Transform t, Transform target)
	{
		// Compares yaws to two decimal places, so the object must point straight at the target in
		// the horizontal plane.
		Assert.Equal (Heading (t.position, target), t.eulerAngles.y, 2);
	}

	[Fact]
	public void OpeningPlacesTheChosenCarWithHitsCargoCameraAndFirstRunTips ()
	{
		// The tip text must be up at the start and gone after three seconds of running.
		Level (1, 2, 3, 0.1f);
		Assert.Equal ("mode1 Coupe", Game.Player.transform.parent.name + " " + Game.Player.name);
		Assert.Equal (Route.position, Game.Player.transform.position);
		Assert.Equal ("8", Game.HitsText.text);
		Assert.True (At (Game.Player, 0, 0, 0, Game.randCargos).gameObject.activeSelf);
		Assert.Same (Game.Player.transform, Game.rccCamera.GetComponent<RCC_Camera> ().playerCar);
		Assert.StartsWith ("Watch for the fule meter", Get<Text> (Game.InstructionPanel, 1, 0).text);
		Engine.Run (3);
		Assert.False (Game.InstructionPanel.activeSelf);
		// Multiplying the two flags checks both in one assertion: if either stays at its default
		// 0, the product is 0.
		Assert.Equal (1, PlayerPrefs.GetInt ("instructions01") * PlayerPrefs.GetInt ("instructions02"));
	}

	[Theory]
	[InlineData (1, 0)]
	[InlineData (4, 3)]
	[InlineData (5, 2)]
	[InlineData (6, 3)]
	public void ModeTwoPicksTheTrailerByLevel (int level, int trailer)
	{
		Level (2, 6, level, 0.1f);
		// The expected trailer does not rise with the level (5 gives 2, but 4 and 6 give 3), so
		// each case pins a single value rather than a formula.
		Assert.Equal (trailer, MainMenu.currentTrailer);
	}

	[Fact]
	public void TimerRunsAndFuelTurnsRedThenEmptyFailsTheLevel ()
	{
		Level (1, 0, 1);
		Game.totalTime = 125.4f;
		Engine.Frame ();
		// 125.4 seconds shows as 02:05: two minutes and five seconds, with the fraction dropped
		// and both fields padded to two digits.
		Assert.Equal ("02:05", Game.timerText.text);
		Game.fuel.fillAmount = 0.19f;
		Engine.Frame ();
		// At a fill of 0.19 the gauge must already be red.
		Assert.Equal (Color.red, Game.fuel.color);
		Game.fuel.fillAmount = 0;
		// An empty tank fails the level within 0.6 seconds rather than on the same frame.
		Engine.Run (0.6f);
		Assert.True (Game.failHudPanel.activeSelf);
	}

	[Theory]
	[InlineData (10, 450)]
	[InlineData (11, 200)]
	public void FuelDrainsFasterAboveTen (float speed, float seconds)
	{
		Level (1, 0, 1);
		Car.speed = speed;
		float full = Game.fuel.fillAmount;
		Engine.Run (2);
		// Over two seconds the tank drops by 2/450 ≈ 0.00444 at speed 10 and by 2/200 = 0.01 at
		// speed 11, so the drain rate is 1/450 or 1/200 of the bar per second. Four decimals
		// absorb the rounding from frame steps.
		Assert.Equal (full - 2 / seconds, Game.fuel.fillAmount, 4);
	}

	[Fact]
	public void CompassAndMissionArrowTurnWithTheCarAndCheckpoint ()
	{
		Level (0, 0, 1);
		Car.transform.position = Route.position + new Vector3 (-8, 0, 2);
		Car.transform.rotation = Quaternion.Euler (0, 20, 0);
		// The north layer must match the car's yaw of 20. The mission arrow must be at (20 + 360 −
		// heading from the next gate's trigger to the car) mod 360, where adding 360 keeps the
		// value positive before the modulo; a heading of 110 gives (380 − 110) % 360 = 270.
		void PointsAt (int gate)
		{
			Engine.Frame ();
			Assert.Equal (20, Game.Northlayer.localEulerAngles.z, 1);
			Assert.Equal ((380 - Heading (Route.GetChild (0).GetChild (gate).GetChild (0).position, Car.transform)) % 360, Game.MissionLayer.localEulerAngles.z, 1);
		}
		PointsAt (0);
		// Passing the first gate's trigger must swing the arrow over to gate 1.
		Touch ("OnTriggerEnter", Route.GetChild (0).GetChild (0).GetChild (0));
		PointsAt (1);
	}

	[Fact]
	public void ButtonsStartTheEngineCycleViewsAndShowTheHud ()
	{
		Level (1, 0, 1);
		Game.buttonsFunctionality ("engineStart");
		// The engineStart button fires the canvas trigger and turns the third hudEssentials item
		// into a Start dashboard button that ignores raycasts.
		Assert.Contains ("EngineStart", Game.CanvasAnimator.triggers);
		Assert.False (Get<Image> (Game.hudEssentials, 2).raycastTarget);
		Assert.Equal (RCC_UIDashboardButton.ButtonType.Start, Get<RCC_UIDashboardButton> (Game.hudEssentials, 2)._buttonType);
		Game.EngineStart ();
		Assert.True (Game.hud.activeSelf && !Game.hudEssentials.activeSelf && !Game.InstructionPanel.activeSelf);
		// Three presses of cam walk the camera buttons 1, 2, 0. On press i, button i % 3 is shown
		// and the one before it, (i + 2) % 3, is hidden; for example, press 3 shows 0 and hides 2.
		for (int i = 1; i <= 3; i++)
		{
			Game.buttonsFunctionality ("cam");
			Assert.True (Game.cameraButtons[i % 3].activeSelf && !Game.cameraButtons[(i + 2) % 3].activeSelf);
		}
		// The engine button reverses EngineStart: the HUD is hidden, the essentials are shown, and
		// the start image takes raycasts again.
		Game.buttonsFunctionality ("engine");
		Assert.True (!Game.hud.activeSelf && Game.hudEssentials.activeSelf && Get<Image> (Game.hudEssentials, 2).raycastTarget);
	}

	[Fact]
	public void IntroCameraBlendsToTheCarCameraThenShowsTheCompassTipOnce ()
	{
		Level (1, 0, 1);
		Transform rcc = At (Game.rccCamera, 0, 0);
		// far is the starting gap between the intro camera and the RCC camera's child; after one
		// second of the blend, the gap must be under half of far.
		float far = Vector3.Distance (Game.CarCamera.transform.position, rcc.position);
		Touch ("OnTriggerEnter", Route.parent.GetChild (2));
		Engine.Run (1);
		Assert.True (Game.isCamAngle && Vector3.Distance (Game.CarCamera.transform.position, rcc.position) < far / 2);
		Engine.Run (1.1f);
		Assert.True (!Game.isCamAngle && !Game.CarCamera.activeSelf && rcc.GetComponent<Camera> ().enabled);
		// After 2.1 seconds, the intro camera sits within one unit of the point 2 above and 6
		// behind the car.
		Assert.True (Vector3.Distance (Game.CarCamera.transform.position, Car.transform.position + new Vector3 (0, 2, -6)) < 1);
		Assert.Equal ("Tap on the Compass", Get<Text> (Game.InstructionPanel, 1, 0).text);
		// The compass tip freezes the car and stores instructions03 as 1, which marks it as shown.
		Assert.True (Game.InstructionPanel.activeSelf && Car.GetComponent<Rigidbody> ().isKinematic && PlayerPrefs.GetInt ("instructions03") == 1);
	}

	[Fact]
	public void ParkingStoppedInTheFinishFillsTheHoldBarAndCompletesMovingResetsIt ()
	{
		Level (1, 0, 1);
		Transform finish = Route.GetChild (3);
		// With 3 as Drive's second argument the score is 70.00 %. After two seconds standing, the
		// hold bar is about half full, which fits the roughly four seconds of standing that
		// completion takes below.
		Drive (finish, 3);
		Engine.Run (2);
		Assert.Equal ("70.00 %", Get<Text> (Game.hud, 0, 3).text);
		Assert.True (Get<Animator> (Game.hud, 0).bools["isOnTrack"]);
		Assert.Equal (0.5f, Hold.fillAmount, 1);
		Assert.Same (Game.finishAfterMat, finish.GetComponent<MeshRenderer> ().material);
		// Any speed resets the hold bar to 0 and hides it, so the wait starts over.
		Car.speed = 5;
		Engine.Frame ();
		Assert.True (Hold.fillAmount == 0 && !Game.ParkingImageGameobject.activeSelf);
		Car.speed = 0;
		// 4.1 seconds of standing from an empty bar completes the level and freezes the car; the
		// complete panel follows within another second.
		Engine.Run (4.1f);
		Assert.True (gameManager.isComplete && Car.GetComponent<Rigidbody> ().isKinematic);
		Engine.Run (1);
		Assert.True (Game.completeHudPanel.activeSelf);
	}

	[Theory]
	[InlineData (4, "60.00 %", true)]
	[InlineData (6, "0 %", false)]
	public void ParkingScoreCountsOnlyAboveFifty (float heading, string score, bool fills)
	{
		Level (1, 0, 1);
		// The cases fit ten points lost per unit of this argument (3 gives 70 above). So 4 gives
		// 60, and 6 would give 40, which as a score under fifty shows as 0 % in red and leaves the
		// hold bar empty.
		Drive (Route.GetChild (3), heading);
		Engine.Run (0.5f);
		Assert.Equal (score, Get<Text> (Game.hud, 0, 3).text);
		Assert.Equal (fills ? Color.white : Color.red, Get<Text> (Game.hud, 0, 3).color);
		Assert.Equal (fills, Hold.fillAmount > 0);
	}

	[Fact]
	public void CheckpointsAndBaysMoveTheRouteOn ()
	{
		Level (1, 0, 1);
		// Touching checkpoint 0 advances cpIndex, hides that checkpoint, shows checkpoint 1 and
		// plays the checkPoint clip on the player's source.
		Touch ("OnTriggerEnter", Route.GetChild (0));
		Assert.True (Game.cpIndex == 1 && !Route.GetChild (0).gameObject.activeSelf && Route.GetChild (1).gameObject.activeSelf);
		Assert.True (Game.Player.GetComponent<AudioSource> ().isPlaying && Game.Player.GetComponent<AudioSource> ().clip.name == "checkPoint");
		Transform bay = Route.GetChild (2);
		// The bay is reached directly by showing it and setting cpIndex to 2, which skips
		// checkpoint 1.
		bay.gameObject.SetActive (true);
		Game.cpIndex = 2;
		Drive (bay);
		Engine.Run (4.1f);
		// Standing in the bay for over four seconds moves cpIndex to 3, hides the bay, shows route
		// child 1 again and records the bay as finishTrack.
		Assert.True (Game.cpIndex == 3 && !bay.gameObject.activeSelf && Route.GetChild (1).gameObject.activeSelf && Game.finishTrack == bay.gameObject);
	}

	[Theory]
	[InlineData (0, 39, true)]
	[InlineData (0, -39, true)]
	[InlineData (0, -41, false)]
	[InlineData (2, 9, true)]
	[InlineData (2, 11, false)]
	public void ModeZeroGatesPassWithinFortyAndTenDegrees (int gate, float heading, bool passed)
	{
		Level (0, 0, 1);
		Transform g = Route.GetChild (0).GetChild (gate);
		// Gate and car yaws are both offset by 5, so the case checks the angle between them and
		// not the absolute yaw. Gate 0 passes at ±39 but not at −41, and gate 2 passes at 9 but
		// not at 11.
		g.rotation = Quaternion.Euler (0, 5, 0);
		Car.transform.rotation = Quaternion.Euler (0, 5 + heading, 0);
		Touch ("OnTriggerEnter", g.GetChild (0));
		Assert.Equal (passed, !g.gameObject.activeSelf && Route.GetChild (0).GetChild (1).gameObject.activeSelf);
		// Only gate 0 advances cpIndex; a passed gate 2 leaves it at 0.
		Assert.Equal (passed && gate == 0 ? 1 : 0, Game.cpIndex);
	}

	[Fact]
	public void BusStopHoldsTheBusThenReleasesItToTheNextStop ()
	{
		Level (3, 7, 1);
		Transform stop = Route.GetChild (0), bay = At (stop.gameObject, 0, 0);
		Drive (bay);
		// 0.3 seconds is enough for the stop to latch: the bus is parked, kinematic, and the
		// player's child 1 is shown.
		Engine.Run (0.3f);
		Assert.True (physicsController.isBusParked && Car.GetComponent<Rigidbody> ().isKinematic && At (Game.Player, 1).gameObject.activeSelf);
		Engine.Run (4);
		// After four more seconds, the stop is hidden, the bus is released, cpIndex is 1 and the
		// bay's first child collider is disabled.
		Assert.True (!stop.gameObject.activeSelf && !Car.GetComponent<Rigidbody> ().isKinematic && !At (Game.Player, 1).gameObject.activeSelf);
		Assert.True (Game.cpIndex == 1 && !bay.GetChild (0).GetComponent<Collider> ().enabled);
	}

	[Fact]
	public void ModeOnePicksUpTheTrailerAndLeavesItsCargo ()
	{
		Level (1, 0, 1);
		Game.cpIndex = 1;
		// cargo is captured before the pickup because afterwards it is detached (parent null), and
		// the index path through At no longer reaches it.
		Transform step = Route.GetChild (1), cargo = At (Game.Player, 0, 0, 0, Game.randCargos);
		Touch ("OnTriggerEnter", step.GetChild (0));
		Assert.True (Game.cpIndex == 2 && !step.gameObject.activeSelf && Route.GetChild (2).gameObject.activeSelf);
		Assert.True (At (Game.Player, 0, 0).gameObject.activeSelf && cargo.parent == null);
		Engine.Frame ();
		// After one frame, the RCC camera sits 5 above and 8 behind the car.
		Assert.Equal (Car.transform.position + new Vector3 (0, 5, -8), Game.rccCamera.transform.position);
	}

	[Theory]
	[InlineData (6, true)]
	[InlineData (-7, false)]
	public void ModeTwoHooksUpWithinSixAndAHalfDegrees (float heading, bool hooked)
	{
		Level (2, 6, 1);
		Transform model = Route.GetChild (0).GetChild (0);
		Assert.True (At (model.gameObject, 0, Game.randCargos).gameObject.activeInHierarchy);
		Car.transform.rotation = Quaternion.Euler (0, heading, 0);
		// Hooking works through OnTriggerStay on the model's child 1: yaw 6 hooks and −7 does not.
		// A hook hides the model, shows the next route step and the player's trailer, and widens
		// TPSDistance from 6 to 15.
		Touch ("OnTriggerStay", model.GetChild (1));
		Assert.Equal (hooked, !model.gameObject.activeInHierarchy && Route.GetChild (1).gameObject.activeSelf && At (Game.Player, 0, 0).gameObject.activeSelf);
		Assert.Equal (hooked ? 15 : 6, Game.rccCamera.GetComponent<RCC_Camera> ().TPSDistance);
	}

	[Fact]
	public void ModeTwoDropsTheCargoWithTheEngineOffElseAsksForBrakes ()
	{
		Level (2, 6, 1);
		Collider zone = Route.GetChild (1).GetChild (0).GetComponent<Collider> ();
		Car.engineRunning = true;
		// With the engine running, the drop zone only prompts. Once the engine is off, one stay
		// plus a frame leaves a copy named trailers(Clone), the suffix that Instantiate adds, and
		// disables the zone.
		Touch ("OnTriggerStay", zone.transform);
		Assert.Equal ("Apply Brakes and switch off your Engine.", Instruction);
		Car.engineRunning = false;
		Touch ("OnTriggerStay", zone.transform);
		Engine.Frame ();
		GameObject copy = GameObject.Find ("trailers(Clone)");
		Assert.True (!At (Game.Player, 0).gameObject.activeSelf && copy != null && !zone.enabled && !Game.instruction.activeSelf);
		Assert.Empty (copy.transform.GetComponentsInChildren<WheelCollider> ());
		Assert.Empty (copy.transform.GetComponentsInChildren<RCC_Light> ());
		// The three lengths summing to 0 shows that all three kinds were removed from the copy.
		Assert.True (copy.transform.GetComponentsInChildren<RCC_TruckTrailer> ().Length + copy.transform.GetComponentsInChildren<Rigidbody> ().Length + copy.transform.GetComponentsInChildren<ConfigurableJoint> ().Length == 0);
	}

	[Fact]
	public void PumpRefuelsStoppedWithTheEngineOffAndAsksToSwitchItOff ()
	{
		Level (1, 0, 1);
		Game.fuel.fillAmount = 0.1f;
		// Fifty stays, each followed by a frame, raise the tank from 0.1 to 0.2, which is about
		// 0.002 per frame, and the RCC camera is off while refuelling.
		for (int i = 0; i < 50; i++)
		{
			Touch ("OnTriggerStay", Prop (0));
			Engine.Frame ();
		}
		Assert.Equal (0.2f, Game.fuel.fillAmount, 2);
		Assert.Equal ("Please wait! \nRefilling Fuel", Instruction);
		Assert.False (Game.rccCamera.GetComponent<RCC_Camera> ().enabled);
		Game.fuel.fillAmount = 1;
		Touch ("OnTriggerStay", Prop (0));
		Assert.Equal ("Tank's Full", Instruction);
		Assert.Equal (Color.cyan, Game.fuel.color);
		Car.engineRunning = true;
		Touch ("OnTriggerStay", Prop (0));
		Assert.Equal ("Please switch of your engine", Instruction);
		// The fuel image must sit three levels below Canvas.
		Assert.Same (Game.Canvas, Game.fuel.transform.parent.parent.parent);
		Car.speed = 5;
		// Once the car moves, the pump no longer shows an instruction.
		Touch ("OnTriggerStay", Prop (0));
		Assert.False (Game.instruction.activeSelf);
	}

	[Fact]
	public void SpikesBurstEachTyreOnce ()
	{
		Level (1, 0, 1);
		// Moving over Prop(1) shrinks every wheel collider under the player's child 2 to radius
		// 0.15, stops the car and plays the burst sound.
		Drive (Prop (1));
		Car.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 5);
		Engine.Frame ();
		Assert.All (Game.Player.transform.GetChild (2).GetComponentsInChildren<WheelCollider> (), w => Assert.Equal (0.15f, w.radius));
		Assert.True (Car.GetComponent<Rigidbody> ().velocity.z == 0 && Game.tyreBurst.isPlaying);
		// Nothing in the engine clears isPlaying, so it is reset by hand here. Staying on the
		// spikes must not play the burst a second time.
		Game.tyreBurst.isPlaying = false;
		Engine.Frame ();
		Assert.False (Game.tyreBurst.isPlaying);
	}

	[Fact]
	public void EachCrashCostsOneHitWithGraceAndNoneForNoColThenZeroFails ()
	{
		Level (1, 0, 1);
		// Two hits in a row cost a single hit (8 → 7), and after 1.6 seconds Prop(8) costs
		// nothing. Dropping from 1 to 0 fails the level within 0.6 seconds.
		Touch ("OnCollisionEnter", Prop (2));
		Touch ("OnCollisionEnter", Prop (2));
		Assert.Equal ("7", Game.HitsText.text);
		Engine.Run (1.6f);
		Touch ("OnCollisionEnter", Prop (8));
		Assert.Equal ("7", Game.HitsText.text);
		Game.HitsText.text = "1";
		Touch ("OnCollisionEnter", Prop (2));
		Engine.Run (0.6f);
		Assert.True (Game.HitsText.text == "0" && Game.failHudPanel.activeSelf && Car.GetComponent<Rigidbody> ().isKinematic);
	}

	[Theory]
	[InlineData (30, true)]
	[InlineData (31, false)]
	public void CrashOverThirtyKillsTheEngine (float speed, bool running)
	{
		Level (1, 0, 1);
		Game.EngineStart ();
		Car.engineRunning = true;
		Car.speed = speed;
		// At speed 30 the engine keeps running and the HUD stays; at 31 the crash switches the
		// engine off and the HUD with it.
		Touch ("OnCollisionEnter", Prop (8));
		Assert.Equal (running, Car.engineRunning && Game.hud.activeSelf && !Game.hudEssentials.activeSelf);
	}

	[Fact]
	public void HurdlesReactToACrash ()
	{
		Level (1, 0, 1);
		Touch ("OnCollisionEnter", Prop (2));
		Assert.Same (Game.criticalWarningSprite, Prop (2).GetComponentInChildren<SpriteRenderer> ().sprite);
		Touch ("OnCollisionEnter", Prop (3));
		Assert.Same (Game.animController, Get<Animator> (Prop (3).gameObject, 0).runtimeAnimatorController);
		Assert.True (Get<AudioSource> (Prop (3).gameObject, 0).isPlaying);
		Transform barrier = Prop (4).GetChild (0);
		// The barrier loses its tag, is thrown up at 5 on y, has its animator stopped, and is
		// destroyed about two seconds later. barrier == null then holds because Object's == treats
		// destroyed objects as null.
		Touch ("OnCollisionEnter", barrier);
		Assert.True (barrier.tag == "Untagged" && barrier.GetComponent<Rigidbody> ().velocity.y == 5 && !barrier.GetComponent<Animator> ().enabled);
		Touch ("OnCollisionEnter", Prop (5).GetChild (0));
		Assert.False (Prop (5).GetComponent<Animator> ().enabled);
		Engine.Run (2.1f);
		Assert.True (barrier == null);
	}

	[Fact]
	public void TriggersCarryRemoveAndDrown ()
	{
		Level (1, 0, 1);
		Transform lift = Prop (5).GetChild (0), civil = Prop (7);
		// Entering the lift parents the car to it and exiting unparents it. The civilian is
		// removed, and Prop(6) fails the level within 0.6 seconds.
		Touch ("OnTriggerEnter", lift);
		Assert.Same (lift, Car.transform.parent);
		Touch ("OnTriggerExit", lift);
		Assert.Null (Car.transform.parent);
		Touch ("OnTriggerEnter", civil);
		Touch ("OnTriggerEnter", Prop (6));
		Engine.Run (0.6f);
		Assert.True (civil == null && Game.failHudPanel.activeSelf && Car.GetComponent<Rigidbody> ().isKinematic);
	}

	[Fact]
	public void SpeedGoalPlaysOnceAndTopSpeedIsKept ()
	{
		Level (1, 0, 1);
		Car.speed = 35;
		Engine.Run (0.5f);
		Car.speed = 20;
		Engine.Run (0.5f);
		// Speed 35 and then 20 must fire the HUD animator's play trigger exactly once and keep 35
		// as the top speed.
		Assert.Equal (new[] { "play" }, Get<Animator> (Game.hud, 2).triggers);
		Assert.True (!Game.isAchievement && Game.speed_points == 35);
	}

	/// <summary>
	/// Sets the three grade inputs; hits go in through the HUD text, so they are given as a string.
	/// </summary>
	static void Finish (float parking, float speed, string hits)
	{
		Game.parking_points = parking;
		Game.speed_points = speed;
		Game.HitsText.text = hits;
	}

	[Fact]
	public void CompleteShowsScoresGradeBestTimeAndPaysTheFirstClear ()
	{
		Level (1, 0, 2);
		Finish (1, 24, "8");
		Game.totalTime = 125;
		Game.LevelCompleted ();
		// With parking 1, speed 24 and 8 hits, the sub-scores are 9.0, 8.0 and 10.0, which average
		// to 90 percent and give A++. The best time of 125 seconds shows as 2:5, without the
		// timer's padding. The first clear pays 2900, sets level1 to 2 and saves the grade and
		// percentage under keys ending 12.
		Assert.Equal ("2:5 COMPLETE 9.0 8.0 10.0 A++ 2900", Game.best_time_text.text + " " + Game.Achievement_text.text + " " + Game.precision_text.text + " " + Game.speed_text.text + " " + Game.Damage_text.text + " " + Game.grade_text.text + " " + Game.coin.text);
		Assert.Equal ("2900 2 A++ 90", Game.total.text + " " + PlayerPrefs.GetInt ("level1") + " " + PlayerPrefs.GetString ("grade12") + " " + PlayerPrefs.GetFloat ("percentage12"));
		Assert.True (Game.completeHudPanel.activeSelf && !Game.hud.activeSelf);
		Game.completeHudPanel.SetActive (false);
		Game.totalTime = 65;
		Game.LevelCompleted ();
		// A faster 65 seconds replaces the best time, and the all-zero grade afterwards must not
		// lower the saved 90.
		Assert.Equal ("1:5", Game.best_time_text.text);
		Finish (10, 0, "0");
		Game.calculateGrade ();
		Assert.Equal (90, PlayerPrefs.GetFloat ("percentage12"));
	}

	[Theory]
	[InlineData (1, 2900)]
	[InlineData (2, 1400)]
	public void AReplayPaysAboutHalf (int reached, int coins)
	{
		// level1 is preset through the last argument: with 1, level 2 is a first clear paying
		// 2900; with 2, it is a replay paying 1400.
		Level (1, 0, 2, 0.1f, () => PlayerPrefs.SetInt ("level1", reached));
		Finish (1, 24, "8");
		Game.LevelCompleted ();
		Assert.Equal (coins, PlayerPrefs.GetInt ("coins"));
	}

	[Theory]
	[InlineData (0, 30, "8", "ULTIMATE")]
	[InlineData (1, 30, "6", "A++")]
	[InlineData (2, 21, "8", "A")]
	[InlineData (3, 15, "8", "B+")]
	[InlineData (4, 12, "8", "B")]
	[InlineData (5, 12, "8", "C+")]
	[InlineData (10, 0, "4", "C")]
	public void GradeBandsFollowTheMeanOfThreePercentages (float parking, float speed, string hits, string grade)
	{
		Level (1, 0, 1, 0.1f);
		Finish (parking, speed, hits);
		// The cases fit sub-scores of 10 − parking, speed / 3 and hits × 1.25, averaged into a
		// percentage. For example, 2, 21 and 8 give 8, 7 and 10, a mean of 83.3 and grade A.
		// Likewise 3, 15, 8 gives 73.3 (B+), 5, 12, 8 gives 63.3 (C+), and 10, 0, 4 gives 16.7
		// (C).
		Assert.Equal (grade, Game.calculateGrade ());
	}

	[Fact]
	public void FailShowsThePanelOnceAndItsAdsAfterTwoAndAHalfSeconds ()
	{
		Level (1, 0, 1);
		Game.LevelFail ();
		Game.LevelFail ();
		// Although LevelFail is called twice, the run's log must hold the ad: fail line exactly
		// once.
		string log = Log (() => Engine.Run (3.1f));
		Assert.True (Game.failHudPanel.activeSelf && !Game.hud.activeSelf && !Game.hudEssentials.activeSelf);
		Assert.Single (log.Split ('\n'), l => l == "ad: fail");
	}

	[Fact]
	public void PauseTogglesAndFreezesTimeAfterTheAdButNotOnAResult ()
	{
		Level (1, 0, 1);
		Game.LevelPause ();
		Assert.True (Game.pauseHudPanel.activeSelf && !Game.hud.activeSelf);
		Engine.Run (0.6f);
		// Time freezes only after a delay shorter than 0.6 seconds. Pausing and resuming within
		// that delay leaves timeScale at 1, and while the complete panel is up a pause is ignored.
		Assert.Equal (0, Time.timeScale);
		Game.LevelPause ();
		Assert.True (Time.timeScale == 1 && !Game.pauseHudPanel.activeSelf && Game.hud.activeSelf);
		Game.LevelPause ();
		Game.LevelPause ();
		Engine.Run (0.6f);
		Assert.Equal (1, Time.timeScale);
		Game.completeHudPanel.SetActive (true);
		Game.LevelPause ();
		Assert.False (Game.pauseHudPanel.activeSelf);
	}

	[Fact]
	public void RewardsGiveAHitOrFuelWhenPausedElseDoubleTheCoins ()
	{
		Level (1, 0, 1);
		Game.Reward ();
		// Outside a pause, Reward shows both reward panels.
		Assert.True (Game.rewardPanel[0].activeSelf && Game.rewardPanel[1].activeSelf);
		Game.LevelPause ();
		Engine.Run (0.6f);
		Game.Reward (true);
		Engine.Frame ();
		Game.fuel.fillAmount = 0.5f;
		Game.Reward (false);
		// While paused, true gives back a hit (8 → 9) and false adds a quarter tank (0.5 → 0.75).
		Assert.True (Game.HitsText.text == "9" && Game.fuel.fillAmount == 0.75f && !Game.rewardPanel[0].activeSelf);
		Engine.Frame ();
		Game.LevelPause ();
		Finish (0, 30, "8");
		Game.LevelCompleted ();
		Game.Reward (false);
		// After a completion at 100 percent, a reward brings both the coin text and the saved
		// coins to 4000 and hides the rewarded button.
		Assert.Equal ("4000 4000", Game.coin.text + " " + PlayerPrefs.GetInt ("coins"));
		Assert.False (Game.RewardedButton.activeSelf);
		Game.disable ();
		// disable locks the reward button for about two seconds.
		Assert.False (Game.reward.interactable);
		Engine.Run (2.1f);
		Assert.True (Game.reward.interactable);
	}

	[Fact]
	public void RoutePreviewShowsTheRouteAndGivesTheHudBackByEngineState ()
	{
		Level (1, 0, 1);
		Game.MapIndication (true);
		// camHelp is private, so reflection reads it.
		Transform view = (Transform)typeof (gameManager).GetField ("camHelp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (Game);
		float far = Vector3.Distance (view.position, Route.GetChild (0).position);
		Assert.True (gameManager.isShowingPath && view.GetComponent<Camera> ().depth == 10 && !Game.hud.activeSelf && !Game.hudEssentials.activeSelf);
		Assert.True (Car.GetComponent<Rigidbody> ().isKinematic && !Game.closeMapButton.activeSelf);
		// For two seconds, the preview keeps the close button hidden and the car frozen while
		// moving the view toward the first route piece.
		Engine.Run (2.1f);
		Assert.True (Game.closeMapButton.activeSelf && !Car.GetComponent<Rigidbody> ().isKinematic);
		Assert.True (Vector3.Distance (view.position, Route.GetChild (0).position) < far);
		Car.engineRunning = true;
		// Closing with the engine running must destroy the view and bring back the HUD, not the
		// essentials bar.
		Game.MapIndication (false);
		Engine.Frame ();
		Assert.True (view == null && Game.hud.activeSelf && !Game.hudEssentials.activeSelf && !Game.closeMapButton.activeSelf);
	}

	[Fact]
	public void RestartHomeAndNext ()
	{
		Level (1, 0, 1);
		gameManager first = Game;
		Game.Restart ();
		Engine.Run (0.1f);
		// first == null holds because Object's == treats the destroyed old manager as null. Build
		// index 2 is the level scene, the menu scene is named menu, and next goes to build index 1
		// with level selection open.
		Assert.True (Application.loadedLevel == 2 && first == null && Game != null);
		Game.home ();
		Engine.Run (0.1f);
		Assert.Equal ("menu", Application.loadedLevelName);
		Application.LoadLevel (2);
		Engine.Run (0.1f);
		Game.next ();
		Engine.Run (0.1f);
		Assert.True (Application.loadedLevel == 1 && MainMenu.instance.LevelSelectionPanel.activeSelf);
	}

	[Fact]
	public void MarkersFaceAndFollow ()
	{
		Level (1, 0, 1);
		// One frame updates the markers. Prop(9) faces the RCC camera, Prop(2)'s child faces the
		// car camera, and Prop(11) follows the car. Prop(11)'s child looks toward Prop(10) with
		// the look direction's y replaced by −90.
		Engine.Frame ();
		Faces (Prop (9), Game.rccCamera.transform);
		Faces (Prop (2).GetChild (0), Game.CarCamera.transform);
		Assert.Equal (Car.transform.position, Prop (11).position);
		Vector3 to = Prop (10).position - Prop (11).GetChild (0).position;
		Assert.Equal (Quaternion.LookRotation (new Vector3 (to.x, -90, to.z)), Prop (11).GetChild (0).rotation);
		SpriteRenderer warning = Get<SpriteRenderer> (Prop (2).gameObject, 0);
		// The warning sprite fades with distance: at 2.1 units its alpha is above 0.5, and at 4.6
		// units it must fall below half of that.
		Car.transform.position = Prop (2).position + new Vector3 (2.1f, 0, 0);
		Engine.Run (0.5f);
		float shown = warning.color.a;
		Car.transform.position = Prop (2).position + new Vector3 (4.6f, 0, 0);
		Engine.Run (0.5f);
		Assert.True (shown > 0.5f && warning.color.a < shown / 2);
	}
}

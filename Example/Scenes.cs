/*
 * Builds, for each build index, the object tree and serialized field values that the game scripts
 * expect a loaded scene to hold. It registers those builders with Engine so that Engine.Frame can
 * run one when a level loads. Obj, Add, Box and Set are the low-level helpers, while Tile, Car,
 * Bay and Route build the subtrees that repeat. Scripts and Program reach objects by child index,
 * so the creation order under each parent is part of the contract: inserting or moving a child
 * shifts every later index. Builders only assign fields, and Awake, OnEnable and Start come later
 * from Engine.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects and serialized fields in the state the scene would hold them, in
/// the order the scripts index children. Art is a blank placeholder. Build index 0 is the start
/// scene, 1 the menu, 2 a level.
/// </summary>
public static class Scenes
{
	public static readonly string[] carNames = { "Hatchback", "Sedan", "Coupe", "Pickup", "SUV", "Van", "Truck", "Bus" };
	/// <summary>
	/// prices keeps one entry per name in carNames order; Menu hands it to the menu as priceIndex
	/// beside the car children made from carNames.
	/// </summary>
	public static readonly int[] prices = { 0, 250, 2000, 3000, 4000, 5000, 0, 8000 };

	public static void Register ()
	{
		// The order of these calls fixes the build index Engine.Load looks up: start is 0, menu 1,
		// level 2. Register must run before the first load, or scenes[level] throws on the empty
		// list.
		Engine.scenes.Add (("start", StartScene));
		Engine.scenes.Add (("menu", Menu));
		Engine.scenes.Add (("level", Level));
		Resources.assets["checkPoint"] = new AudioClip { name = "checkPoint" };
	}

	static GameObject Obj (string name, Transform parent = null, bool active = true)
	{
		// No Awake or OnEnable runs while a scene is built, because Engine.Load sets its loading
		// flag around the builder. Afterwards Load activates each new active root and walks only
		// children whose own flag is active, so scripts on objects created with active false stay
		// unawoken.
		GameObject g = new GameObject ();
		g.name = name;
		g.transform.parent = parent;
		g.SetActive (active);
		return g;
	}

	static T Add<T> (string name, Transform parent, bool active = true) where T : Component, new()
	{
		return Obj (name, parent, active).AddComponent<T> ();
	}

	/// <summary>A trigger or solid box with a tag, as a scene's collider.</summary>
	static Collider Box (string tag, Transform parent, Vector3 position, Vector3 size)
	{
		// The object is named after its tag. position is world space, and the Transform setter
		// turns it into an offset from the parent, so passing the parent's own position, as Route
		// does for gates, puts the box on it.
		Collider c = Add<Collider> (tag, parent);
		c.tag = tag;
		c.size = size;
		c.transform.position = position;
		return c;
	}

	/// <summary>Sets a serialized field, private or public, as the scene file would.</summary>
	static void Set (object target, string field, object value)
	{
		// GetField with these flags finds fields declared on the script's own class, but not
		// private fields of its base classes. When the name does not match, GetField returns null
		// and SetValue throws NullReferenceException, so renaming a field in a script breaks that
		// scene's build.
		target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue (target, value);
	}

	static void StartScene ()
	{
		// The ads objects are made only when no AdsManager.Instance exists, so loading build index
		// 0 again does not add a second set.
		if (AdsManager.Instance == null)
		{
			GameObject ads = Obj ("Ads");
			ads.AddComponent<AdsManager> ().rewardedVideoID = "rewarded-video";
			ads.AddComponent<RewardedVideo_Admob> ();
			Add<Text> ("info", ads.transform);
		}
		// The start scene holds nothing but the ads objects and asks for the menu, build index 1,
		// straight away.
		Application.LoadLevel (1);
	}

	static void Menu ()
	{
		GameObject camera = Obj ("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		camera.AddComponent<Animator> ();

		MainMenu menu = Obj ("MainMenu").AddComponent<MainMenu> ();
		Transform canvas = Obj ("Canvas").transform;
		canvas.gameObject.AddComponent<Animator> ();

		menu.MainMenuPanel = Obj ("MainMenuPanel", canvas);
		// Nine children in index order: button0 to button7 active, then deals at index 8, created
		// inactive.
		for (int i = 0; i < 9; i++) Obj (i == 8 ? "deals" : "button" + i, menu.MainMenuPanel.transform, i < 8);

		menu.LevelSelectionPanel = Obj ("LevelSelectionPanel", canvas, false);
		// The grid sits two levels down, both inactive: panel child 0 is levels, and its child 0
		// is grid. Each tile gets a percentage Text after Tile's face and state, at index 2.
		// Program's path 0, 0, 0, 1, 2 reads level 1's grade: levels, grid, level1, state, grade.
		Transform grid = Obj ("grid", Obj ("levels", menu.LevelSelectionPanel.transform, false).transform, false).transform;
		for (int i = 0; i < 6; i++) Add<Text> ("percentage", Tile ("level" + (i + 1), grid));
		// Briefing is panel child 1, with head at 0, goals at 1 and locked at 2. Program's path 1,
		// 1, 1, 1 goes briefing, goals, goal, goal Text, and 1, 0, 0, 0 goes briefing, head, face,
		// number.
		Transform briefing = Obj ("briefing", menu.LevelSelectionPanel.transform, false).transform;
		Tile ("head", briefing);
		Transform goals = Obj ("goals", briefing).transform;
		Transform time = Obj ("time", goals).transform;
		Obj ("icon", time);
		Add<Text> ("bestTime", time);
		Transform goal = Obj ("goal", goals).transform;
		Obj ("icon", goal);
		Add<Text> ("goal", goal);
		Obj ("locked", briefing, false);
		// Modes is panel child 2: mode0 to mode3 sit at indices 0 to 3, then modeLocked, inactive,
		// at 4.
		Transform modes = Obj ("modes", menu.LevelSelectionPanel.transform).transform;
		for (int i = 0; i < 4; i++) Obj ("mode" + i, modes);
		Obj ("modeLocked", modes, false);

		menu.QuitPanel = Obj ("QuitPanel", canvas, false);
		menu.garagePanel = Obj ("garagePanel", canvas, false);
		Obj ("select", menu.garagePanel.transform);
		// The enter Text is garagePanel child 1, after select, and holds the coins Text as its
		// child 0, which Program reads with path 1, 0.
		Add<Text> ("coins", Add<Text> ("enter", menu.garagePanel.transform).transform);
		menu.loadingPanel = Obj ("loadingPanel", canvas, false);
		Obj ("background", menu.loadingPanel.transform);
		Add<Text> ("hint", menu.loadingPanel.transform);
		// Board leads to board, then frame, then labels, whose children are price at 0 and name at
		// 1; notEnoughCoins, inactive, follows frame under board.
		menu.Board = Obj ("Board", canvas, false);
		Transform board = Obj ("board", menu.Board.transform).transform;
		Transform labels = Obj ("labels", Obj ("frame", board).transform).transform;
		Add<Text> ("price", labels);
		Add<Text> ("name", labels);
		Obj ("notEnoughCoins", board, false);
		menu.LicenceUI = Obj ("LicenceUI", canvas, false);
		Transform field = Obj ("field", Obj ("form", menu.LicenceUI.transform).transform).transform;
		Obj ("placeholder", field);
		Add<Text> ("name", field).text = "Player";
		menu.sound = Add<Image> ("sound", canvas);
		menu.musicOnOff = new[] { new Sprite { name = "musicOn" }, new Sprite { name = "musicOff" } };
		menu.reward = Add<Button> ("reward", canvas);
		menu.CarNameText = new[] { Add<Text> ("carName", canvas), Add<Text> ("boardCarName", canvas) };
		menu.indicator = Obj ("indicator", canvas);
		menu.LoadingText = new[] { "Park slowly", "Watch the fuel", "Mind the hits" };

		menu.cars = Obj ("cars");
		// One inactive child per name in carNames order, so child i is car i.
		foreach (string name in carNames) Obj (name, menu.cars.transform, false);
		menu.priceIndex = prices;

		menu.RCCCamera = Obj ("RCCCamera");
		Obj ("camera", Add<Animator> ("pivot", menu.RCCCamera.transform).transform).AddComponent<Camera> ();
		menu.RCCCamera.transform.position = new Vector3 (0, 3, -8);

		// The driving-licence test: its panels, the car, a gate and the finish bay.
		menu.Licence = Obj ("Licence");
		Transform panels = Obj ("panels", menu.Licence.transform).transform;
		Obj ("drive", panels, false);
		Obj ("engineStart", panels);
		// A car without trailers still has children trailers, stop and wheels in that order, so
		// GetChild(2) is the wheels holder handed to the licence script.
		GameObject car = Car ("LicenceCar", menu.Licence.transform, false);
		physicsLicence licence = car.AddComponent<physicsLicence> ();
		licence.wheel_colliders = car.transform.GetChild (2);
		Transform course = Obj ("course", menu.Licence.transform).transform;
		// The gate's box, tagged notFinish, stands at z = 20, halfway to the finish bay at z = 40;
		// passed follows gate under course, inactive.
		Box ("notFinish", Obj ("gate", course).transform, new Vector3 (0, 0, 20), new Vector3 (6, 4, 1));
		Obj ("passed", course, false);
		Bay ("Finish", course, new Vector3 (0, 0, 40));
		GameObject warning = Obj ("warning", menu.Licence.transform);
		warning.transform.position = new Vector3 (0, 1, 5);
		warning.AddComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0);
		// The warning starts fully transparent. Its player field, filled through Set whether
		// public or not, points at the licence car.
		Set (warning.AddComponent<spriteLookAtPlayer> (), "player", car);
	}

	/// <summary>A level's face (number and fill) and state (lock, reached mark, grade), as the grid and the briefing show it.</summary>
	static Transform Tile (string name, Transform parent)
	{
		// Index order is face at 0 (number Text at 0, fill Image at 1) and state at 1 (lock at 0,
		// reached at 1, grade Text at 2); reached and grade start inactive. Callers may append
		// further children, as Menu appends percentage at index 2.
		Transform tile = Obj (name, parent).transform;
		Transform face = Obj ("face", tile).transform;
		Add<Text> ("number", face);
		Add<Image> ("fill", face);
		Transform state = Obj ("state", tile).transform;
		Obj ("lock", state);
		Obj ("reached", state, false);
		Add<Text> ("grade", state, false);
		return tile;
	}

	/// <summary>A car: body box tagged Player, held kinematic, with trailers, a stop marker and four wheels.</summary>
	static GameObject Car (string name, Transform parent, bool trailers)
	{
		GameObject car = Obj (name, parent);
		car.tag = "Player";
		car.AddComponent<Collider> ().size = new Vector3 (2, 1.2f, 4.4f);
		car.AddComponent<Rigidbody> ().isKinematic = true;
		car.AddComponent<RCC_CarControllerV3> ();
		// The trailers holder is created even when empty, so stop stays child 1 and wheels child 2
		// whatever the trailers flag is.
		Transform holder = Obj ("trailers", car.transform).transform;
		if (trailers)
		{
			holder.gameObject.AddComponent<RCC_TruckTrailer> ();
			holder.gameObject.AddComponent<Rigidbody> ();
			holder.gameObject.AddComponent<ConfigurableJoint> ();
			// Four inactive trailers. Each holds a cargo holder of four inactive pieces at index
			// 0, a wheel at 1 and a light at 2.
			for (int t = 0; t < 4; t++)
			{
				GameObject trailer = Obj ("trailer" + t, holder, false);
				Transform cargo = Obj ("cargo", trailer.transform).transform;
				for (int c = 0; c < 4; c++) Obj ("cargo" + c, cargo, false);
				Add<WheelCollider> ("wheel", trailer.transform);
				Add<RCC_Light> ("light", trailer.transform);
				// Position is given in world space after parenting. Cars are built at the origin,
				// so each trailer lands 6 units behind the car.
				trailer.transform.position = new Vector3 (0, 0, -6);
			}
		}
		Obj ("stop", car.transform, false);
		Transform wheels = Obj ("wheels", car.transform).transform;
		// Wheel order is front-left, front-right, rear-left, rear-right, taking +z as forward and
		// +x as right. These world positions equal local ones because the car still sits at the
		// origin.
		foreach (Vector3 at in new[] { new Vector3 (-0.8f, 0.3f, 1.3f), new Vector3 (0.8f, 0.3f, 1.3f), new Vector3 (-0.8f, 0.3f, -1.3f), new Vector3 (0.8f, 0.3f, -1.3f) })
		{
			WheelCollider wheel = Add<WheelCollider> ("wheel", wheels);
			wheel.radius = 0.3f;
			wheel.transform.position = at;
		}
		return car;
	}

	/// <summary>A parking bay: the marking, whose material shows the state, over a box with the bay's tag.</summary>
	static GameObject Bay (string tag, Transform parent, Vector3 position, bool active = true)
	{
		// The name is finish for the Finish tag and bay for any other tag. The box child carries
		// the tag itself and is 4 by 1 by 6 at the bay's own position.
		GameObject bay = Obj (tag == "Finish" ? "finish" : "bay", parent, active);
		bay.AddComponent<MeshRenderer> ();
		bay.transform.position = position;
		Box (tag, bay.transform, position, new Vector3 (4, 1, 6));
		return bay;
	}

	static void Level ()
	{
		gameManager game = Obj ("GameManager").AddComponent<gameManager> ();
		game.speed = 1;
		game.finishBeforeMat = new Material { name = "before" };
		game.finishAfterMat = new Material { name = "after" };
		game.AftercollideMaterial = new Material { name = "collided" };
		game.LightWarningSprite = new Sprite { name = "light" };
		game.criticalWarningSprite = new Sprite { name = "critical" };
		game.animController = new RuntimeAnimatorController { name = "alarm" };
		game.carAlarm = new AudioClip { name = "alarm" };
		game.aud = game.gameObject.AddComponent<AudioSource> ();
		game.tyreBurst = Add<AudioSource> ("tyreBurst", game.transform);
		game.TyreBurstParticle = Add<ParticleSystem> ("tyreBurstParticle", game.transform);

		game.Canvas = Obj ("Canvas").transform;
		game.CanvasAnimator = game.Canvas.gameObject.AddComponent<Animator> ();
		// hud is created inactive. Its child 0 is parking, whose icons take indices 0 to 2, so
		// score is child 3, matching the path Program reads.
		Transform hud = Obj ("hud", game.Canvas, false).transform;
		Transform parking = Add<Animator> ("parking", hud).transform;
		for (int i = 0; i < 3; i++) Obj ("icon" + i, parking);
		Add<Text> ("score", parking);
		game.fuel = Add<Image> ("fuel", Obj ("bar", Obj ("frame", Obj ("fuelGauge", hud).transform).transform).transform);
		Add<Animator> ("achievement", hud);
		game.timerText = Add<Text> ("timer", hud);
		game.HitsText = Add<Text> ("hits", hud);
		game.Northlayer = Obj ("north", hud).AddComponent<RectTransform> ();
		game.MissionLayer = Obj ("mission", hud).AddComponent<RectTransform> ();
		// Only the first camera button starts active.
		game.cameraButtons = new[] { Obj ("view0", hud), Obj ("view1", hud, false), Obj ("view2", hud, false) };
		Transform essentials = Obj ("hudEssentials", game.Canvas).transform;
		Obj ("brake", essentials);
		Obj ("map", essentials);
		Add<Image> ("ignition", essentials).gameObject.AddComponent<RCC_UIDashboardButton> ();
		game.completeHudPanel = Obj ("complete", game.Canvas, false);
		game.precision_text = Add<Text> ("precision", game.completeHudPanel.transform);
		game.speed_text = Add<Text> ("speed", game.completeHudPanel.transform);
		game.Damage_text = Add<Text> ("damage", game.completeHudPanel.transform);
		game.grade_text = Add<Text> ("grade", game.completeHudPanel.transform);
		game.best_time_text = Add<Text> ("bestTime", game.completeHudPanel.transform);
		game.Achievement_text = Add<Text> ("achievement", game.completeHudPanel.transform);
		game.coin = Add<Text> ("coin", game.completeHudPanel.transform);
		game.total = Add<Text> ("total", game.completeHudPanel.transform);
		game.failHudPanel = Obj ("fail", game.Canvas, false);
		game.pauseHudPanel = Obj ("pause", game.Canvas, false);
		game.RewardHudPanel = Obj ("reward", game.Canvas, false);
		game.rewardPanel = new[] { Obj ("rewardOffer", game.Canvas, false), Obj ("rewardShade", game.Canvas, false) };
		game.RewardedButton = Obj ("rewardedButton", game.Canvas, false);
		game.reward = game.RewardedButton.AddComponent<Button> ();
		game.closeMapButton = Obj ("closeMap", game.Canvas, false);
		game.ParkingImageGameobject = Obj ("hold", game.Canvas, false);
		// The hold bar is child 0 of frame, which is child 0 of hold, and starts empty at
		// fillAmount 0.
		Add<Image> ("bar", Obj ("frame", game.ParkingImageGameobject.transform).transform).fillAmount = 0;
		game.parking_tutorial_UI = Obj ("parkingTutorial", game.Canvas, false);
		game.instruction = Obj ("instruction", game.Canvas, false);
		Add<Text> ("text", Obj ("frame", game.instruction.transform).transform);
		game.InstructionPanel = Obj ("instructions", game.Canvas, false);
		Add<Animator> ("hand", game.InstructionPanel.transform);
		Add<Text> ("text", Obj ("frame", game.InstructionPanel.transform).transform);
		game.CamerasSwitcher = Obj ("camerasSwitcher", game.Canvas);
		game.indicator = Obj ("indicator", game.Canvas);

		game.rccCamera = Obj ("RCCCamera");
		game.rccCamera.AddComponent<RCC_Camera> ();
		Obj ("camera", Obj ("pivot", game.rccCamera.transform).transform).AddComponent<Camera> ();
		game.rccCamera.transform.position = new Vector3 (0, 3, -8);

		// One car for each mode and car index; gameManager switches on the chosen one.
		game.Player = Obj ("Player");
		// Four modes times eight names gives 32 cars, all switched off; only modes 1 and 2 get
		// trailers. Child i of each mode container is carNames[i].
		for (int mode = 0; mode < 4; mode++)
		{
			Transform cars = Obj ("mode" + mode, game.Player.transform).transform;
			foreach (string name in carNames)
			{
				GameObject car = Car (name, cars, mode == 1 || mode == 2);
				physicsController physics = car.AddComponent<physicsController> ();
				// Child 2 is the wheels holder, as Car builds it. The flat-tyre radius, 0.15, is
				// half of the 0.3 wheel radius Car sets.
				physics.wheel_colliders = car.transform.GetChild (2);
				Set (physics, "flat_tyre_radius", 0.15f);
				car.SetActive (false);
			}
		}
		game.finishTrack = Obj ("finishTrack");
		game.finishTrack.AddComponent<MeshRenderer> ();

		// Each mode's six levels: a spawn that holds the route, an intro camera and its trigger.
		game.levels = Obj ("Levels");
		for (int mode = 0; mode < 4; mode++)
		{
			Transform levels = Obj ("mode" + mode, game.levels.transform).transform;
			for (int level = 1; level <= 6; level++)
			{
				// Each level object starts inactive and holds spawn at index 0, introCamera at 1
				// and the camAngle box at 2. In mode 0 the route steps sit under a route child of
				// spawn; in other modes they sit directly under spawn.
				Transform spawn = Obj ("spawn", Obj ("level" + level, levels, false).transform).transform;
				Route (mode, mode == 0 ? Obj ("route", spawn).transform : spawn);
				GameObject intro = Obj ("introCamera", spawn.parent);
				intro.AddComponent<Camera> ();
				intro.transform.position = new Vector3 (10, 8, -10);
				Box ("camAngle", spawn.parent, new Vector3 (0, 0, 3), new Vector3 (6, 4, 1));
				// The level is moved only after its children were placed relative to the origin,
				// and moving the parent carries them along. Mode 1, level 3 lands at (200, 0,
				// 600), so its finish bay, built at z = 60, ends at (200, 0, 660).
				spawn.parent.position = new Vector3 (200 * mode, 0, 200 * level);
			}
		}

		// Props met on the road: a pump, spikes, hurdles, a barrier, water, a pedestrian.
		Transform props = Obj ("props").transform;
		Box ("fuel", props, new Vector3 (30, 0, 0), new Vector3 (6, 3, 6));
		// The pump box is props child 0, which is why GetChild(0) reaches it here; pumpView sits
		// at (34, 3, 0), beside and above the box at (30, 0, 0).
		Obj ("pumpView", props.GetChild (0)).transform.position = new Vector3 (34, 3, 0);
		Box ("spikes", props, new Vector3 (-30, 0, 0), new Vector3 (4, 0.5f, 4));
		Collider hurdle = Box ("hurdle", props, new Vector3 (-30, 0, 20), new Vector3 (1, 1, 1));
		SpriteRenderer warning = Add<SpriteRenderer> ("warning", hurdle.transform);
		warning.color = new Color (1, 1, 1, 0);
		// The warning sits 0.75 above the hurdle's centre and starts fully transparent.
		warning.transform.position = hurdle.transform.position + new Vector3 (0, 0.75f, 0);
		warning.gameObject.AddComponent<spriteLookAtPlayer> ();
		Collider parked = Box ("vehicleHurdle", props, new Vector3 (-30, 0, 40), new Vector3 (2, 1.2f, 4.4f));
		Obj ("body", parked.transform);
		// The barrier's box is tagged movableHurdle and carries its own Animator. The lift holds
		// its Animator on the parent, with a second movableHurdle box beneath it.
		Box ("movableHurdle", Obj ("Barrier", props).transform, new Vector3 (-30, 0, 60), new Vector3 (4, 1, 0.5f)).gameObject.AddComponent<Animator> ();
		GameObject lift = Obj ("lift", props);
		lift.AddComponent<Animator> ();
		Box ("movableHurdle", lift.transform, new Vector3 (-30, 0, 80), new Vector3 (4, 0.5f, 4));
		Box ("water", props, new Vector3 (60, 0, 0), new Vector3 (10, 1, 10));
		Box ("civil", props, new Vector3 (60, 0, 20), new Vector3 (1, 2, 1));
		Box ("noCol", props, new Vector3 (60, 0, 40), new Vector3 (1, 1, 1));
		Add<lookAtPlayer> ("marker", props).transform.position = new Vector3 (0, 5, 20);
		Transform target = Obj ("target", props).transform;
		target.position = new Vector3 (0, 0, 100);
		GameObject arrow = Obj ("arrow", Obj ("map", props).transform);
		arrow.AddComponent<RectTransform> ().position = new Vector3 (0, 0, 1);
		// The arrow's mapIndicator is given the target at z = 100.
		arrow.AddComponent<mapIndicator> ().lookat = target;
	}

	/// <summary>
	/// The steps of a route, the first shown and the finish bay always there: mode 0 three gates,
	/// mode 1 a checkpoint, a trailer to pick up and a bay, mode 2 a trailer to hook up and a
	/// bay to drop the cargo, mode 3 a bus stop.
	/// </summary>
	static void Route (int mode, Transform route)
	{
		// Mode 0 gates stand at z = 15, 25 and 35. The middle one is created inactive, and only
		// the third is tagged LnotFinish.
		if (mode == 0)
		{
			string[] gates = { "notFinish", "notFinish", "LnotFinish" };
			for (int i = 0; i < 3; i++)
			{
				GameObject gate = Obj ("gate", route, i != 1);
				gate.AddComponent<MeshRenderer> ();
				gate.transform.position = new Vector3 (0, 0, 15 + 10 * i);
				Box (gates[i], gate.transform, gate.transform.position, new Vector3 (6, 4, 1));
			}
		}
		else if (mode == 1)
		{
			// Mode 1 steps in child order: checkpoint box at z = 15, inactive trailer at 30,
			// inactive bay at 45.
			Box ("checkPoint", route, new Vector3 (0, 0, 15), new Vector3 (6, 4, 1));
			Transform trailer = Obj ("trailer", route, false).transform;
			trailer.position = new Vector3 (0, 0, 30);
			Box ("trailer", trailer, trailer.position, new Vector3 (3, 3, 8));
			Bay ("notFinish", route, new Vector3 (0, 0, 45), false);
		}
		else if (mode == 2)
		{
			// In mode 2 the trailer step is active from the start. Its model holds a cargo holder
			// of four inactive pieces, followed by the trailer box.
			Transform step = Obj ("trailer", route).transform;
			step.position = new Vector3 (0, 0, 15);
			Transform model = Obj ("model", step).transform;
			Transform cargo = Obj ("cargo", model).transform;
			for (int c = 0; c < 4; c++) Obj ("cargo" + c, cargo, false);
			Box ("trailer", model, step.position, new Vector3 (3, 3, 2));
			Bay ("notFinish", route, new Vector3 (0, 0, 45), false);
		}
		else
		{
			// Mode 3 puts an active bay under a shelter child of the stop, both at z = 30.
			Transform stop = Obj ("stop", route).transform;
			stop.position = new Vector3 (0, 0, 30);
			Bay ("notFinish", Obj ("shelter", stop).transform, stop.position);
		}
		// Added last in every mode, so the route's last child is always the Finish bay at z = 60.
		Bay ("Finish", route, new Vector3 (0, 0, 60));
	}
}

// The start: does the engine's part. Builds levels 0, 2 and 3 in code (no art), wires their fields,
// runs frames at 50 a second and passes the typed commands in as input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Player {
	public static void Main(string[] args) {
		// With no arguments the game runs as desktop at 960x640. A size such as 1024x768 is split
		// on x into width and height.
		string platform = args.Length > 0 ? args[0] : "desktop";
		string[] size = (args.Length > 1 ? args[1] : "960x640").Split('x');
		// Any other platform word prints the usage and returns before Start, so no prefs file is
		// read or written.
		if (platform != "desktop" && platform != "android" && platform != "iphone") {
			Console.WriteLine("usage: Player [desktop|android|iphone] [WIDTHxHEIGHT]");
			return;
		}
		// Reads prefs from PlayerPrefs.txt in the working directory if it exists, then runs
		// commands from standard input until Host.quit is set or input ends.
		Start(platform, int.Parse(size[0]), int.Parse(size[1]), "PlayerPrefs.txt");
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null) Run(line);
		// Writes every pref back in the form Start reads. An int value gets the word int and any
		// other value gets float, both in invariant culture, so 0.3 stays 0.3 whatever the locale.
		File.WriteAllLines("PlayerPrefs.txt", PlayerPrefs.all.Select(p => p.Key + " " + (p.Value is int ? "int " : "float ") + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
	}

	// Unity keeps the prefs between starts: Main keeps them in a file, one `KEY int|float VALUE` a line.
	public static void Start(string platform, int width = 960, int height = 640, string prefsFile = null) {
		// Runs before the prefs file is read, the levels are registered and the screen is sized,
		// so all of those are set after it.
		Host.Reset();
		// Each line splits on single spaces into key, type word and value, as in `_kSfxVolume
		// float 0.3`. A type word other than int reads the value as a float.
		if (prefsFile != null && File.Exists(prefsFile))
			foreach (string[] p in File.ReadAllLines(prefsFile).Select(l => l.Split(' ')))
				if (p[1] == "int") PlayerPrefs.SetInt(p[0], int.Parse(p[2], CultureInfo.InvariantCulture));
				else PlayerPrefs.SetFloat(p[0], Number(p[2]));
		// Host.Load with 0, 2 or 3 builds that level with the method named here. No builder is set
		// for level 1.
		Host.levels[0] = First;
		Host.levels[2] = Menu;
		Host.levels[3] = Ride;
		// Set before level 0 loads, so its scripts see the chosen size; RuleTests expects width
		// 480 to pick the SD atlas and 1024 the iPad3 one.
		Screen.width = width;
		Screen.height = height;
		// The device's own prefs: the scripts read them and nothing in them sets them.
		PlayerPrefs.SetInt("_kUseMobileControls", platform == "desktop" ? 0 : 1);
		// iphone gets mobile controls 1 and the android flag 0, android gets 1 and 1, and desktop
		// gets 0 and 0.
		PlayerPrefs.SetInt("_kIsPlayerAndroid", platform == "android" ? 1 : 0);
		// The single frame gives level 0's scripts one update before level 2 replaces it.
		Host.Load(0);
		Frame();
		// The first scene's hand-off: nothing in the scripts loads the menu.
		Host.Load(2);
	}

	/// <summary>
	/// Advances the game by 0.02 s, so 50 frames make one second. A pressed key counts for this
	/// frame only. Each held touch keeps its position but turns Stationary with no delta, so Began
	/// or Moved is seen for one frame only.
	/// </summary>
	static void Frame() {
		Host.Frame(0.02f);
		Input.keysDown.Clear();
		for (int i = 0; i < Input.touches.Count; i++) Input.touches[i] = new Touch { position = Input.touches[i].position, phase = TouchPhase.Stationary };
	}

	/// <summary>
	/// Runs one typed command. A missing word, a number that won't parse, an unknown key or a name
	/// that finds no object throws, the line is echoed as `can't read`, and Run returns normally so
	/// the next command still runs.
	/// </summary>
	public static void Run(string line) {
		// A run of spaces counts as one, so an empty or blank line gives no words and falls into
		// the empty case.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w.Length > 0 ? w[0] : "") {
				case "":
					break;
				case "wait":
					// Seconds become whole frames: `wait 0.5` is 25 frames and `wait 2.1` is 105.
					// The loop stops early if a frame sets Host.quit.
					for (int n = (int)Math.Round(Number(w[1]) * 50); n > 0 && !Host.quit; n--) Frame();
					break;
				case "click":
					// Sends the handler name to every object in the scene. The scene is copied
					// first because a handler may load a level or add and remove objects while the
					// loop runs.
					foreach (GameObject go in Host.scene.ToArray()) go.SendMessage(w[1]);
					break;
				case "slider":
					GameObject.Find(w[1]).GetComponent<UISlider>().sliderValue = Number(w[2]);
					break;
				case "check":
					// Only on and off are accepted; any other word throws and is reported as
					// unreadable.
					GameObject.Find(w[1]).GetComponent<UICheckbox>().isChecked = w[2] == "on" ? true : w[2] == "off" ? false : throw new FormatException();
					break;
				case "key":
					// Names must match KeyCode exactly, such as Return or Space. The key is
					// cleared after the next frame, so it only acts through a following wait.
					Input.keysDown.Add(Enum.Parse<KeyCode>(w[1]));
					break;
				case "steer":
					// Stays at this value across frames until another steer command changes it.
					Input.horizontal = Number(w[1]);
					break;
				case "tilt":
					// Only the y axis is set, and it persists like steer; RuleTests reads a tilt
					// of -0.04 as a steer of 0.34.
					Input.acceleration = new Vector3(0, Number(w[1]), 0);
					break;
				case "touch":
					Input.touches.Clear();
					// Replaces any held touch with one touch. The phase word is optional and
					// case-insensitive, defaulting to Began. The delta needs both of its numbers,
					// as in `touch 480 320 moved 30 0`. After one frame the touch stays down as
					// Stationary until release.
					Input.touches.Add(new Touch { position = new Vector2(Number(w[1]), Number(w[2])), phase = w.Length > 3 ? Enum.Parse<TouchPhase>(w[3], true) : TouchPhase.Began,
						deltaPosition = w.Length > 5 ? new Vector2(Number(w[4]), Number(w[5])) : new Vector2() });
					break;
				case "release":
					Input.touches.Clear();
					break;
				case "hit":
					// Without a second name the other side is the bike, so `hit Coin` is the bike
					// running into the coin.
					GameObject a = GameObject.Find(w[1]), b = GameObject.Find(w.Length > 2 ? w[2] : "_BikeController");
					Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
					// Both objects need a collider. The ! applies Unity's object-to-bool test, so
					// a missing component counts as false.
					if (!ca || !cb) throw new FormatException();
					// Each side gets OnTriggerEnter with the other's collider, as physics delivers
					// a trigger contact to both.
					a.SendMessage("OnTriggerEnter", cb);
					b.SendMessage("OnTriggerEnter", ca);
					break;
				case "songs":
					MediaPlayerBinding.queue.Clear();
					// Takes the raw text after the word and one space, so titles may contain
					// spaces. `songs One|Two|Three` queues three titles, and a bare `songs` throws
					// in Substring and is reported as unreadable.
					MediaPlayerBinding.queue.AddRange(line.Substring(line.IndexOf("songs") + 6).Split('|'));
					// Restarts the queue at its first title.
					MediaPlayerBinding.index = 0;
					break;
				case "show":
					// Prints the level, time scale and listener volume, then every object with its
					// transform and each of its other components, one per line.
					Console.WriteLine("level {0}  timeScale {1}  AudioListener.volume {2}", Application.loadedLevel, Time.timeScale, AudioListener.volume);
					foreach (GameObject go in Host.scene) {
						Console.WriteLine(go.name + " " + go.transform);
						foreach (Component c in go.GetComponents<Component>())
							if (!(c is Transform)) Console.WriteLine("    " + c);
					}
					break;
				case "prefs":
					foreach (var pref in PlayerPrefs.all) Console.WriteLine(pref.Key + " = " + pref.Value);
					break;
				default:
					throw new FormatException();
			}
		} catch (Exception) {
			Console.WriteLine("can't read: " + line);
		}
	}

	/// <summary>
	/// Invariant culture makes a dot the decimal sign in both commands and the prefs file, whatever
	/// the machine's locale.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Creates a named object under parent, or at the root when parent is null, at the given local
	/// position.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent ? parent.transform : null;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Makes the object and returns its one new component rather than the object; callers reach the
	/// object through gameObject.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) where T : Component, new() {
		return Make(name, parent, x, y, z).AddComponent<T>();
	}

	// An object the physics' triggers can touch, on a layer.
	static GameObject Solid(string name, GameObject parent, int layer, float x = 0, float z = 0) {
		GameObject go = Make(name, parent, x, 0, z);
		go.layer = layer;
		go.AddComponent<Collider>();
		return go;
	}

	/// <summary>
	/// Registers the object with Host as a prefab and returns it, so the call can wrap Make. The
	/// tests later find its copies by name with (Clone) appended.
	/// </summary>
	static GameObject Prefab(GameObject go) {
		Host.Prefab(go);
		return go;
	}

	/// <summary>
	/// Level 0 is one object holding the prefs initialiser, set to use iAD, and the atlas and font
	/// switcher.
	/// </summary>
	static void First() {
		GameObject go = Make("_Init");
		go.AddComponent<InitialPlayerPrefs>().useiAD = true;
		go.AddComponent<AtlasAndFontSwitcher>();
	}

	// The menu panels wait off screen at x 10.
	static void Menu() {
		// Level 2 holds the main menu controller with its four panels, the option widgets under
		// the options panel, the rider highlight, two audio sources the option sliders drive, and
		// the cameras.
		MainMenuGUIController menu = Add<MainMenuGUIController>("_MainMenu");
		menu.panelMain = Make("_PanelMain", null, 10);
		menu.panelPlay = Make("_PanelPlay", null, 10);
		menu.panelOptions = Make("_PanelOptions", null, 10);
		menu.panelSelectRider = Make("_PanelSelectRider", null, 10);
		menu.panelOptions_SFXSlider = Add<UISlider>("Slider_SFX", menu.panelOptions);
		menu.panelOptions_MusicSlider = Add<UISlider>("Slider_Music", menu.panelOptions);
		menu.panelOptions_MotionSlider = Add<UISlider>("Slider_Motion", menu.panelOptions);
		menu.panelOptions_AllSoundsCheckbox = Add<UICheckbox>("Checkbox_AllSounds", menu.panelOptions);
		menu.panelOptions_VibrationCheckbox = Add<UICheckbox>("Checkbox_Vibration", menu.panelOptions);
		// After Alex is chosen, the test expects local x 0.6; with the panel at x 10, that is
		// world x 10.6.
		menu.panelSelectRider_RiderSeletion_Highlight = Make("Highlight", menu.panelSelectRider, -0.5f, -0.35f, 1.7f);
		// These four are assigned to no field. The platform test reads their height, where 1000
		// means moved away.
		Make("_MobileOptions", menu.panelOptions, 0, 0.3f);
		Make("_CommonOptions", menu.panelOptions);
		Make("Texture_GameCenter", menu.panelMain, 0.6f, -0.4f);
		Make("Button_Quit", menu.panelMain, 0, -0.4f);
		// The options test expects the music slider to set _BGAudio's volume and the effects
		// slider to set _BikeController's.
		Add<AudioSource>("_BGAudio");
		Add<AudioSource>("_BikeController");
		Add<Camera>("Main Camera").orthographicSize = 1;
		// The viewport takes its corners from these two markers half a unit either side of the
		// centre. At 960x640 the test expects a rect of x 1/3, y 0.25, width 1/3, height 0.5 and
		// size 0.5.
		UIViewport viewport = Add<Camera>("Viewport Camera").gameObject.AddComponent<UIViewport>();
		viewport.topLeft = Make("_TopLeft", null, -0.5f, 0.5f).transform;
		viewport.bottomRight = Make("_BottomRight", null, 0.5f, -0.5f).transform;
	}

	// The panels wait off screen at y 4.
	static void Ride() {
		// Level 3 holds the game manager with its road placer, the bike and its parts, the HUD and
		// its three panels, the audio, the following camera, and the road, collectibles and
		// traffic.
		GameObject manager = Make("_GameManager");
		GameManager game = manager.AddComponent<GameManager>();
		PlacePrefabs place = manager.AddComponent<PlacePrefabs>();

		GameObject bikeObject = Make("_BikeController");
		bikeObject.AddComponent<AudioSource>();
		bikeObject.AddComponent<Rigidbody>();
		bikeObject.AddComponent<Collider>();
		// The chained assignment gives the manager and the local the same controller. The next
		// line points the bike back at the manager's object.
		BikeController bike = game.obj_BikeController = bikeObject.AddComponent<BikeController>();
		bike.go_GameManager = manager;
		// Front and rear wheels are 1.4 apart with radius 0.35; the steering test derives the
		// engine pitch from this radius.
		bike.colliderFL = Add<WheelCollider>("Wheel_FL", bikeObject, 0, 0.35f, 0.7f);
		bike.colliderRL = Add<WheelCollider>("Wheel_RL", bikeObject, 0, 0.35f, -0.7f);
		bike.colliderFL.radius = bike.colliderRL.radius = 0.35f;
		bike.CoG = Make("CoG", bikeObject, 0, 0.4f).transform;
		bike.body_Transform = Make("body", bikeObject, 0, 0.8f).transform;
		// Rider 1 is Mike and rider 2 is Alex, chosen by _kRiderCharacter. The ride spawns a copy
		// of one of them, and the trick tests read the current clip of its Animation.
		bike.char1_TallyGuy = Prefab(Make("Rider_Mike"));
		bike.char1_TallyGuy.AddComponent<Animation>();
		bike.char2_FatGuy = Prefab(Make("Rider_Alex"));
		bike.char2_FatGuy.AddComponent<Animation>();
		// Five gears in km/h. The tests shift from 40 up to 60, 80, 100 and 120 at z 500, 2000,
		// 5000 and 10000.
		bike.GearsSpeed = new[] { 40, 60, 80, 100, 120 };
		// The bike writes these texts, and the HUD labels copy them a frame later.
		game.debug_Speed = bike.debug_Speed = Add<GUIText>("_Speed");
		game.debug_distance = bike.debug_Distance = Add<GUIText>("_Distance");
		game.debug_bounty = bike.debug_bounty = Add<GUIText>("_Bounty");
		bike.resetterPlane = Make("_ResetterPlane", null, 0, 0, -15).transform;
		bike.Coin_sound = Add<AudioSource>("_CoinSound");
		bike.Bag_sound = Add<AudioSource>("_BagSound");
		// The steer buttons sit at 5 % and 95 % of the width and 10 % of the height. On 960x640
		// the centres are (48, 64) and (912, 64), each with an 80-pixel square.
		game.moveLeftButton_GUITex = Button("Button_moveLeft", 0.05f);
		game.moveRightButton_GUITex = Button("Button_moveRight", 0.95f);

		// Panels start at y 4 and come in to y 0: the controls after the intro, the pause menu on
		// pause, and the stats after a crash.
		game.panelGameControls = Make("_PanelGameControls", null, 0, 4);
		game.panelGameControlsAlpha = game.panelGameControls.AddComponent<UIPanelAlpha>();
		game.lbl_speed = Add<UILabel>("Label_Speed", game.panelGameControls);
		game.lbl_distance = Add<UILabel>("Label_Distance", game.panelGameControls);
		game.lbl_bounty = Add<UILabel>("Label_Bounty", game.panelGameControls);
		game.panelPauseMenu = Make("_PanelPauseMenu", null, 0, 4);
		game.lbl_songTitle = Add<UILabel>("Label_SongTitle", game.panelPauseMenu);
		game.panelPauseMenu_iPodCheckbox = Add<UICheckbox>("Checkbox_UseiPod", game.panelPauseMenu);
		// Assigned to no field; the platform test expects it at y 1000 everywhere but iPhone.
		Make("_iPodStuff", game.panelPauseMenu);
		game.panelGameStats = Make("_PanelGameStats", null, 0, 4);
		game.lbl_bountyEarned = Add<UILabel>("Label_BountyEarned", game.panelGameStats);
		game.lbl_distanceTotal = Add<UILabel>("Label_DistanceTotal", game.panelGameStats);
		game.lbl_distanceToBountyTotal = Add<UILabel>("Label_DistanceToBounty", game.panelGameStats);
		game.lbl_earnings = Add<UILabel>("Label_Earnings", game.panelGameStats);
		game.lbl_totalBounty = Add<UILabel>("Label_TotalBounty", game.panelGameStats);
		game.lbl_personalbestbounty = Add<UILabel>("Label_PersonalBest", game.panelGameStats);
		Make("Texture_GameCenter", game.panelGameStats);
		Add<AudioSource>("_BGAudio");
		Add<AudioSource>("_BGSFX");
		game.gameOverSound = Add<AudioSource>("_GameOverSound");
		game.go_SpeedingUp = Make("_GearUpDialog");

		// Starts 5 up and 10 behind. SmoothFollow trails the bike during the ride, and the
		// disabled GOAnim turns on after a crash to orbit the bike.
		GameObject camera = game.mainCamera = Make("Main Camera", null, 0, 5, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<SmoothFollow>().target = bikeObject.transform;
		GOAnim orbit = camera.AddComponent<GOAnim>();
		orbit.enabled = false;
		orbit.target = bikeObject.transform;
		orbit.target_follow = bike.body_Transform;
		game.GameOver_skybox = Prefab(Make("_GameOverSkybox")).transform;

		// Two road pieces 426 apart; each marker sits at the start of its piece.
		place.BridgePrefab_1 = Make("_Road_1").transform;
		// Entering a piece moves the other piece 852 ahead: marker 2 puts road 1 at 852, then
		// marker 1 puts road 2 at 1278.
		place.BridgePrefab_2 = Make("_Road_2", null, 0, 0, 426).transform;
		Solid("Enter_Marker_1", place.BridgePrefab_1.gameObject, 0);
		Solid("Enter_Marker_2", place.BridgePrefab_2.gameObject, 0);
		GameObject collectibles = Make("_Collectibles");
		// The layer tells the bike's contacts apart. In the tests, 11 adds 50, 12 adds 100 and 13
		// adds 500, while 9 (cars) adds nothing and 8 (obstacles) ends the run.
		Solid("Coin", collectibles, 11, -3);
		Solid("Coin_Stack", collectibles, 12, 0, 40);
		Solid("Bag", collectibles, 13, 3, 80);
		// The group is one prefab. Its copy is placed 4 past the start of the road piece just
		// entered, and one copy exists at a time.
		place.collectibles_prefab = Prefab(collectibles).transform;
		foreach (string way in new[] { "coming", "going" }) {
			// One group per way, 3 to either side at z 300. Each group has a car at its origin and
			// an obstacle 20 further on.
			GameObject vehicles = Make("_Vehicles_" + way, null, way == "coming" ? -3 : 3, 0, 300);
			Solid("Car_" + way, vehicles, 9);
			Solid("Obstacle_" + way, vehicles, 8, 0, 20);
		}
		// A crash removes this object along with the traffic and collectibles.
		Make("pCylinder1", null, 0, 0, 600);
		// The traffic trigger starts at z 100; a car hitting it moves it on to 500.
		Solid("_TrafficTrigger", null, 0, 0, 100).AddComponent<PlaceVehicles>();
	}

	// The steer buttons wait hidden at their places.
	static GUITexture Button(string name, float x) {
		// Hidden until the intro ends; the pixelInset centres an 80-pixel square on the point.
		GUITexture button = Add<GUITexture>(name, null, x, 0.1f);
		button.enabled = false;
		button.pixelInset = new Rect(-40, -40, 80, 80);
		return button;
	}
}

// The example's scenes: just the objects that the game's scripts look up, are handed, or find by
// tag or name, built as the engine's scene files would hold them.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each function here only builds objects and sets fields; Host.Load runs it and then wakes the
/// scripts, so every field set here is in place before any Awake or Start.
/// </summary>
public static class Scenes {

	/// <summary>
	/// A name not registered here makes Host.Load print unknown scene and keep the current scene.
	/// </summary>
	public static void Register() {
		Host.scenes["menu"] = Menu;
		Host.scenes["levelload"] = () => Obj("LevelLoad").AddComponent<LevelLoad>();
		for (int n = 1; n <= 15; n++) {
			// A copy per pass: the lambda would otherwise capture the single loop variable, and
			// every scene would read its final value, 16 or 4.
			int level = n;
			// Registered stage levels always get the button touch layer.
			Host.scenes["level" + n] = () => Level(level, false);
		}
		for (int n = 1; n <= 3; n++) {
			int level = n;
			Host.scenes["levelN" + n] = () => LevelN(level);
			Host.scenes["freeroam" + n] = () => Freeroam(level);
		}
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are relative to it; scripts on an
	/// object built inactive are not woken while it or any parent stays inactive.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", bool active = true, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.parent = parent?.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	static Text Txt(string name, GameObject parent, string text = "") {
		Text t = Obj(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	// A thing the car drives into; the host's contacts find it by its collider.
	static GameObject Trigger(string name, string tag, float z, float x = 0) {
		// Triggers lie at the root along z: reset points at 0, 50 and 100, pickups at 20, hazards
		// at 80, the tunnel at 100 and the finish at 150.
		GameObject go = Obj(name, null, tag, true, x, 0, z);
		// Bounds stay at their default; contacts come from the host's enter, leave and hit
		// commands, not from overlap.
		go.AddComponent<Collider>();
		return go;
	}

	// Textures and styles named as the script's fields, as the inspector would hand them.
	static void Inspector(MonoBehaviour script) {
		// GetFields with no flags gives public fields only, so a private Texture or GUIStyle field
		// stays null.
		foreach (var f in script.GetType().GetFields()) {
			// Host.Tap compares this name with the tap command, so a button is tapped by the name
			// of the field holding its texture.
			if (f.FieldType == typeof(Texture)) f.SetValue(script, new Texture { name = f.Name });
			if (f.FieldType == typeof(GUIStyle)) f.SetValue(script, new GUIStyle());
		}
	}

	static void Menu() {
		// Host.Wake walks objects in the order they were made, so DATA's Awake runs before
		// MainMenu's.
		Obj("DATA").AddComponent<DATA>();
		GameObject canvas = Obj("Canvas");
		MainMenu mm = Obj("MainMenu", canvas).AddComponent<MainMenu>();
		mm.gameObject.AddComponent<AudioSource>();
		// By index: 0 main, 1 stages, 2 stagesN, 3 free, 4 options.
		mm.uiPanels = new[] { "pnlMain", "pnlStages", "pnlStagesN", "pnlFree", "pnlOptions" }.Select(p => Obj(p, canvas)).ToArray();
		GameObject options = mm.uiPanels[4];
		mm.txtMusic = Txt("txtMusic", options);
		mm.txtControlType = Txt("txtControlType", options);
		mm.txtSteerPos = Txt("txtSteerPos", Obj("grpSteerPos", options));
		mm.txtSteerRate = Txt("txtSteerRate", options);
		mm.txtReturnRate = Txt("txtReturnRate", Obj("grpReturnRate", options));
		mm.optRRGroup = new[] { mm.txtReturnRate.transform.parent.gameObject };
		mm.rrElements = new[] { mm.txtSteerPos.transform.parent.gameObject };
		mm.btnLevel = StageButtons("btnLevel", 15, mm.uiPanels[1]);
		mm.btnLevelN = StageButtons("btnLevelN", 3, mm.uiPanels[2]);
		mm.btnLocked = new Sprite { name = "locked" };
		mm.pnlAdvert = Obj("pnlAdvert", canvas, active: false);
		mm.btnAd1 = Obj("btnAd1", mm.pnlAdvert);
		mm.btnAd2 = Obj("btnAd2", mm.pnlAdvert);
		mm.btnB1 = Obj("btnB1", mm.uiPanels[0]);
		mm.btnB2 = Obj("btnB2", mm.uiPanels[0]);
		mm.btnB3 = Obj("btnB3", mm.uiPanels[0]);
	}

	/// <summary>
	/// Each button has an Image and a Text child holding its number from 1, so "btnLevel3/Text"
	/// finds the third stage button's label by path.
	/// </summary>
	static GameObject[] StageButtons(string name, int count, GameObject panel) => Enumerable.Range(1, count).Select(i => {
		GameObject b = Obj(name + i, panel);
		Obj("Image", b).AddComponent<Image>().sprite = new Sprite { name = "stage" };
		Txt("Text", b, i.ToString());
		return b;
	}).ToArray();

	// A stage level; textures puts the older texture touch layer in place of the button one.
	public static void Level(int n, bool textures) {
		GameObject canvas = Obj("Canvas");
		MainControl mc = Obj("GENERAL", canvas).AddComponent<MainControl>();
		Inspector(mc);
		mc.level = n;
		mc.levelType = "car";
		mc.showTime = Txt("txtTime", canvas);
		mc.StartMianBan = Obj("StartPanel", canvas);
		mc.startText = Txt("txtStart", mc.StartMianBan);
		mc.PauseMianBan = Obj("PausePanel", canvas);
		mc.EndMianBan = Obj("EndPanel", canvas);
		mc.endMsgText = Txt("txtEndMsg", mc.EndMianBan);
		mc.LeftOrRight = Obj("padSteer", canvas);
		// The RectTransform replaces the object's Transform and takes its parent, but children
		// already attached would stay on the dropped one, so it must come before the buttons are
		// added below.
		mc.LeftOrRight.AddComponent<RectTransform>();
		mc.UpOrDown = Obj("padPedals", canvas);
		mc.UpOrDown.AddComponent<RectTransform>();
		mc.MainControlAudio = Obj("music");
		mc.MainControlAudio.AddComponent<AudioSource>();
		mc.carScript = World();
		Trigger("finish", "finish", 150).AddComponent<Finish>();
		if (textures) {
			TouchDetect1 td = Obj("TouchDetect", canvas).AddComponent<TouchDetect1>();
			td.gui_up = Pad<GUIup>("guiUp");
			td.gui_down = Pad<GUIdown>("guiDown");
			td.gui_left = Pad<GUIleft>("guiLeft");
			td.gui_right = Pad<GUIright>("guiRight");
			td.gui_brake = Obj("guiBrake").AddComponent<GUITexture>();
		} else {
			TouchDetect td = Obj("TouchDetect", canvas).AddComponent<TouchDetect>();
			// Bounds are 200 pixels square round the centre: up covers x 20 to 220 and y 240 to
			// 440, right covers x 1380 to 1580, so "touch 1480 120" lands on right.
			td.upBtn = TouchButton("btnUp", mc.UpOrDown, 120, 340);
			td.downBtn = TouchButton("btnDown", mc.UpOrDown, 120, 120);
			td.leftBtn = TouchButton("btnLeft", mc.LeftOrRight, 1260, 120);
			td.rightBtn = TouchButton("btnRight", mc.LeftOrRight, 1480, 120);
		}
	}

	// A free level, its menus drawn on the GUI.
	static void Freeroam(int n) {
		// Unlike Level, builds no start panel, touch layer or finish trigger.
		GameObject canvas = Obj("Canvas");
		GameObject general = Obj("GENERAL", canvas);
		general.AddComponent<AudioSource>();
		MainControl1 mc = general.AddComponent<MainControl1>();
		Inspector(mc);
		mc.level = n;
		mc.levelType = "free";
		mc.showTime = Txt("txtTime", canvas);
		mc.PauseMianBan = Obj("PausePanel", canvas);
		mc.EndMianBan = Obj("EndPanel", canvas);
		mc.carScript = World();
	}

	static GUITexture Pad<T>(string name) where T : MonoBehaviour, new() {
		GameObject go = Obj(name);
		go.AddComponent<T>();
		return go.AddComponent<GUITexture>();
	}

	// A 200 square button, its bounds in screen pixels where a touch lands.
	static Button TouchButton(string name, GameObject pad, float x, float y) {
		GameObject go = Obj(name, pad);
		// A touch's Vector2 becomes a Vector3 with z 0, within the 0.5 either side of this depth
		// of 1, so only x and y decide a hit.
		go.AddComponent<Collider>().bounds = new Bounds(new Vector3(x, y, 0), new Vector3(200, 200, 1));
		return go.AddComponent<Button>();
	}

	// What stage and free levels share: the car, its camera, checkpoints, pickups and hazards.
	static Car World() {
		GameObject body = Obj("car", null, "CAR");
		body.AddComponent<Collider>();
		body.AddComponent<Rigidbody>();
		Car car = body.AddComponent<Car>();
		car.audiosource = body.AddComponent<AudioSource>();
		// Local z is the car's forward, so the front wheels sit 1.2 ahead and the rear pair 1.2
		// behind.
		car.wfl = Obj("wheelFL", body, x: -0.75f, y: -0.2f, z: 1.2f).AddComponent<WheelCollider>();
		car.wfr = Obj("wheelFR", body, x: 0.75f, y: -0.2f, z: 1.2f).AddComponent<WheelCollider>();
		car.wrl = Obj("wheelRL", body, x: -0.75f, y: -0.2f, z: -1.2f).AddComponent<WheelCollider>();
		car.wrr = Obj("wheelRR", body, x: 0.75f, y: -0.2f, z: -1.2f).AddComponent<WheelCollider>();
		car.centerOfMass = Obj("centerOfMass", body, y: -0.3f).transform;
		Obj("mesh", body).AddComponent<MeshRenderer>();
		Obj("cshadow", body);
		Obj("taillights", body);
		AR_bar bar = body.AddComponent<AR_bar>();
		bar.WheelL = car.wrl.gameObject.AddComponent<WheelController>();
		bar.WheelR = car.wrr.gameObject.AddComponent<WheelController>();
		SoundEffects sounds = Obj("sounds", body).AddComponent<SoundEffects>();
		sounds.channel1 = Obj("channel1", sounds.gameObject).AddComponent<AudioSource>();
		sounds.channel2 = Obj("channel2", sounds.gameObject).AddComponent<AudioSource>();
		sounds.channel3 = Obj("channel3", sounds.gameObject).AddComponent<AudioSource>();
		sounds.pickupClip = new AudioClip { name = "pickup" };
		sounds.thump = new AudioClip { name = "thump" };
		car.audioScript = sounds;
		// A prefab: copied at a crash, never in the scene itself.
		car.explosion = new GameObject("explosion");
		// Every new object joins Host.objects; taking it off the list, not destroying it, keeps it
		// out of show, Find and tag lookups while it still tests true.
		Host.objects.Remove(car.explosion);

		GameObject camera = Obj("Main Camera", y: 1, z: -2);
		camera.AddComponent<Camera>();
		CameraSwingman swingman = camera.AddComponent<CameraSwingman>();
		swingman.target = body.transform;
		GameObject check = Obj("camCheck", camera);
		check.AddComponent<Collider>();
		check.AddComponent<CameraSensor>().camScript = swingman;

		// Nums 0, 1 and 2 match each point's index in resetPoint.
		car.resetPoint = Enumerable.Range(0, 3).Select(i => {
			GameObject rp = Trigger("resetPoint" + i, "resetPoint", 50 * i);
			rp.AddComponent<resetPoint>().num = i;
			return rp.transform;
		}).ToArray();
		foreach (string tag in new[] { "puBoost", "puSpeed", "puTorque", "pdBoost" })
			Trigger(tag, tag, 20, 2).AddComponent<RotateGameObject>().rot_speed_y = 90;
		foreach (string tag in new[] { "FAIL", "FAILF", "FAILR" }) {
			Oscillator bob = Trigger(tag, tag, 80, -2).AddComponent<Oscillator>();
			bob.speed = 100;
			bob.height = 1;
		}
		Trigger("tunnel", "Untagged", 100);
		Obj("fps").AddComponent<FPSDisplay>();
		return car;
	}

	// Odd levels are driving ones, even ones racing.
	static void LevelN(int n) {
		GameObject canvas = Obj("Canvas");
		GameControl gc = Obj("GameControl", canvas).AddComponent<GameControl>();
		gc.level = n;
		// n 1 and 3 give 0, n 2 gives 1.
		gc.lvlType = 1 - n % 2;
		gc.pnlStart = Obj("pnlStart", canvas);
		gc.txtStart = Txt("txtStart", gc.pnlStart);
		// Both panels start inactive, so the finish text and next-level button under them are out
		// of show and Find until shown.
		gc.pnlPause = Obj("pnlPause", canvas, active: false);
		gc.pnlFinish = Obj("pnlFinish", canvas, active: false);
		gc.txtFinish = Txt("txtFinish", gc.pnlFinish, "Stage complete");
		gc.btnNextLvl = Obj("btnNextLvl", gc.pnlFinish);
		gc.objTimer = Obj("timer", canvas);
		gc.txtTime = Txt("txtTime", gc.objTimer, "0:00.0");
		gc.pnlC1 = Obj("pnlC1", canvas);
		gc.pnlC2 = Obj("pnlC2", canvas);
		UIButton[] buttons = new[] { "FW", "BW", "L", "R" }.Select(pos => {
			UIButton b = Obj("btn" + pos, canvas).AddComponent<UIButton>();
			b.inputPos = pos;
			return b;
		}).ToArray();
		gc.btnUD = new[] { buttons[0].gameObject, buttons[1].gameObject };
		GameObject slider = Obj("sldPower", canvas);
		slider.AddComponent<RectTransform>();
		gc.sldIPW = slider.AddComponent<Slider>();
		gc.sldIPW.value = 1;
		gc.sndWP = Obj("sndWP").AddComponent<AudioSource>();

		GameObject car = Obj("playerCar", null, "CAR");
		car.AddComponent<Collider>();
		car.AddComponent<Rigidbody>();
		gc.plrCar = car.AddComponent<carDriver>();
		gc.plrCar.sndEngine = car.AddComponent<AudioSource>();
		// The engine sound plays from the start.
		gc.plrCar.sndEngine.Play();
		// Waypoints stand at z 0, 40, 80 and 120, with wp3 moved to x 30; for i 3, z is 40 times
		// 2.
		gc.waypoints = Enumerable.Range(1, 4).Select(i => Trigger("wp" + i, "Untagged", 40 * (i - 1), i == 3 ? 30 : 0)).Select(wp => wp.AddComponent<wayPoint>()).ToArray();
		// Only wp1 starts active; the others wait for wayPoint.turnON.
		foreach (wayPoint wp in gc.waypoints.Skip(1)) wp.gameObject.SetActive(false);
		gc.camScript = Obj("Main Camera", y: 1, z: -2).AddComponent<CameraSwingman>();
		gc.camScript.gameObject.AddComponent<Camera>();
		gc.senScript = Obj("sensor").AddComponent<CameraSwingman>();
	}
}

/*
 * Plays the levelN waypoint stages through GameControl: starting, on-screen buttons, waypoints,
 * finishing, records, pausing and flipping. Stage stores n-1 as lastLvlN, so the asserts can see a
 * finish raise it to n. Pass asks for wp{activeWP+1} each time, so it relies on activeWP moving on
 * after every entry. Options in DATA.gd are set before a load or replay, because the asserts show
 * them taking effect only then.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelNTests : Game {
	GameControl gc;

	void Stage(int n, bool start = true) {
		PlayerPrefs.SetInt("lastLvlN", n - 1);
		Do("click MainMenu loadStageLvlN " + n, "frames 2");
		gc = GameControl.gc;
		if (start) Do("click GameControl startLevel");
	}

	void Pass(int waypoints) {
		for (int i = 0; i < waypoints; i++) Do($"enter wp{GameControl.gc.activeWP + 1} playerCar");
	}

	[Fact]
	public void A_driving_level_runs_from_the_buttons_along_its_waypoints_to_the_finish() {
		Stage(1, false);
		Assert.Equal("Have Fun", Text("txtStart"));
		Assert.False(Shown("timer"));
		Do("click GameControl startLevel", "enter wp1 playerCar");
		Assert.True(Shown("wp2"));
		Assert.False(Shown("wp1") || Get<AudioSource>("sndWP").isPlaying);
		Do("click btnFW OnPointerDown", "frames 25");
		// The forward input ramps instead of jumping. It is between 0.5 and 0.7 after 25 frames
		// and full after 45, then back at 0 within 50 frames of release.
		Assert.InRange(gc.IFW, 0.5f, 0.7f);
		Do("frames 20");
		Assert.Equal(1f, gc.IFW);
		Assert.Equal(1f, Get<Rigidbody>("playerCar").force.z);
		Do("click btnFW OnPointerUp", "frames 50");
		Assert.Equal((0f, 0f), (gc.IFW, Get<Rigidbody>("playerCar").force.z));
		Do("key Escape");
		Assert.Equal((0f, true, false), (Time.timeScale, Shown("pnlPause"), gc.plrCar.sndEngine.isPlaying));
		Do("key Escape");
		Assert.Equal((0.8f, false, true), (Time.timeScale, Shown("pnlPause"), gc.plrCar.sndEngine.isPlaying));
		Pass(2);
		Assert.True(Get<AudioSource>("sndWP").isPlaying);
		Pass(1);
		Assert.True(gc.FINISH && Shown("pnlFinish"));
		Assert.Equal(1, PlayerPrefs.GetInt("lastLvlN"));
		Do("click GameControl nextLevel", "frames 2");
		Assert.Equal(("levelN2", 2), (Host.scene, GameControl.gc.level));
	}

	[Fact]
	public void A_racing_level_counts_its_time_and_a_better_one_is_a_record() {
		Stage(2, false);
		Assert.Equal("Complete the obstacle course as quick as you can", Text("txtStart"));
		Do("click GameControl startLevel", "frames 52");
		Assert.Equal("0:01.0", Text("txtTime"));
		Pass(4);
		Assert.Equal(("Stage complete", 2), (Text("txtFinish"), PlayerPrefs.GetInt("lastLvlN")));
		float first = PlayerPrefs.GetFloat("lvlTimeN2");
		Assert.True(first > 0.9f);
		// The 100-frame wait makes this second run slower, so the stored time stays. The next run
		// has no wait, so it is faster and becomes the record.
		Do("click GameControl replayLevel", "frames 2", "click GameControl startLevel", "frames 100");
		Pass(4);
		Assert.Equal(("Stage complete", first), (Text("txtFinish"), PlayerPrefs.GetFloat("lvlTimeN2")));
		Do("click GameControl replayLevel", "frames 2", "click GameControl startLevel");
		Pass(4);
		Assert.Equal("New stage record", Text("txtFinish"));
		Assert.True(PlayerPrefs.GetFloat("lvlTimeN2") < first);
		Do("key Escape", "click GameControl quitLevel", "frames 2");
		Assert.Equal("menu", Host.scene);
		Stage(1);
		Assert.Equal(0.8f, Time.timeScale);
	}

	[Fact]
	public void Steering_buttons_take_their_rates_from_the_options() {
		(DATA.gd.optSteerRate, DATA.gd.optSteerReturn) = (1, 3);
		Stage(1);
		UIButton left = Get<UIButton>("btnL"), forward = Get<UIButton>("btnFW");
		// Steer rate 1 with return 3 gives the left button 1 and 20, and rate 3 with return 1
		// gives it 15 and 5. The forward button keeps 1.5 and 1.5 either way.
		Assert.Equal((1f, 20f, 1.5f, 1.5f), (left.inputSensitivity, left.returnSensitivity, forward.inputSensitivity, forward.returnSensitivity));
		(DATA.gd.optSteerRate, DATA.gd.optSteerReturn) = (3, 1);
		Do("click GameControl replayLevel", "frames 2");
		left = Get<UIButton>("btnL");
		Assert.Equal((15f, 5f), (left.inputSensitivity, left.returnSensitivity));
		Do("click btnL OnPointerDown", "frames 5");
		Assert.Equal(1f, GameControl.gc.IL);
		Do("click btnL OnPointerUp", "frames 10");
		Assert.InRange(GameControl.gc.IL, 0.19f, 0.21f);
	}

	[Fact]
	public void Flip_rights_a_driving_car_and_resets_a_racing_one_to_the_last_waypoint() {
		Stage(1, false);
		Transform car = gc.plrCar.transform;
		car.rotation = Quaternion.Euler(30, 45, 80);
		gc.flipCar();
		// Before startLevel the flip changes nothing and the 30 degree pitch stays. Once started,
		// the flip levels the car to (0, 45, 0) and keeps its heading.
		Assert.Equal(30f, car.eulerAngles.x, 1);
		Do("click GameControl startLevel", "click GameControl flipCar");
		Assert.Equal((0f, 45f, 0f), (car.eulerAngles.x, car.eulerAngles.y, car.eulerAngles.z), new Near());
		Do("click GameControl quitLevel", "frames 2");
		Stage(2);
		car = gc.plrCar.transform;
		Pass(3);
		car.position = new Vector3(5, 0, 100);
		Do("click GameControl flipCar");
		// On the racing stage, after three waypoints, flipping moves the car to x 30, z 80, and
		// resetCar sends it to the same z.
		Assert.Equal((30f, 80f), (car.position.x, car.position.z));
		Do("click GameControl resetCar");
		Assert.Equal(80f, car.position.z);
		Do("key Escape", "click GameControl resetCar");
		Assert.Equal(80f, car.position.z);
	}

	[Fact]
	public void Panels_follow_the_options_and_the_last_level_has_no_next() {
		(DATA.gd.optSteerPos, DATA.gd.optControlType) = (2, 1);
		Stage(3);
		Assert.True(Shown("pnlC1", "btnL", "btnR"));
		Assert.False(Shown("pnlC2") || Shown("btnFW") || Shown("btnBW"));
		// Steer position 2 with control type 1 shows only the steering pair in pnlC1 and puts the
		// power slider at x 0. Position 1 switches to pnlC2 and moves the slider to -64.
		Assert.Equal(0f, Get<RectTransform>("sldPower").localPosition.x);
		Pass(4);
		Assert.False(Shown("btnNextLvl"));
		DATA.gd.optSteerPos = 1;
		Do("click GameControl replayLevel", "frames 2");
		Assert.True(Shown("pnlC2"));
		Assert.False(Shown("pnlC1"));
		Assert.Equal(-64f, Get<RectTransform>("sldPower").localPosition.x);
	}

	[Fact]
	public void Without_DATA_a_level_runs_in_debug_mode() {
		// With DATA.gd null and the scene loaded directly, the level number comes from the scene
		// name. The level gets the default panels and btnR rates 5 and 15.
		DATA.gd = null;
		Host.Load("levelN2");
		Assert.True(GameControl.gc.debug);
		Assert.Equal(2, GameControl.gc.level);
		Assert.True(Shown("pnlC1", "btnFW"));
		Assert.False(Shown("pnlC2"));
		Assert.Equal((5f, 15f), (Get<UIButton>("btnR").inputSensitivity, Get<UIButton>("btnR").returnSensitivity));
	}
}

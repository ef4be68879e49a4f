/*
 * Checks the stage levels run by MainControl and Car: panels and timer, reset and checkpoints,
 * finishing and records, wheel torque, steering, tilt and touch input, pickups, crashes, the
 * camera, the anti-roll bar, sounds and scenery. Each test loads a stage with Stage, then drives
 * it by commands, held axes and direct field writes. Frame is the main lever: it sets the
 * rear-left wheel rpm, which the torque and grip asserts treat as speed, replaces the held axes
 * and steps one frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Game {
	MainControl mc;
	Car car;

	void Stage(int n = 1, bool play = true) {
		Do("click MainMenu loadStageLvl " + n, "frames 2");
		mc = MainControl.mc;
		car = mc.carScript;
		if (play) Do("click GENERAL start_play");
	}

	WheelCollider[] Wheels => new[] { car.wfl, car.wfr, car.wrl, car.wrr };

	/// <summary>
	/// Clearing first means an axis held in one call is released in the next unless it is named
	/// again.
	/// </summary>
	void Frame(float rpm, params string[] held) {
		car.wrl.rpm = rpm;
		Host.axes.Clear();
		foreach (string axis in held) Host.axes[axis] = 1;
		Do("frames 1");
	}

	[Fact]
	public void A_stage_opens_frozen_then_plays_pauses_and_resumes() {
		Stage(1, false);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("Complete the obstacle course as quick as you can", Text("txtStart"));
		Do("key Escape", "click GENERAL start_play", "frames 50");
		// After start_play, 50 frames at time scale 0.8 show 0:01.0. Pausing then holds the timer
		// there and stops the engine audio.
		Assert.Equal((0.8f, "0:01.0"), (Time.timeScale, Text("txtTime")));
		Assert.False(Shown("StartPanel"));
		Assert.True(car.audio.isPlaying);
		Do("click GENERAL pauseBtnEvent", "frames 5");
		Assert.Equal((0f, "0:01.0"), (Time.timeScale, Text("txtTime")));
		Assert.True(Shown("PausePanel"));
		Assert.False(car.audio.isPlaying);
		Do("click GENERAL pause_playBtnEvent", "key Escape");
		Assert.True(MainControl.PAUSE && Shown("PausePanel"));
		Do("click GENERAL pause_closeBtnEvent", "frames 2");
		Assert.Equal("menu", Host.scene);
	}

	[Fact]
	public void The_time_shows_minutes_and_tenths() {
		Stage();
		mc.gameTime = 125.26f;
		Do("frames 1");
		// The timer shows minutes, seconds and rounded tenths. 125.26 is 2:05.3, and 62.97 rounds
		// up to 1:03.0.
		Assert.Equal("2:05.3", Text("txtTime"));
		mc.gameTime = 62.97f;
		Do("frames 1");
		Assert.Equal("1:03.0", Text("txtTime"));
	}

	[Fact]
	public void Reset_is_refused_under_a_panel_or_after_a_crash() {
		Stage(1, false);
		car.transform.position = new Vector3(3, 0, 30);
		mc.resetBtnEvent();
		Assert.Equal(30, car.transform.position.z);
		// Reset is refused before play. After resetPoint1 it sends the car to z 50, and after a
		// crash the car stays put.
		Do("click GENERAL start_play", "enter car resetPoint1", "click GENERAL resetBtnEvent");
		Assert.Equal(50, car.transform.position.z);
		car.transform.position = new Vector3(3, 0, 60);
		Do("enter car FAIL", "click GENERAL resetBtnEvent");
		Assert.Equal(60, car.transform.position.z);
	}

	[Fact]
	public void Pads_follow_the_steer_position_and_tilt_hides_the_steering_pad() {
		Stage();
		// By default the steering pad sits at x -142, anchored right, with the pedals anchored
		// left. Steer position 2 mirrors both, and tilt control hides the steering pad.
		Assert.Equal((-142f, 1f, 0f), Pads());
		(DATA.gd.optSteerPos, DATA.gd.optControlType) = (2, 1);
		Do("click GENERAL end_replay", "frames 2");
		Assert.Equal((142f, 0f, 1f), Pads());
		Assert.False(Shown("padSteer"));
		Assert.True(Shown("padPedals"));
	}

	static (float, float, float) Pads() {
		RectTransform steer = MainControl.mc.LeftOrRight.GetComponent<RectTransform>();
		return (steer.anchoredPosition.x, steer.anchorMin.x, MainControl.mc.UpOrDown.GetComponent<RectTransform>().anchorMin.x);
	}

	[Fact]
	public void Finishing_saves_progress_and_a_first_or_better_time_is_a_record() {
		Stage();
		Do("frames 100", "enter finish car", "frames 1");
		Assert.True(MainControl.END && Shown("EndPanel"));
		Assert.Equal((0f, 1), (car.wfl.motorTorque, PlayerPrefs.GetInt("lastLvl")));
		Assert.Equal("New stage record", Text("txtEndMsg"));
		float first = PlayerPrefs.GetFloat("timeL1");
		Assert.Equal(first, PlayerPrefs.GetFloat("lvlTime1"));
		// The replay waits 200 frames, so it is slower than the first run and not a record. timeL1
		// and lvlTime1 both keep the first time.
		Do("click GENERAL end_replay", "frames 2", "click GENERAL start_play", "frames 200", "enter finish car", "frames 1");
		Assert.Equal("Stage complete, good job", Text("txtEndMsg"));
		Assert.Equal((first, first), (PlayerPrefs.GetFloat("timeL1"), PlayerPrefs.GetFloat("lvlTime1")));
		Do("click GENERAL end_next", "frames 2", "click GENERAL start_play", "frames 10", "enter finish car", "frames 1");
		Assert.Equal(("level2", "New stage record", 2), (Host.scene, Text("txtEndMsg"), PlayerPrefs.GetInt("lastLvl")));
		Do("click GENERAL end_close", "frames 2");
		Assert.Equal("menu", Host.scene);
	}

	[Fact]
	public void A_ball_level_ends_on_the_ball_only_and_the_last_stage_has_no_next() {
		// lastLvl 14 makes stage 15 the last. With the finish set to ball, only the ball ends the
		// level, and end_next on it stays in level15.
		PlayerPrefs.SetInt("lastLvl", 14);
		Stage(15);
		Get<Finish>("finish").ball = true;
		new GameObject("ball") { tag = "ball" }.AddComponent<Collider>();
		Do("enter finish car");
		Assert.False(MainControl.END);
		Do("enter finish ball", "click GENERAL end_next", "frames 2");
		Assert.True(MainControl.END);
		Assert.Equal("level15", Host.scene);
	}

	[Fact]
	public void Throttle_and_brake_depend_on_speed() {
		Stage();
		// With Gas at rpm 0, every wheel drives at 30. At rpm 600 the drive is cut, and Gas at rpm
		// -100 brakes at 50 instead. Brake at rest drives at -30, and Brake at rpm 100 brakes at
		// 50. With nothing held, drive and brake are both 0.
		Frame(0, "Gas");
		Assert.All(Wheels, w => Assert.Equal((30f, 0f), (w.motorTorque, w.brakeTorque)));
		Frame(600, "Gas");
		Assert.Equal((0f, 0f), (car.wfl.motorTorque, car.wfl.brakeTorque));
		Frame(-100, "Gas");
		Assert.Equal(50f, car.wfl.brakeTorque);
		Frame(0, "Brake");
		Assert.Equal((-30f, 0f), (car.wrr.motorTorque, car.wrr.brakeTorque));
		Frame(100, "Brake");
		Assert.Equal(50f, car.wrr.brakeTorque);
		Frame(100);
		Assert.Equal((0f, 0f, false), (car.wfl.motorTorque, car.wfl.brakeTorque, car.brakesOn));
	}

	[Fact]
	public void Paused_ended_or_crashed_the_car_brakes() {
		Stage();
		Do("click GENERAL pauseBtnEvent");
		Frame(0, "Gas");
		Assert.Equal((0f, 30f), (car.wfl.motorTorque, car.wfl.brakeTorque));
		Do("click GENERAL pause_playBtnEvent", "enter car FAIL");
		Frame(0, "Gas");
		// After a crash every wheel loses its drive and brakes at 90, even with Gas held.
		Assert.All(Wheels, w => Assert.Equal((0f, 90f), (w.motorTorque, w.brakeTorque)));
	}

	[Fact]
	public void Keys_steer_by_the_rate_return_and_snap_to_straight() {
		Stage();
		Frame(0, "Horizontal");
		// Held right, one frame gives 2 and 4 degrees and twelve frames give 22 and 24. Released,
		// ten frames bring the wheels to 2 and 0, and one more snaps both to 0.
		Assert.Equal((2f, 4f), (car.wfl.steerAngle, car.wfr.steerAngle));
		Do("frames 11");
		Assert.Equal((22f, 24f), (car.wfl.steerAngle, car.wfr.steerAngle));
		Frame(0);
		Do("frames 4");
		Assert.Equal((12f, 10f), (car.wfl.steerAngle, car.wfr.steerAngle));
		Do("frames 5");
		Assert.Equal((2f, 0f), (car.wfl.steerAngle, car.wfr.steerAngle));
		Do("frames 1");
		Assert.Equal((0f, 0f), (car.wfl.steerAngle, car.wfr.steerAngle));
		Host.axes["Horizontal"] = -1;
		Do("frames 1");
		Assert.Equal((-2f, -4f), (car.wfl.steerAngle, car.wfr.steerAngle));
	}

	[Fact]
	public void Tilt_steers_outside_a_dead_zone_up_to_the_limit() {
		Stage();
		DATA.gd.optControlType = 1;
		Do("tilt 0.05", "frames 1");
		// A tilt of 0.05 steers nothing. 0.3 gives 9.6 degrees on both wheels, and -0.5 gives -21.
		Assert.Equal((0f, 0f), (car.wfl.steerAngle, car.wfr.steerAngle));
		Do("tilt 0.3", "frames 1");
		Assert.Equal((9.6f, 9.6f), (car.wfl.steerAngle, car.wfr.steerAngle));
		Do("tilt -0.5", "frames 1");
		Assert.Equal((-21f, -21f), (car.wfl.steerAngle, car.wfr.steerAngle));
	}

	[Fact]
	public void Grip_engine_sound_and_camera_turn_follow_speed() {
		Stage();
		// At velocity 4 and rpm 155.29, forward grip is 0.5657 and rear sideways grip is that
		// divided by 1.5, with volume 0.3 and pitch 0.8. Negative rpm at velocity 10 drops grip to
		// 0.24 and turns the camera 180. At rest, grip returns to 1 with volume 0 and pitch 0.6.
		car.rigidbody.velocity = new Vector3(0, 0, 4);
		Frame(155.29f);
		Assert.All(Wheels, w => Assert.Equal(0.5657f, w.forwardFriction.stiffness, 3));
		Assert.Equal(0.5657f / 1.5f, car.wrr.sidewaysFriction.stiffness, 3);
		Assert.Equal((0.3f, 0.8f), (car.audiosource.volume, (float)System.Math.Round(car.audiosource.pitch, 3)));
		Assert.Equal(0, CameraSwingman.angleAdjust);
		car.rigidbody.velocity = new Vector3(0, 0, 10);
		Frame(-169.4f);
		Assert.Equal(0.24f, car.wfl.forwardFriction.stiffness);
		Assert.Equal((180f, 0.3f), (CameraSwingman.angleAdjust, car.audiosource.volume));
		car.rigidbody.velocity = Vector3.zero;
		Frame(20);
		Assert.Equal((1f, 0f, 0.6f), (car.wfl.forwardFriction.stiffness, car.audiosource.volume, car.audiosource.pitch));
	}

	[Fact]
	public void Pickups_boost_raise_the_cap_and_torque_and_boosts_wait_for_each_other() {
		Stage();
		Host.axes["Gas"] = 1;
		Do("enter car puBoost", "enter car pdBoost", "frames 120");
		// Both boosts are taken at once, yet torque is still 45 at 200 frames. It returns to 30,
		// with maxSpeed 20, only by 260 frames.
		Assert.Equal((45, 25f, 45f), (car.torque, car.maxSpeed, car.wfl.motorTorque));
		Do("frames 80");
		Assert.Equal(45, car.torque);
		Do("frames 60");
		Assert.Equal((30, 20f), (car.torque, car.maxSpeed));
		Do("enter car puSpeed", "enter car puTorque", "frames 1");
		// puSpeed adds 0.5 to extraSpeed and puTorque lifts drive from 30 to 31. The taken pickups
		// vanish while pdBoost stays.
		Assert.Equal((0.5f, 31f), (car.extraSpeed, car.wfl.motorTorque));
		Assert.False(Shown("puBoost") || Shown("puSpeed") || Shown("puTorque"));
		Assert.True(Shown("pdBoost"));
		(car.onIce, car.torque) = (true, 300);
		// On ice the boost turns a torque of 300 into 450, one and a half times, and 130 frames
		// later it is 300 again.
		Do("enter car pdBoost", "frames 1");
		Assert.Equal(450, car.torque);
		Do("frames 130");
		Assert.Equal(300, car.torque);
	}

	[Fact]
	public void A_hazard_crashes_the_car_once() {
		Stage();
		car.transform.position = new Vector3(1, 0, 70);
		// FAILF crashes the car, hides its mesh, shadow and taillights, and spawns one explosion
		// at the car's z of 70. Later FAIL contacts spawn none.
		Do("hit car FAILF");
		Assert.True(MainControl.FAIL && car.isCrashed && car.audioScript.isCrashed);
		Assert.False(Get<MeshRenderer>("mesh").enabled || Shown("cshadow") || Shown("taillights"));
		GameObject boom = Host.objects.Single(o => o.name == "explosion(Clone)");
		Assert.Equal(70, boom.transform.position.z);
		Do("enter car FAIL", "hit car FAIL");
		Assert.Single(Host.objects, o => o.name == "explosion(Clone)");
	}

	[Fact]
	public void Checkpoints_only_rise_and_FAILR_goes_back_to_the_last() {
		Stage();
		// resetPoint1 after resetPoint2 leaves the count at 2. FAILR and the reset input then both
		// send the car to x 0, z 100 without a crash.
		Do("enter car resetPoint2", "enter car resetPoint1");
		Assert.Equal(2, car.resetCnt);
		car.transform.position = new Vector3(3, 0, 120);
		Do("enter car FAILR");
		Assert.Equal((0f, 100f), (car.transform.position.x, car.transform.position.z));
		Assert.False(car.isCrashed);
		car.transform.position = new Vector3(3, 0, 120);
		Do("press reset", "frames 1");
		Assert.Equal(100, car.transform.position.z);
	}

	[Fact]
	public void Touch_buttons_set_the_car_flags_and_opposites_cancel() {
		Stage();
		// Touches are x y pairs: (120, 340) sets FW, (120, 120) BW, (1260, 120) TL and (1480, 120)
		// TR. Holding both of an opposite pair clears both.
		Do("touch 120 340 1480 120", "frames 1");
		Assert.Equal((true, false, false, true), (car.FW, car.BW, car.TL, car.TR));
		Assert.Equal(30f, car.wfl.motorTorque);
		Do("touch 120 340 120 120 1260 120 1480 120", "frames 1");
		Assert.False(car.FW || car.BW || car.TL || car.TR);
		Do("touch 120 120 1260 120", "frames 1");
		Assert.Equal((false, true, true, false), (car.FW, car.BW, car.TL, car.TR));
		Do("touch", "frames 1");
		Assert.False(car.FW || car.BW || car.TL || car.TR);
	}

	void TextureStage(int steerPos, int controlType, int width) {
		// Swaps in Scenes.Level(1, true) for level1, so the stage carries the GUITexture controls,
		// then applies the options and screen width.
		Host.scenes["level1"] = () => Scenes.Level(1, true);
		(DATA.gd.optSteerPos, DATA.gd.optControlType, Screen.width) = (steerPos, controlType, width);
		Stage();
	}

	static string Inset(string name) => Get<GUITexture>(name).pixelInset.ToString();

	[Fact]
	public void Texture_controls_are_placed_by_steer_position_and_set_the_car_flags() {
		TextureStage(1, 0, 1600);
		// At width 1600 the squares are 200 with a margin of 20. Down and up stack on the left at
		// y 20 and 240, and left and right sit at x 1160 and 1380 (1380 + 200 + 20 = 1600).
		Assert.Equal("(x:20, y:20, width:200, height:200)", Inset("guiDown"));
		Assert.Equal(("(x:20, y:240, width:200, height:200)", "(x:1160, y:20, width:200, height:200)", "(x:1380, y:20, width:200, height:200)"), (Inset("guiUp"), Inset("guiLeft"), Inset("guiRight")));
		Do("touch 100 300 1200 50", "frames 1");
		Assert.Equal((true, false, true, false), (car.FW, car.BW, car.TL, car.TR));
		Do("touch 100 300 100 100", "frames 1");
		Assert.False(car.FW || car.BW);
	}

	[Fact]
	public void Texture_controls_mirror_for_the_left_hide_steering_for_tilt_and_fit_narrow_screens() {
		TextureStage(2, 1, 1600);
		Assert.Equal(("(x:1380, y:20, width:200, height:200)", "(x:1380, y:240, width:200, height:200)"), (Inset("guiDown"), Inset("guiUp")));
		Assert.Equal(("(x:20, y:20, width:200, height:200)", "(x:240, y:20, width:200, height:200)"), (Inset("guiLeft"), Inset("guiRight")));
		Assert.False(Get<GUITexture>("guiLeft").enabled || Get<GUITexture>("guiRight").enabled);
		Assert.True(Get<GUITexture>("guiUp").enabled);
		Do("click GENERAL end_close", "frames 2");
		TextureStage(1, 0, 400);
		// At width 400 the squares shrink to 50 with a margin of 10. Steer position 2 then moves
		// down to x 340.
		Assert.Equal(("(x:10, y:10, width:50, height:50)", "(x:10, y:70, width:50, height:50)"), (Inset("guiDown"), Inset("guiUp")));
		Assert.Equal(("(x:280, y:10, width:50, height:50)", "(x:340, y:10, width:50, height:50)"), (Inset("guiLeft"), Inset("guiRight")));
		DATA.gd.optSteerPos = 2;
		Do("click GENERAL end_replay", "frames 2");
		Assert.Equal(("(x:340, y:10, width:50, height:50)", "(x:70, y:10, width:50, height:50)"), (Inset("guiDown"), Inset("guiRight")));
	}

	[Fact]
	public void The_camera_follows_behind_the_car_and_rises_after_a_crash() {
		Stage();
		car.transform.position = new Vector3(0, 0, 10);
		car.transform.rotation = Quaternion.Euler(0, 90, 0);
		Do("frames 150");
		Transform cam = GameObject.Find("Main Camera").transform;
		// With the car at z 10 facing +x, 150 frames put the camera 1 behind and 0.3 up, turned to
		// yaw 90. A crash raises its height to about 10.
		Assert.Equal((-1f, 0.3f, 10f), (cam.position.x, cam.position.y, cam.position.z), new Near());
		Assert.Equal(90f, cam.eulerAngles.y, 1);
		Do("enter car FAIL", "frames 400");
		Assert.InRange(Get<CameraSwingman>("Main Camera").height, 9.95f, 10.05f);
	}

	[Fact]
	public void A_camera_zone_pulls_the_camera_close_and_lets_it_go() {
		Stage();
		CameraSwingman cam = Get<CameraSwingman>("Main Camera");
		// Only the tunnel moves the camera. It eases height and distance to 1.2 and 0.05, and
		// leaving it eases them back to 0.3 and 1.
		Do("enter camCheck resetPoint1", "enter camCheck finish", "frames 10");
		Assert.Equal((0.3f, 1f), (cam.height, cam.distance));
		Do("enter camCheck tunnel", "frames 100");
		Assert.Equal((1.2f, 0.05f), (cam.height, cam.distance), new Near());
		Do("leave camCheck tunnel", "frames 100");
		Assert.Equal((0.3f, 1f), (cam.height, cam.distance), new Near());
	}

	[Fact]
	public void The_anti_roll_bar_pushes_the_loaded_side_down_at_speed() {
		Stage();
		WheelController left = car.GetComponent<AR_bar>().WheelL, right = car.GetComponent<AR_bar>().WheelR;
		(left.grounded, left.groundPoint, right.grounded, right.groundPoint) = (true, new Vector3(-0.75f, -0.68f, -1.2f), true, new Vector3(0.75f, -0.56f, -1.2f));
		// The left ground point is lower. Both wheels grounded give torque z 30, and with the
		// right wheel airborne the result is torque x 24, force y 20 and torque z -15. At velocity
		// 4, or when paused, there is no torque.
		car.rigidbody.velocity = new Vector3(0, 0, 6);
		Do("frames 1");
		Assert.Equal((0f, 0f, 30f), (car.rigidbody.torque.x, car.rigidbody.force.y, car.rigidbody.torque.z), new Near());
		right.grounded = false;
		Do("frames 1");
		Assert.Equal((24f, 20f, -15f), (car.rigidbody.torque.x, car.rigidbody.force.y, car.rigidbody.torque.z), new Near());
		car.rigidbody.velocity = new Vector3(0, 0, 4);
		Do("frames 1");
		Assert.Equal(0f, car.rigidbody.torque.magnitude);
		car.rigidbody.velocity = new Vector3(0, 0, 6);
		Do("click GENERAL pauseBtnEvent", "frames 1");
		Assert.Equal(0f, car.rigidbody.torque.magnitude);
	}

	[Fact]
	public void Effect_sounds_play_on_their_channels_until_a_crash() {
		Stage();
		Do("enter car puSpeed", "hit car tunnel");
		Assert.Equal(("pickup", true, "thump", true), (car.audioScript.channel1.clip.name, car.audioScript.channel1.isPlaying, car.audioScript.channel2.clip.name, car.audioScript.channel2.isPlaying));
		car.audioScript.channel1.Stop();
		car.audioScript.channel2.Stop();
		Do("enter car FAIL", "enter car puTorque", "hit car tunnel");
		// After a crash, neither the pickup nor the tunnel hit plays a sound.
		Assert.False(car.audioScript.channel1.isPlaying || car.audioScript.channel2.isPlaying);
	}

	[Fact]
	public void Scenery_bobs_about_its_start_and_spins() {
		Stage();
		GameObject bob = GameObject.Find("FAIL");
		bob.GetComponent<Oscillator>().yOffset = 0.5f;
		float low = 9, high = -9;
		for (int i = 0; i < 300; i++) {
			Do("frames 1");
			low = System.Math.Min(low, bob.transform.position.y);
			high = System.Math.Max(high, bob.transform.position.y);
		}
		// With yOffset 0.5, FAIL swings between -0.5 and 1.5 while x and z stay at -2 and 80.
		Assert.Equal((-0.5f, 1.5f), (low, high), new Near());
		Assert.Equal((-2f, 80f), (bob.transform.position.x, bob.transform.position.z));
		Transform spin = GameObject.Find("puBoost").transform, local = GameObject.Find("puSpeed").transform;
		(spin.rotation, local.rotation) = (Quaternion.identity, Quaternion.Euler(0, 0, 90));
		(local.GetComponent<RotateGameObject>().local, local.GetComponent<RotateGameObject>().rot_speed_x) = (true, 1);
		Do("frames 10");
		// In 10 frames puBoost turns 18 degrees about world y. puSpeed, set local, turns about its
		// own x axis instead.
		Assert.Equal((0f, 18f, 0f), (spin.eulerAngles.x, spin.eulerAngles.y, spin.eulerAngles.z), new Near());
		Assert.Equal((-1f, 0f, 0f), (local.up.x, local.up.y, local.up.z), new Near());
		Assert.Equal((0f, 0.2f, 0.98f), (local.forward.x, local.forward.y, local.forward.z), new Near());
	}

	[Fact]
	public void A_label_shows_the_tilt() {
		Stage();
		Do("tilt 0.25", "frames 1");
		// The tilt value is drawn as a label.
		Assert.Contains("Label 0.25", Host.drawn);
	}
}

/*
 * Drives the free-roam levels through typed commands and checks the GUI lines that Host.drawn
 * records: the start message, pausing, crashing, replay and close. Order matters here. Play must
 * be tapped before Escape pauses or reset moves the car, and a crash refuses reset again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FreeLevelTests : Game {
	Car car;

	/// <summary>
	/// Loads free-roam level n from the menu and waits two frames so the scene is up. It then keeps
	/// the car script, which the asserts read.
	/// </summary>
	void Free(int n = 1) {
		Do("click MainMenu loadFreeLvl freeroam" + n, "frames 2");
		car = MainControl1.mc.carScript;
	}

	static string[] Gui() => Host.drawn.ToArray();

	[Fact]
	public void A_free_level_starts_pauses_and_shows_its_crash() {
		Free();
		Assert.Equal(new[] { "Button resetBtn", "Box Have fun", "Button playBtn", "Button closeBtn" }, Gui().Take(4));
		Do("tap playBtn");
		Assert.Equal((0.8f, false), (Time.timeScale, MainControl.START));
		Do("press Gas", "key Escape");
		Assert.Contains("Box Game paused", Gui());
		// While paused, the gas held before Escape gives no drive, and the front-left wheel brakes
		// at 30.
		Assert.Equal((0f, 30f, 0f), (Time.timeScale, car.wfl.brakeTorque, car.wfl.motorTorque));
		Do("tap playBtn", "frames 1");
		Assert.Equal((0.8f, 30f, false), (Time.timeScale, car.wfl.motorTorque, Shown("PausePanel")));
		Do("enter car FAIL", "frames 1");
		Assert.Contains("Box You have crashed", Gui());
		// After the crash the front-left brake rises to 90, above the 30 used for a pause.
		Assert.Equal(90f, car.wfl.brakeTorque);
		Do("tap replayBtn", "frames 2");
		Assert.Equal("freeroam1", Host.scene);
		Assert.Contains("Box Have fun", Gui());
		Do("tap closeBtn", "frames 2");
		Assert.Equal("menu", Host.scene);
	}

	[Fact]
	public void The_start_and_end_messages_stay_over_a_pause() {
		Free(2);
		Do("key Escape");
		Assert.Contains("Box Have fun", Gui());
		Assert.DoesNotContain("Box Game paused", Gui());
		Do("tap playBtn");
		Assert.False(MainControl.PAUSE);
		MainControl.END = true;
		Do("key Escape");
		Assert.Equal(new[] { "Box Stage complete, good job", "Button replayBtn", "Button nextBtn", "Button closeBtn" }, Gui().Skip(1).Take(4));
		Assert.DoesNotContain("Box Game paused", Gui());
	}

	[Fact]
	public void The_reset_button_is_refused_under_a_message_or_after_a_crash() {
		Free();
		car.transform.position = new Vector3(3, 0, 30);
		Do("tap resetBtn");
		Assert.Equal(30, car.transform.position.z);
		Do("tap playBtn", "tap resetBtn");
		Assert.Equal(0, car.transform.position.z);
		car.transform.position = new Vector3(3, 0, 30);
		Do("hit car FAIL", "tap resetBtn");
		Assert.Equal(30, car.transform.position.z);
	}
}

/*
 * Tests the main menu by scripting clicks and frame steps through the Game base class helpers.
 * They check how options are saved and read back, the rule that a first run uses touch control,
 * panel switching, the launch and advert counters, stage locking, loading through levelload, and
 * the advert, banner and exit actions. Each test asserts on the current scene, saved PlayerPrefs
 * and values held under DATA.gd.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game {

	[Fact]
	public void Settings_start_at_their_defaults_and_are_read_back_when_the_menu_loads_again() {
		// Keeps the instance from before the reload so the test can show that reloading the menu
		// creates a new DATA.gd while the old object still tests true.
		DATA first = DATA.gd;
		Assert.Equal((1, 2, 2, true, 0), (first.optSteerPos, first.optSteerRate, first.optSteerReturn, first.optMusicOn, first.optControlType));
		// Loading the menu as a free level reloads it, and three frames later the new instance
		// must read the saved options back.
		Do("click MainMenu setSteerPos 1", "click MainMenu setControlType 1", "click MainMenu setMusic", "click MainMenu loadFreeLvl menu", "frames 3");
		Assert.Equal("menu", Host.scene);
		Assert.True(first);
		Assert.NotSame(first, DATA.gd);
		// The expected values are steer position 1+1=2, control type 0+1=1, and music turned from
		// on to off.
		Assert.Equal((2, 1, false), (DATA.gd.optSteerPos, DATA.gd.optControlType, DATA.gd.optMusicOn));
		Assert.False(Get<AudioSource>("MainMenu").isPlaying);
	}

	[Fact]
	public void A_first_run_forces_touch_control_even_when_tilt_was_saved() {
		// The reset makes the load count as a first run, so the saved tilt value of 1 must be
		// overridden to 0.
		Host.Reset();
		PlayerPrefs.SetInt("optControlType", 1);
		Host.Load("menu");
		Assert.Equal((0, 2), (DATA.gd.optControlType, PlayerPrefs.GetInt("optSteerRate")));
	}

	[Fact]
	public void The_menu_opens_on_its_first_panel_with_one_banner_and_music() {
		Assert.True(Shown("pnlMain"));
		Assert.False(Shown("pnlStages") || Shown("pnlOptions"));
		// Only one of the three banner buttons may be visible.
		Assert.Single(new[] { "btnB1", "btnB2", "btnB3" }, b => Shown(b));
		Assert.True(Get<AudioSource>("MainMenu").isPlaying);
		Do("click MainMenu setMenuPanel 2");
		Assert.True(Shown("pnlStagesN"));
		Assert.False(Shown("pnlMain"));
	}

	[Fact]
	public void Each_launch_counts_and_an_advert_show_counts_while_under_three_in_ten() {
		// The menu's own Start has already run, giving three launches with one advert show.
		Assert.Equal((3f, 1f), (DATA.gd.menuLC, DATA.gd.menuAS));
		// Start is private, so reflection calls it again to imitate another launch.
		MethodInfo start = typeof(MainMenu).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic);
		(DATA.gd.menuAS, DATA.gd.menuLC) = (2, 9);
		start.Invoke(Get<MainMenu>("MainMenu"), null);
		// 2 shows in 9 launches becomes 10 launches, and 2/10 is under three in ten, so shows rise
		// to 3.
		Assert.Equal((10f, 3f), (DATA.gd.menuLC, DATA.gd.menuAS));
		DATA.gd.menuLC = 9;
		start.Invoke(Get<MainMenu>("MainMenu"), null);
		// 3 shows in 10 launches is not under three in ten, so shows stay at 3.
		Assert.Equal((10f, 3f), (DATA.gd.menuLC, DATA.gd.menuAS));
	}

	[Fact]
	public void Options_show_their_values_and_step_within_their_bounds() {
		Do("click MainMenu setMenuPanel 4", "click MainMenu prepareOptMenu");
		Assert.Contains("txtMusic: ON\n    txtControlType: Touch\n    grpSteerPos\n      txtSteerPos: Right\n    txtSteerRate: Normal\n    grpReturnRate\n      txtReturnRate: Normal", Show());
		// The steer rate goes 2-1=1 (Low), the return rate is pushed to its top of 3 (Fast), and
		// the steer position goes 1+1=2 (Left).
		Do("click MainMenu setSteerRate -1", "click MainMenu setReturnRate 5", "click MainMenu setSteerPos 1", "click MainMenu setMusic");
		Assert.Equal(("Low", "Fast", "Left", "OFF"), (Text("txtSteerRate"), Text("txtReturnRate"), Text("txtSteerPos"), Text("txtMusic")));
		Assert.Equal((1, 3, 2, 1), (PlayerPrefs.GetInt("optSteerRate"), PlayerPrefs.GetInt("optSteerReturn"), PlayerPrefs.GetInt("optSteerPos"), PlayerPrefs.GetInt("optMusicOn")));
		// Steps past the ends leave the rate at 1 and the position at 2, while the return rate
		// steps 3-1=2.
		Do("click MainMenu setSteerRate -5", "click MainMenu setSteerPos 9", "click MainMenu setReturnRate -1");
		Assert.Equal((1, 2, 2), (DATA.gd.optSteerRate, DATA.gd.optSteerPos, DATA.gd.optSteerReturn));
		Do("click MainMenu setMusic");
		Assert.Equal((true, 0), (DATA.gd.optMusicOn, PlayerPrefs.GetInt("optMusicOn")));
		Assert.True(Get<AudioSource>("MainMenu").isPlaying);
	}

	[Fact]
	public void Tilt_hides_the_touch_only_settings() {
		// A step of 5 from touch stops at 1, which is tilt.
		Do("click MainMenu setMenuPanel 4", "click MainMenu setControlType 5");
		Assert.Equal((1, "Tilt"), (DATA.gd.optControlType, Text("txtControlType")));
		Assert.False(Shown("grpSteerPos") || Shown("grpReturnRate"));
		Do("click MainMenu setControlType -3");
		Assert.True(Shown("grpSteerPos", "grpReturnRate"));
	}

	[Fact]
	public void Stages_past_the_saved_progress_are_locked() {
		// With progress 2, three main buttons open, the fourth is locked and its label is blank;
		// with progress 1, two of the three N buttons open.
		PlayerPrefs.SetInt("lastLvl", 2);
		PlayerPrefs.SetInt("lastLvlN", 1);
		Do("click MainMenu setMenuPanel 1", "click MainMenu prepareLvlMenu", "click MainMenu prepareLvlMenuN");
		Image[] images = Get<MainMenu>("MainMenu").btnLevel.Select(b => b.GetComponentInChildren<Image>()).ToArray();
		Assert.Equal(3, images.Count(i => i.sprite.name == "stage"));
		Assert.Equal("locked", images[3].sprite.name);
		Assert.Equal(("3", ""), (Text("btnLevel3/Text"), Text("btnLevel4/Text")));
		Assert.Equal(new[] { "stage", "stage", "locked" }, Get<MainMenu>("MainMenu").btnLevelN.Select(b => b.GetComponentInChildren<Image>().sprite.name));
	}

	[Fact]
	public void An_open_stage_loads_through_levelload_and_a_locked_one_does_nothing() {
		// Both stage 2 targets are locked under the default progress, so the scene stays on the
		// menu.
		Do("click MainMenu loadStageLvl 2", "click MainMenu loadStageLvlN 2", "frames 2");
		Assert.Equal("menu", Host.scene);
		Do("click MainMenu loadStageLvlN 1", "frames 1");
		// One frame after an open stage is clicked, levelload is showing with the target and level
		// number set; the next frame loads the target.
		Assert.Equal(("levelload", "levelN1", 1), (Host.scene, DATA.gd.levelToLoad, DATA.gd.currLevel));
		Do("frames 1");
		Assert.Equal("levelN1", Host.scene);
	}

	[Fact]
	public void A_free_level_is_reached_by_its_name() {
		Do("click MainMenu loadFreeLvl freeroam1", "frames 2");
		Assert.Equal("freeroam1", Host.scene);
	}

	[Fact]
	public void Adverts_banners_and_exit() {
		Do("click MainMenu showAdvert 1");
		Assert.True(Shown("pnlAdvert", "btnAd1"));
		Assert.False(Shown("btnAd2"));
		Do("click MainMenu showAdvert 2");
		Assert.True(Shown("btnAd2"));
		Assert.False(Shown("btnAd1"));
		// Opening the options after the banner click must not open a second URL.
		Do("click MainMenu clickBanner http://example.com/b1", "click MainMenu prepareOptMenu");
		Assert.Equal("http://example.com/b1", Assert.Single(Host.urls));
		Do("click MainMenu exitGame");
		Assert.True(Host.quit);
	}

	[Fact]
	public void Levelload_loads_the_scene_that_DATA_names() {
		DATA.gd.levelToLoad = "menu";
		// Loads levelload directly, bypassing the menu, to show it reads its target only from
		// DATA.gd.
		Application.LoadLevel("levelload");
		Do("frames 1");
		Assert.Equal("levelload", Host.scene);
		Do("frames 1");
		Assert.Equal("menu", Host.scene);
	}
}

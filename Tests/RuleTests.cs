/*
 * Pins down the rules the jobs rest on with case tables and worked values: width to atlas, which
 * prefs level 0 writes or keeps, gear bands, road edges, tilt and button steering, bounty per
 * layer, pay per kilometre, pause timing and the iPod title. Local functions wrap a
 * move-and-measure step so each case is one line. Several rely on Place, which moves the bike
 * directly and lets the game react on the next frame.
 */
using UnityEngine;
using Xunit;

// The rules the jobs rest on, related cases grouped.
public class RuleTests : Play {
	[Fact]
	public void AtlasAndFont_OnlyTheThreeWidthsSwitch() {
		// 800 runs after 1024 and expects the iPad3 names again, so a width that doesn't switch
		// keeps the replacement already set.
		foreach (var (width, atlas, font) in new[] { (480, "SD_Atlas-Ref", "SD_Font-Ref"), (1024, "HD_iPad3_Atlas-Ref", "HD_iPad3_Font-Ref"), (800, "HD_iPad3_Atlas-Ref", "HD_iPad3_Font-Ref") }) {
			Start("desktop", width);
			Assert.Equal(atlas, ((UIAtlas)Resources.Load("_Reference_Atlas", typeof(UIAtlas))).replacement.name);
			Assert.Equal(font, ((UIFont)Resources.Load("_Reference_Font", typeof(UIFont))).replacement.name);
		}
	}

	[Fact]
	public void InitialPrefs_IAdByPlatformAndDefaultsOnlyWhenMissing() {
		// iAD is on only for iPhone.
		Start("android");
		Assert.Equal(0, PlayerPrefs.GetInt("_kuseiAD"));
		PlayerPrefs.SetFloat("_kSfxVolume", 0.3f);
		PlayerPrefs.SetInt("_kRiderCharacter", 2);
		PlayerPrefs.SetInt("_kiAdIsVisible", 1);
		// Reloading level 0 keeps the values already stored but sets ad visibility back to 0.
		Host.Load(0);
		Run("wait 0.02");
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("_kSfxVolume"));
		Assert.Equal(2, PlayerPrefs.GetInt("_kRiderCharacter"));
		Assert.Equal(0, PlayerPrefs.GetInt("_kiAdIsVisible"));
		Start("desktop");
		Assert.Equal(0, PlayerPrefs.GetInt("_kuseiAD"));
	}

	[Fact]
	public void Gears_ShiftAtTheirDistancesAndAlertJustBefore() {
		Ride();
		// Whether the gear-up dialog starts; then back out of the band until it has played.
		bool Alert(float z) {
			Place(0, z);
			Run("wait 0.02");
			bool shown = Get<iTween>("_GearUpDialog") != null;
			Place(0, z - 100);
			Run("wait 2");
			return shown;
		}
		// The HUD copies the bike's text a frame later.
		void Shift(float z, string speed) {
			Place(0, z);
			Run("wait 0.04");
			Assert.Equal("Speed: " + speed + " Kmph", Text("Label_Speed"));
		}
		// 480 is too early for the 500 shift, while 495 alerts. After the 2000 shift, 1995 no
		// longer alerts. 4950 and 9950 alert before 5000 and 10000.
		Assert.False(Alert(480));
		Assert.True(Alert(495));
		Shift(500, "60");
		Assert.True(Alert(1995));
		Shift(2000, "80");
		Assert.False(Alert(1995));
		Assert.True(Alert(4950));
		Shift(5000, "100");
		Assert.True(Alert(9950));
		Shift(10000, "120");
	}

	[Fact]
	public void RoadBounds_StopOutwardSteeringAndSnapBackInward() {
		Ride();
		foreach (float side in new[] { 1f, -1f }) {
			// Starts just inside the 8.6 edge on each side in turn.
			Place(8.5f * side, At("_BikeController").z);
			Run("steer " + side, "wait 0.1");
			float x = At("_BikeController").x;
			// Steering outward goes past 8.6 once and then holds there. Steering back in snaps x
			// to exactly 8.6 in one frame, then moves on inward.
			Assert.True(x * side > 8.6f);
			Run("wait 0.1");
			Assert.Equal(x, At("_BikeController").x);
			Run("steer " + -side, "wait 0.02");
			Assert.Equal(8.6f * side, At("_BikeController").x);
			Run("wait 0.1");
			Assert.True(At("_BikeController").x * side < 8.6f);
		}
	}

	[Fact]
	public void Tilt_HasADeadZoneAndFollowsTheSensitivity() {
		Ride("android", "Motion", "0");
		float Steer(string tilt) {
			Run("tilt " + tilt, "wait 0.02");
			return BikeController.steer;
		}
		// Tilt works against steer. With sensitivity 1, -0.01 falls in the dead zone, -0.04 gives
		// 0.34, 0.1 gives -0.85 and -0.5 gives 1.7.
		Assert.Equal(0f, Steer("-0.01"));
		Assert.Equal(0.34f, Steer("-0.04"), 3);
		Assert.Equal(-0.85f, Steer("0.1"), 3);
		Assert.Equal(1.7f, Steer("-0.5"), 3);
		// At half sensitivity, -0.1 gives 0.425, half the 0.85 that a tilt of 0.1 gives at full
		// sensitivity with the sign flipped, and -0.03 now falls in the dead zone.
		PlayerPrefs.SetFloat("_kMotionSenstivity", 0.5f);
		Assert.Equal(0.425f, Steer("-0.1"), 3);
		Assert.Equal(0f, Steer("-0.03"));
	}

	[Fact]
	public void SteerButtons_RampUpWhileHeld() {
		Ride("android", "Buttons", "0");
		// (912, 64) is the right button on 960x640. One frame of hold gives 0.1 + 0.9 × 0.02 /
		// 0.15 = 0.22, reaching 1 after 0.15 s.
		Run("touch 912 64", "wait 0.02");
		Assert.Equal(0.1f + 0.9f * 0.02f / 0.15f, BikeController.steer, 3);
		Run("wait 0.2");
		Assert.Equal(1f, BikeController.steer);
		// Release drops steer to 0 at once. (48, 64) is the left button with the same ramp,
		// negative, and a touch at the centre hits no button.
		Run("release", "wait 0.02");
		Assert.Equal(0f, BikeController.steer);
		Run("touch 48 64", "wait 0.02");
		Assert.Equal(-(0.1f + 0.9f * 0.02f / 0.15f), BikeController.steer, 3);
		Run("touch 480 320", "wait 0.02");
		Assert.Equal(0f, BikeController.steer);
	}

	[Fact]
	public void Bounty_EachLayerAddsItsAmountAndOthersNothing() {
		Ride();
		// A coin stack adds 100, then a bag adds 500 more with its own sound; a car and a marker
		// add nothing.
		Run("hit Enter_Marker_2", "hit Coin_Stack");
		Assert.Equal(100, BikeController.bountyEarned);
		Run("hit Bag");
		Assert.Equal(600, BikeController.bountyEarned);
		Assert.True(Get<AudioSource>("_BagSound").isPlaying);
		Run("hit Car_coming", "hit Enter_Marker_1");
		Assert.Equal(600, BikeController.bountyEarned);
	}

	[Fact]
	public void Stats_PayWholeKilometresAndKeepTotalAndBest() {
		Ride();
		Place(0, 3700);
		// 3.7 km pays whole kilometres only, 3 × 500 = 1500, plus the coin's 50.
		Run("wait 0.02", "hit Enter_Marker_2", "hit Coin", "hit Obstacle_coming", "wait 3.1");
		Assert.Equal("3.7Km", Text("Label_DistanceTotal"));
		Assert.Equal("1500$", Text("Label_DistanceToBounty"));
		Assert.Equal("1550$", Text("Label_Earnings"));
		Assert.Equal("1550$", Text("Label_PersonalBest"));
		// The second run's bag adds 500 to the total, 1550 + 500 = 2050, while the best stays
		// 1550.
		Run("click btnGameStatsPanel_Restart_Clicked", "wait 0.1", "hit Enter_Marker_2", "hit Bag", "hit Obstacle_coming", "wait 3.1");
		Assert.Equal("500$", Text("Label_Earnings"));
		Assert.Equal("2050$", Text("Label_TotalBounty"));
		Assert.Equal(2050, PlayerPrefs.GetInt("_kTotalBountyBalance"));
		Assert.Equal("1550$", Text("Label_PersonalBest"));
		// A tie leaves the stored best untouched: clear it mid-run and it stays cleared.
		Run("click btnGameStatsPanel_Restart_Clicked", "wait 0.1");
		Place(0, 3700);
		// This run earns 1550 again, so the total becomes 2050 + 1550 = 3600.
		Run("wait 0.02", "hit Enter_Marker_2", "hit Coin", "click btnGameStatsPanel_ResetPersonalBest_Clicked", "hit Obstacle_coming", "wait 3.1");
		Assert.Equal("1550$", Text("Label_PersonalBest"));
		Assert.Equal(0, PlayerPrefs.GetInt("_kPersonalBestBounty"));
		Assert.Equal("3600$", Text("Label_TotalBounty"));
	}

	[Fact]
	public void Pause_StopsTimeOnlyAfterTheMenuIsIn() {
		Ride();
		// At 1.66 s the menu is already in but time still runs; by 1.72 s time has stopped.
		Run("click btnGameControlsPanel_Pause_Clicked", "wait 1.66");
		Assert.Equal(0f, At("_PanelPauseMenu").y);
		Assert.Equal(1f, Time.timeScale);
		Run("wait 0.06");
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void IPodTitle_IsNoneWithAnEmptyQueueAndKeptWhilePaused() {
		Ride("iphone", "Motion", "0");
		MediaPlayerBinding.pause();
		MediaPlayerBinding.queue.Clear();
		// With an empty queue the title reads none.
		Run("check Checkbox_UseiPod on", "click btnPauseMenuPanel_Checkbox_Clicked", "wait 0.02");
		Assert.Equal("none", Text("Label_SongTitle"));
		MediaPlayerBinding.pause();
		// While the player is paused, a newly queued song doesn't change the shown title.
		Run("songs One", "wait 0.02");
		Assert.Equal("none", Text("Label_SongTitle"));
	}
}

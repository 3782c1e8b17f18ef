/*
 * Drives the game end to end through the Play helpers. Each test starts a platform or a ride,
 * types the commands a player would, then reads positions, labels, prefs, animation clips and
 * engine state. Waits are counted at 50 frames a second, so a time in a test is a frame count: 2.1
 * s is 105 frames. Each test restarts with Start or Ride before it reads anything. The GameCenter
 * and media bindings are static, so some tests set them by hand before starting.
 */
using System;
using UnityEngine;
using Xunit;

// One test a job of ../shared/GAME.md, in its order.
public class JobTests : Play {
	[Fact]
	public void Start_WritesDefaultsAndSwitchesToTheScreensAtlasAndFont() {
		// On iPhone at the default width of 960, the defaults land as listed and the HD atlas and
		// font are chosen.
		Start("iphone");
		Assert.Equal(1, PlayerPrefs.GetInt("_kuseiAD"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("_kMotionSenstivity"));
		Assert.Equal(1, PlayerPrefs.GetInt("_kRiderCharacter"));
		Assert.Equal(0, PlayerPrefs.GetInt("_kiAdIsVisible"));
		Assert.Equal("HD_Atlas-Ref", ((UIAtlas)Resources.Load("_Reference_Atlas", typeof(UIAtlas))).replacement.name);
		Assert.Equal("HD_Font-Ref", ((UIFont)Resources.Load("_Reference_Font", typeof(UIFont))).replacement.name);
	}

	[Fact]
	public void Menu_FadesInAndSlidesItsPanels() {
		Start();
		Run("wait 0.5");
		// Half a second in, the camera fade is part way through, neither opaque nor clear.
		float alpha = Get<GUITexture>("iTween Camera Fade").color.a;
		Assert.InRange(alpha, 0.01f, 0.99f);
		// Four seconds in, the fade is done and the main panel has slid in from x 10 to x 0.
		Run("wait 3.5");
		Assert.Equal(0f, Get<GUITexture>("iTween Camera Fade").color.a);
		Assert.Equal(0f, At("_PanelMain").x);
		// 2.1 s lets the slide finish. Main moves out to -10 while options come in from 10, and
		// Back reverses both.
		Run("click btnMainPanel_Options_Clicked", "wait 2.1");
		Assert.Equal(-10f, At("_PanelMain").x);
		Assert.Equal(0f, At("_PanelOptions").x);
		Run("click btnOptionsPanel_Back_Clicked", "wait 2.1");
		Assert.Equal(0f, At("_PanelMain").x);
		Assert.Equal(10f, At("_PanelOptions").x);
	}

	[Fact]
	public void Options_WriteSlidersAndCheckboxesToPrefsAndVolumes() {
		Start();
		// One frame is enough for the options to reach the prefs, the volumes and the listener.
		// With all sounds off, the listener is muted.
		Run("slider Slider_Music 0.4", "slider Slider_SFX 0.3", "check Checkbox_AllSounds off", "check Checkbox_Vibration off", "wait 0.02");
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("_kMusicVolume"));
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("_kSfxVolume"));
		Assert.Equal(0, PlayerPrefs.GetInt("_kUseAllSounds"));
		Assert.Equal(0, PlayerPrefs.GetInt("_kUseDeviceVibration"));
		Assert.Equal(0.4f, Get<AudioSource>("_BGAudio").volume);
		Assert.Equal(0.3f, Get<AudioSource>("_BikeController").volume);
		Assert.Equal(0f, AudioListener.volume);
		PlayerPrefs.SetFloat("_kMotionSenstivity", 0.25f);
		// Reloading the menu reads the prefs back into the widgets, including a pref written
		// directly by the test.
		Host.Load(2);
		Assert.Equal(0.25f, Get<UISlider>("Slider_Motion").sliderValue);
		Assert.False(Get<UICheckbox>("Checkbox_AllSounds").isChecked);
	}

	[Fact]
	public void RiderSelection_StoresHighlightsAndSpawnsTheRider() {
		Start();
		Run("click btnSelectRiderPanel_2_Alex_Clicked", "wait 0.6");
		Assert.Equal(2, PlayerPrefs.GetInt("_kRiderCharacter"));
		// The highlight sits at local x 0.6 under the rider panel.
		Assert.Equal(0.6f, Find("Highlight").transform.localPosition.x, 4);
		Host.Load(2);
		Run("wait 0.8");
		Assert.Equal(10.60033f, At("Highlight").x, 4);
		// Play spawns a copy of the chosen rider only.
		Run("click btnMainPanel_Play_Clicked", "wait 1");
		Assert.NotNull(Find("Rider_Alex(Clone)"));
		Assert.Null(Find("Rider_Mike(Clone)"));
	}

	[Fact]
	public void PlatformLayouts_HideWhatTheirCodeHides() {
		// Cleared first, so only the iPhone start signs in.
		GameCenterBinding.authenticated = false;
		foreach (string platform in new[] { "desktop", "android", "iphone" }) {
			Start(platform);
			Assert.Equal(platform == "iphone", GameCenterBinding.isPlayerAuthenticated());
			// A height of 1000 means the item was moved away: mobile options only on desktop, the
			// GameCenter badge everywhere but iPhone, and the quit button only on iPhone.
			Assert.Equal(platform == "desktop", At("_MobileOptions").y == 1000);
			Assert.Equal(platform != "iphone", At("Texture_GameCenter").y == 1000);
			Assert.Equal(platform == "iphone", At("Button_Quit").y == 1000);
			// Desktop lowers the common options to -0.2; phones leave them at 0.
			Assert.Equal(platform == "desktop" ? -0.2f : 0f, At("_CommonOptions").y, 4);
			// This click starts the ride on every platform. The iPod items in its pause menu are
			// moved away everywhere but iPhone.
			Run("click btnPlayPanel_Motion_Clicked", "wait 1");
			Assert.Equal(platform != "iphone", At("_iPodStuff").y == 1000);
			Assert.Equal(platform != "iphone", At("Checkbox_UseiPod").y == 1000);
		}
	}

	[Fact]
	public void Play_LoadsTheRideOrAsksForAControlFirst() {
		Start();
		// On desktop, Play loads the ride after a short delay: the menu is still up at 0.6 s, and
		// the ride is loaded by 0.8 s.
		Run("click btnMainPanel_Play_Clicked", "wait 0.6");
		Assert.Equal(2, Application.loadedLevel);
		Run("wait 0.2");
		Assert.Equal(3, Application.loadedLevel);
		Start("android");
		// A phone brings in the play panel to pick a control instead. Buttons stores control
		// option 2 and loads the ride.
		Run("click btnMainPanel_Play_Clicked", "wait 2.1");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(0f, At("_PanelPlay").x);
		Run("click btnPlayPanel_Buttons_Clicked", "wait 1");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(2, PlayerPrefs.GetInt("_kControlOption"));
		Start("iphone");
		// Output captures what the click prints, which names the all-time leaderboards.
		Assert.Contains("leaderboards, AllTime", Output("click btnMainPanel_GameCenter_Clicked"));
		Run("click btnMainPanel_Quit_Clicked");
		Assert.True(Host.quit);
	}

	[Fact]
	public void RideStart_BringsInTheControlsAndTheSteerButtons() {
		// After the one-second click wait, the controls are still up at y 4 and the buttons are
		// hidden. 15 s more brings both in at their places.
		Ride("android", "Buttons", "0");
		Assert.Equal(4f, At("_PanelGameControls").y);
		Assert.False(Get<GUITexture>("Button_moveRight").enabled);
		Run("wait 15");
		Assert.Equal(0f, At("_PanelGameControls").y);
		Assert.True(Get<GUITexture>("Button_moveRight").enabled);
		Assert.Equal(0.95f, At("Button_moveRight").x, 4);
		Assert.Equal(0.05f, At("Button_moveLeft").x, 4);
	}

	[Fact]
	public void Steering_MovesLeansAndPitchesTheEngine() {
		Ride();
		// Half a second at full steer moves the bike 1.5 to the right, 3 a second, and leans the
		// body. Back at 0, the lean is gone within 0.1 s.
		Run("steer 1", "wait 0.5");
		Assert.Equal(1.5f, At("_BikeController").x, 1);
		Assert.NotEqual(0f, Find("body").transform.localRotation.z);
		Run("steer 0", "wait 0.1");
		Assert.Equal(0f, Find("body").transform.localRotation.z, 4);
		// Gear one is 40, and 40 times 0.45454547 is 18.18 a second. Over a wheel of radius 0.35
		// that is about 496 turns a minute, so the pitch is 496 / 600 + 1 ≈ 1.827.
		float rpm = 40 * 0.45454547f * 60 / (2 * (float)Math.PI * 0.35f);
		Assert.Equal(rpm / 600 + 1, Get<AudioSource>("_BikeController").pitch, 3);
	}

	[Fact]
	public void Gears_ShowSpeedAndDistanceAndShiftUp() {
		Ride();
		Assert.Equal("Speed: 40 Kmph", Text("Label_Speed"));
		float z = At("_BikeController").z;
		Run("wait 1");
		// One second in gear one covers about 18.2 along z. The distance label shows z in km to
		// one decimal place.
		Assert.Equal(40 * 0.45454547f, At("_BikeController").z - z, 1);
		Assert.Equal("Dist: " + (At("_BikeController").z / 1000).ToString("f1") + " Km", Text("Label_Distance"));
		// 495 is inside the alert band before the 500 shift, so the gear-up dialog gets an iTween.
		// At 500, the label reads 60 two frames later.
		Place(0, 495);
		Run("wait 0.02");
		Assert.NotNull(Get<iTween>("_GearUpDialog"));
		Place(0, 500);
		Run("wait 0.04");
		Assert.Equal("Speed: 60 Kmph", Text("Label_Speed"));
		// The gear buttons step one gear up or down.
		Run("click btnGameControlsPanel_GearUp_Clicked", "wait 0.04");
		Assert.Equal("Speed: 80 Kmph", Text("Label_Speed"));
		Run("click btnGameControlsPanel_GearDown_Clicked", "wait 0.04");
		Assert.Equal("Speed: 60 Kmph", Text("Label_Speed"));
	}

	[Fact]
	public void Road_LeapfrogsAndPlacesCollectiblesAndTraffic() {
		Ride();
		// Entering road 2 moves road 1 from 0 to 852 and puts the collectibles at 430, 4 past road
		// 2's start. Entering road 1 repeats that from 852, and only one collectibles copy
		// remains.
		Run("hit Enter_Marker_2", "wait 0.02");
		Assert.Equal(852f, At("_Road_1").z);
		Assert.Equal(430f, At("_Collectibles(Clone)").z);
		Run("hit Enter_Marker_1", "wait 0.02");
		Assert.Equal(1278f, At("_Road_2").z);
		Assert.Equal(856f, At("_Collectibles(Clone)").z);
		Assert.Single(Host.scene, go => go.name == "_Collectibles(Clone)");
		// A car hitting the traffic trigger moves it from 100 to 500.
		Run("hit _TrafficTrigger Car_coming");
		Assert.Equal(500f, At("_TrafficTrigger").z);
	}

	[Fact]
	public void Bounty_CoinAddsFiftyWithItsSound() {
		Ride();
		// The coin is hit after entering road 2, where the collectibles copy has just been placed.
		Run("hit Enter_Marker_2", "hit Coin", "wait 0.02");
		Assert.Equal("Bounty: $ 50", Text("Label_Bounty"));
		Assert.True(Get<AudioSource>("_CoinSound").isPlaying);
	}

	[Fact]
	public void Tricks_KeysAndTouchesPlayTricksAndWheelies() {
		Ride();
		// A key counts for one frame: Return plays one of the drive-act tricks and Space plays the
		// wheelie.
		Run("key Return", "wait 0.02");
		Assert.StartsWith("drive-act-", Clip());
		Run("key Space", "wait 0.02");
		Assert.Equal("whellie", Clip());
		Ride("android");
		// On Android, a tap plays a trick and a sideways swipe of 30 plays a wheelie. Release
		// clears the touch before the next one.
		Run("touch 480 320", "wait 0.02", "release");
		Assert.StartsWith("drive-act-", Clip());
		Run("touch 480 320 moved 30 0", "wait 0.02", "release");
		Assert.Equal("whellie", Clip());
	}

	[Fact]
	public void Crash_EndsTheRun() {
		Ride();
		// Within 1.1 s of the crash, the controls fade out, the traffic, collectibles and cylinder
		// are removed, the skybox is spawned, the sound plays and the camera leaves the bike at
		// height 18.
		Run("hit Enter_Marker_2", "hit Obstacle_coming", "wait 1.1");
		Assert.Equal(0f, Get<UIPanelAlpha>("_PanelGameControls").alpha);
		foreach (string gone in new[] { "_Vehicles_coming", "_Vehicles_going", "_Collectibles(Clone)", "pCylinder1" })
			Assert.Null(Find(gone));
		Assert.NotNull(Find("_GameOverSkybox(Clone)"));
		Assert.True(Get<AudioSource>("_GameOverSound").isPlaying);
		Assert.False(Get<SmoothFollow>("Main Camera").enabled);
		Assert.Equal(18f, At("Main Camera").y, 3);
		Assert.Equal(4f, At("_PanelGameStats").y);
		// The stats slide in over the next 3.6 s and the camera orbit starts; 19 s later the orbit
		// stops.
		Run("wait 3.6");
		Assert.Equal(0f, At("_PanelGameStats").y);
		Assert.True(Get<GOAnim>("Main Camera").enabled);
		Run("wait 19");
		Assert.False(Get<GOAnim>("Main Camera").enabled);

		// Hit before the intro ends: its end starts the ride again and the bike's script throws every
		// frame; the engine logs that and the run still ends with the stats.
		Ride(wait: "0");
		// Crashing one second in leaves the distance at 0.0Km.
		Run("hit Obstacle_coming", "wait 14");
		Assert.Equal("0.0Km", Text("Label_DistanceTotal"));
		Assert.Equal(0f, At("_PanelGameStats").y);
	}

	[Fact]
	public void Stats_ReportTheRunAndItsScoresOnIPhone() {
		// Cleared so that both board entries come from this run alone.
		GameCenterBinding.boards.Clear();
		Ride("iphone");
		Place(0, 2000);
		// At z 2000, a bag gives 500 and two whole km give 1000 at 500 each. The run earns 1500,
		// which is also the total, the best and both posted scores.
		Run("wait 0.02", "hit Enter_Marker_2", "hit Bag", "hit Obstacle_coming", "wait 3.1");
		Assert.Equal("500$", Text("Label_BountyEarned"));
		Assert.Equal("2.0Km", Text("Label_DistanceTotal"));
		Assert.Equal("1000$", Text("Label_DistanceToBounty"));
		Assert.Equal("1500$", Text("Label_Earnings"));
		Assert.Equal("1500$", Text("Label_TotalBounty"));
		Assert.Equal("1500$", Text("Label_PersonalBest"));
		Assert.Equal(1500, GameCenterBinding.boards["extremebiking_personal_best"]);
		Assert.Equal(1500, GameCenterBinding.boards["extremebiking_career_total"]);
	}

	[Fact]
	public void StatsButtons_ResetRestartQuitAndShowTheBoards() {
		Ride("iphone");
		// Reset clears both the shown and the stored best. Restart reloads level 3 with the stats
		// back at y 4. Quit waits more than 0.7 s before the menu loads.
		Run("hit Enter_Marker_2", "hit Coin", "hit Obstacle_coming", "wait 3.1", "click btnGameStatsPanel_ResetPersonalBest_Clicked");
		Assert.Equal("0$", Text("Label_PersonalBest"));
		Assert.Equal(0, PlayerPrefs.GetInt("_kPersonalBestBounty"));
		Assert.Contains("leaderboards, AllTime", Output("click btnGameStatsPanel_GameCenter_Clicked"));
		Run("click btnGameStatsPanel_Restart_Clicked", "wait 0.02");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(4f, At("_PanelGameStats").y);
		Run("hit Obstacle_coming", "wait 3.1", "click btnGameStatsPanel_Quit_Clicked", "wait 0.7");
		Assert.Equal(3, Application.loadedLevel);
		Run("wait 0.2");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void AfterGameOver_TheRiderIsResetOrRidesOffThenTheScriptStops() {
		// Riding on means the driving loop plays and the bike covers 18.18 a second again, gear
		// one's 40 times 0.45454547.
		void RidesOnInGearOne() {
			Assert.Equal("drive-loop", Clip());
			float from = At("_BikeController").z;
			Run("wait 1");
			Assert.Equal(40 * 0.45454547f, At("_BikeController").z - from, 1);
		}
		// Return or a tap after the crash resets the rider at once.
		Ride("android");
		// A tap one second after the crash resets the rider straight away to the start-engine
		// clip.
		Run("hit Obstacle_coming", "wait 1", "touch 480 320", "wait 0.02", "release");
		Assert.Equal("start-engine", Clip());
		Ride();
		// Return one second after the crash restarts the rider; 2.6 s later it rides on in gear
		// one.
		Run("hit Obstacle_coming", "wait 1", "key Return", "wait 2.6");
		RidesOnInGearOne();

		Ride();
		// With no input, the rider rides off by itself within 21.1 s. 11 s after that, the bike's
		// script is disabled and the bike stays where it is.
		Run("hit Obstacle_coming", "wait 21.1");
		RidesOnInGearOne();
		Run("wait 11");
		Assert.False(Get<BikeController>("_BikeController").enabled);
		float z = At("_BikeController").z;
		Run("wait 1");
		Assert.Equal(z, At("_BikeController").z);
	}

	[Fact]
	public void PauseMenu_PausesResumesAndQuits() {
		Ride();
		// The pause menu comes in and time stops within 1.8 s.
		Run("click btnGameControlsPanel_Pause_Clicked", "wait 1.8");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, At("_PanelPauseMenu").y);
		// Frames still run at time scale 0, so a pref changed while paused reaches the music
		// within one frame.
		PlayerPrefs.SetFloat("_kMusicVolume", 0.2f);
		Run("wait 0.02");
		Assert.Equal(0.2f, Get<AudioSource>("_BGAudio").volume);
		// Resume swaps the panels back, restores time and brings the distance label up to date
		// with the bike's text.
		Run("click btnPauseMenuPanel_Resume_Clicked", "wait 1.6");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(4f, At("_PanelPauseMenu").y);
		Assert.Equal(0f, At("_PanelGameControls").y);
		Assert.Equal(Get<GUIText>("_Distance").text, Text("Label_Distance"));
		Run("click btnGameControlsPanel_Pause_Clicked", "wait 1.8", "click btnPauseMenuPanel_Quit_Clicked", "wait 0.9");
		Assert.Equal(2, Application.loadedLevel);
		// Resume or quit before time has stopped: the pending stop is cancelled.
		Ride();
		// Resuming or quitting at 1 s, before the stop, leaves time running, and the quit still
		// reaches the menu.
		Run("click btnGameControlsPanel_Pause_Clicked", "wait 1", "click btnPauseMenuPanel_Resume_Clicked", "wait 1");
		Assert.Equal(1f, Time.timeScale);
		Run("click btnGameControlsPanel_Pause_Clicked", "wait 1", "click btnPauseMenuPanel_Quit_Clicked", "wait 0.9");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void IPod_SwapsTheMusicAndShowsTheTrack() {
		Ride("iphone");
		// Starting with the player paused and the default repeat mode shows that the checkbox sets
		// repeat to All and shuffle to Off itself.
		MediaPlayerBinding.pause();
		MediaPlayerBinding.repeatMode = MusicRepeatMode.Default;
		// Checking the box and clicking it hands the music to the iPod: the game's music is
		// disabled and the iPod items are scaled in.
		Run("songs One|Two|Three", "check Checkbox_UseiPod on", "click btnPauseMenuPanel_Checkbox_Clicked", "wait 0.02");
		Assert.False(Get<AudioSource>("_BGAudio").enabled);
		Assert.Equal(1f, Find("_iPodStuff").transform.localScale.x);
		Assert.Equal(MusicRepeatMode.All, MediaPlayerBinding.repeatMode);
		Assert.Equal(MusicShuffleMode.Off, MediaPlayerBinding.shuffleMode);
		Assert.Equal("One", Text("Label_SongTitle"));
		Run("click btnPauseMenuPanel_Next_Clicked", "wait 0.02");
		Assert.Equal("Two", Text("Label_SongTitle"));
		Run("click btnPauseMenuPanel_Previous_Clicked", "wait 0.02");
		Assert.Equal("One", Text("Label_SongTitle"));
		// The playlist click prints the queue joined with " | ".
		Assert.Contains("One | Two | Three", Output("click btnPauseMenuPanel_OpenPlaylist_Clicked"));
		// Turning the box off stops the player and enables the game's music again.
		Run("check Checkbox_UseiPod off", "click btnPauseMenuPanel_Checkbox_Clicked");
		Assert.False(MediaPlayerBinding.isPlaying());
		Assert.True(Get<AudioSource>("_BGAudio").enabled);
	}

	[Fact]
	public void Viewport_FollowsItsCornerMarkers() {
		Start();
		Run("wait 0.02");
		Camera camera = Get<Camera>("Viewport Camera");
		// At 960x640 the rect starts at x 1/3 and y 0.25, one third wide and half high, with an
		// orthographic size of 0.5.
		Assert.Equal(new Rect(320 / 960f, 0.25f, 320 / 960f, 0.5f), camera.rect);
		Assert.Equal(0.5f, camera.orthographicSize);
	}
}

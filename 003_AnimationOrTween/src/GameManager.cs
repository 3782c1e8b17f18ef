/*
 * Runs the riding scene's UI and end-of-run flow. Awake hides platform-specific widgets and caches
 * audio sources. Start loads the saved bounty totals from PlayerPrefs, and Update copies HUD text
 * and reapplies sound settings every frame. Most other methods are iTween sequences that move the
 * controls, pause and stats panels and the on-screen buttons. Pause, resume and quit share
 * Time.timeScale: a pause freezes time once its tweens end, while resume and quit restore time and
 * cancel a pause still waiting. At game over, GameState_GameOver clears scene objects and runs a
 * camera animation, and Show_GameStatsScreen computes earnings, saves them and reports scores to
 * Game Center.
 */
using UnityEngine; 
using System.Collections;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Static, so its value outlives this component; Start resets it to false, and
	/// GameControlsPanel_Anim_EnterAfterCrashReset brings the controls back only while it is false.
	/// </summary>
	public static bool isGameOver;
	
	/// <summary>
	/// Spawned at the main camera's position during GameState_GameOver.
	/// </summary>
	public Transform GameOver_skybox;
	public GameObject mainCamera;
	public BikeController obj_BikeController;
	
	public GameObject panelGameControls;
	public GameObject panelPauseMenu;
	public GameObject panelGameStats;
	/// <summary>
	/// Set to 0 once the crash exit finishes and back to 1 on the post-crash re-entry.
	/// </summary>
	public UIPanelAlpha panelGameControlsAlpha;
	
	private AudioSource bgAudio;	
	private AudioSource bgsfx;	
	public AudioSource gameOverSound;	
	
	private int muteAllSounds;
	
	private AudioSource bikeEngineSound;	
	
	// Gear info panel
	public GameObject go_SpeedingUp;
	
	// Debug HUD
	public UILabel lbl_distance;
	public UILabel lbl_speed;
	public UILabel lbl_bounty;

	// Source of the data for the HUD
	public GUIText debug_Speed;
	public GUIText debug_distance;
	public GUIText debug_bounty;
	
	// These buttons are only visible is the mobile player uses 'buttons' as controller option
	public GUITexture moveLeftButton_GUITex;
	public GUITexture moveRightButton_GUITex;
	
	// iPod Touch stuff
	public UILabel lbl_songTitle;
	public UICheckbox panelPauseMenu_iPodCheckbox;
	/// <summary>
	/// Set when the iPod checkbox is ticked and cleared when it is unticked or on quit; while true,
	/// Update refreshes the song title every frame.
	/// </summary>
	private bool canDisplayCurrentMediaPlayerTrack;
	
	// Game Center & stats stuff
	public UILabel lbl_personalbestbounty;
	/// <summary>
	/// Best single-run earnings, kept in the _kPersonalBestBounty key.
	/// </summary>
	private int _personalbestbounty;
		
	public UILabel lbl_bountyEarned;
	private int _bountyEarned;
	
	public UILabel lbl_distanceToBountyTotal;
	private int _distanceToBountyTotal;
	
	public UILabel lbl_distanceTotal;
	private float _distanceTotal;
	
	public UILabel lbl_earnings;
	private int _earnings;
	
	public UILabel lbl_totalBounty;
	/// <summary>
	/// Career balance read from _kTotalBountyBalance in Start; Show_GameStatsScreen adds each run's
	/// earnings to it.
	/// </summary>
	private int _totalBounty;




	private void Awake ()
	{
		// Screens at least 1024 pixels wide get the controls panel narrowed to 0.9 on X, while Y
		// and Z keep their scale.
		if(Screen.width >= 1024){
			Debug.Log(" *** resettings scale ***");
			Vector3 temp = panelGameControls.transform.localScale;
			temp.x = 0.9f;
			panelGameControls.transform.localScale = temp;
		}
		
		
		
		// A missing key also reads 0, which counts as non-mobile. Widgets are moved to y 1000
		// rather than deactivated, so later GameObject.Find calls for _iPodStuff, which only find
		// active objects, still succeed.
		if(PlayerPrefs.GetInt("_kUseMobileControls") == 0){
			// hide Game Center icon if device is NOT mobile
			GameObject.Find ("Texture_GameCenter").transform.position = new Vector3(0, 1000, 0);
			
			// hide the iPod stuff if device is NOT mobile
			GameObject.Find ("_iPodStuff").transform.position = new Vector3(0, 1000, 0);
			GameObject.Find ("Checkbox_UseiPod").transform.position = new Vector3(0, 1000, 0);
		
		}else{
			// Mobile players on Android get the same hiding as non-mobile players.
			if(PlayerPrefs.GetInt("_kIsPlayerAndroid") == 1){
				// hide Game Center icon if the mobile user is running Android OS
				GameObject.Find ("Texture_GameCenter").transform.position = new Vector3(0, 1000, 0);
			
				// hide the iPod stuff if the mobile user is running Android OS
				GameObject.Find ("_iPodStuff").transform.position = new Vector3(0, 1000, 0);
				GameObject.Find ("Checkbox_UseiPod").transform.position = new Vector3(0, 1000, 0);
			}
		}
		
		
		
		// Cached once because GetDataFromPlayerPrefs sets these volumes every frame; if a named
		// object is missing, these lines throw.
		bgAudio = GameObject.Find("_BGAudio").GetComponent<AudioSource>();
		bgsfx = GameObject.Find("_BGSFX").GetComponent<AudioSource>();
		bikeEngineSound = GameObject.Find("_BikeController").GetComponent<AudioSource>();
	}

	
	private void Start ()
	{
		isGameOver = false;
		
		
		// load in personal best bounty
		if(PlayerPrefs.HasKey("_kPersonalBestBounty")){
			_personalbestbounty = PlayerPrefs.GetInt("_kPersonalBestBounty");
		}else{
			_personalbestbounty = 0;
			PlayerPrefs.SetInt("_kPersonalBestBounty", 0);
		}
		
		
		// Per-run figures start at zero and are only filled in by Show_GameStatsScreen.
		_bountyEarned = 0;
		_distanceToBountyTotal = 0;
		_distanceTotal = 0f;
		_earnings = 0;
		
		
		if(PlayerPrefs.HasKey("_kTotalBountyBalance")){
			_totalBounty = PlayerPrefs.GetInt("_kTotalBountyBalance");
		}else{
			_totalBounty = 0;
			PlayerPrefs.SetInt("_kTotalBountyBalance", 0);
		}
	}

	
	private void Update ()
	{
		// The GUIText fields hold the live values, and the labels only mirror them, once per
		// frame.
		lbl_bounty.text = debug_bounty.text;
		lbl_speed.text = debug_Speed.text;
		lbl_distance.text = debug_distance.text;
		
		// Sound settings are read again every frame, so stored changes take effect without a
		// restart.
		GetDataFromPlayerPrefs();
		
		
		if(canDisplayCurrentMediaPlayerTrack)
			PauseMenuPanel_DisplayCurrentTrackTitle();
	}

	
	private void GetDataFromPlayerPrefs ()
	{
		// The key must be exactly 1 for any sound; a missing key reads 0 and sets the global
		// listener volume to 0.
		if(PlayerPrefs.GetInt("_kUseAllSounds") == 1){
			AudioListener.volume = 1f;
		}else{
			AudioListener.volume = 0f;
		}
		


		// A missing volume key reads 0f and silences that source; the engine sound shares the
		// effects volume.
		bgAudio.volume = PlayerPrefs.GetFloat("_kMusicVolume");
		bgsfx.volume = PlayerPrefs.GetFloat("_kSfxVolume");
		
		bikeEngineSound.volume = PlayerPrefs.GetFloat("_kSfxVolume");
	}
	
	
	private IEnumerator DisplayDialog_ShiftingGearUp ()
	{
		// Bounces the object through three scales, then squashes it to 30x1x1 and settles it at 1.
		// Some waits (0.4 s) are shorter than their tweens (0.5 s), so the next ScaleTo starts
		// while the previous one is still running.
		iTween.ScaleTo(go_SpeedingUp, new Vector3(60, 60, 60), 0.5f);
		yield return new WaitForSeconds(0.4f);
		
		iTween.ScaleTo(go_SpeedingUp, new Vector3(51, 50, 55), 0.5f);
		yield return new WaitForSeconds(0.5f);
		
		iTween.ScaleTo(go_SpeedingUp, new Vector3(65, 70, 65), 0.6f);
		yield return new WaitForSeconds(0.4f);
		
		iTween.ScaleTo(go_SpeedingUp, new Vector3(30, 1, 1), 0.15f);
		yield return new WaitForSeconds(0.2f);
		
		iTween.ScaleTo(go_SpeedingUp, new Vector3(1, 1, 1), 0.1f);
	}
	
	
	private IEnumerator enableButtonControls_OnStartUp ()
	{
		// Only mobile players with _kControlOption 2 see the buttons; for everyone else the
		// coroutine ends at once.
		if(PlayerPrefs.GetInt("_kUseMobileControls") == 1 && PlayerPrefs.GetInt("_kControlOption") == 2){		
			yield return new WaitForSeconds(2f);
			
			moveLeftButton_GUITex.enabled = true;
			moveRightButton_GUITex.enabled = true;
			
			// MoveFrom animates from the given x back to each button's current x, so the buttons
			// spring out from x 0.6 and 0.4 after the 2 s wait.
			iTween.MoveFrom(moveRightButton_GUITex.gameObject, iTween.Hash("x", 0.6, "delay", 0.0f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce, "space", Space.Self));
			iTween.MoveFrom(moveLeftButton_GUITex.gameObject, iTween.Hash("x", 0.4, "delay", 0.0f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce, "space", Space.Self));
		}
	}
	
	
	private void enableButtonControls ()
	{
		// Brings the buttons back to x 0.95 and 0.05 of the viewport after 0.1 s.
		iTween.MoveTo(moveRightButton_GUITex.gameObject, iTween.Hash("x", 0.95, "delay", 0.1f, "time", 1.0f, "easetype", iTween.EaseType.easeInBounce, "space", Space.Self));
		iTween.MoveTo(moveLeftButton_GUITex.gameObject, iTween.Hash("x", 0.05, "delay", 0.1f, "time", 1.0f, "easetype", iTween.EaseType.easeInBounce, "space", Space.Self));
	}
	
	
	private void dissableButtonControls ()
	{
		// x 1.1 and -0.1 lie just outside the 0 to 1 viewport range, so the buttons leave the
		// screen.
		iTween.MoveTo(moveRightButton_GUITex.gameObject, iTween.Hash("x", 1.1, "delay", 0.1f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce, "space", Space.Self));
		iTween.MoveTo(moveLeftButton_GUITex.gameObject, iTween.Hash("x", -0.1, "delay", 0.1f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce, "space", Space.Self));
	}
	
	
	private void GameControlsPanel_Anim_Enter ()
	{
		// The panel drops to local y 0 after a 1 s delay. The button coroutine is started at the
		// same time but waits 2 s of its own.
		iTween.MoveTo(panelGameControls, iTween.Hash("y", 0, "delay", 1.0f, "time", 2.0f, "easetype", iTween.EaseType.easeInOutBounce, "space", Space.Self));
		
		StartCoroutine("enableButtonControls_OnStartUp");
	}
	
	
	private IEnumerator GameControlsPanel_Anim_ExitAfterCrash ()
	{
		// After a shake and a punch, the panel shrinks to 0.01 at 0.5 s, its alpha drops at 1 s,
		// and then the buttons slide out.
		iTween.ShakePosition(mainCamera, new Vector3(0.1f, 0.1f, 0.005f), 0.1f);
		iTween.PunchPosition(panelGameControls, new Vector3(1.2f, 1.2f, 1.2f), 0.8f);
		yield return new WaitForSeconds(0.5f);
		
		iTween.ScaleTo(panelGameControls, new Vector3(0.01f, 0.01f, 0.01f), 0.5f);
		yield return new WaitForSeconds(0.5f);
		
		panelGameControlsAlpha.alpha = 0f;
		
		dissableButtonControls();
	}
	
	
	private IEnumerator GameControlsPanel_Anim_EnterAfterCrashReset ()
	{
		// Once the game is over, a reset leaves the controls hidden.
		if(!isGameOver){
			iTween.PunchPosition(panelGameControls, new Vector3(1.2f, 1.2f, 1.2f), 0.8f);
			yield return new WaitForSeconds(0.5f);
			
			// Scaling back to 1 undoes the 0.01 shrink; the alpha returns to 1 at once, before the
			// scale tween finishes.
			iTween.ScaleTo(panelGameControls, new Vector3(1f, 1f, 1f), 0.5f);
			panelGameControlsAlpha.alpha = 1f;
			
			enableButtonControls();	
		}
	}
	
	
	private IEnumerator btnGameControlsPanel_Pause_Clicked ()
	{
		iTween.MoveTo(moveRightButton_GUITex.gameObject, iTween.Hash("x", 1.1, "delay", 0.3f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce, "space", Space.Self));
		iTween.MoveTo(moveLeftButton_GUITex.gameObject, iTween.Hash("x", -0.1, "delay", 0.3f, "time", 1.0f, "easetype", iTween.EaseType.easeOutBounce, "space", Space.Self));
		
		// Swaps the panels: the controls go to local y 4 and the pause menu comes to y 0 half a
		// second later.
		iTween.MoveTo(panelGameControls, iTween.Hash("y", 4, "delay", 0.2f, "time", 1.0f, "easetype", iTween.EaseType.easeInOutBack, "space", Space.Self));
		iTween.MoveTo(panelPauseMenu, iTween.Hash("y", 0, "delay", 0.7f, "time", 0.85f, "easetype", iTween.EaseType.easeOutBack, "space", Space.Self));
		
		// iTween runs on scaled time, so time is frozen only after 1.7 s. By then the pause menu's
		// 0.7 s delay plus its 0.85 s move (1.55 s) has ended; freezing sooner would stall that
		// tween midway.
		yield return new WaitForSeconds(1.7f);
		
		Time.timeScale = 0f;
	}
	
	
	private void btnGameControlsPanel_GearUp_Clicked ()
	{
		obj_BikeController.GearUp();
	}
	
	
	private void btnGameControlsPanel_GearDown_Clicked ()
	{
		obj_BikeController.GearDown();
	}
	
	
	private void btnPauseMenuPanel_Resume_Clicked ()
	{
		// Time is restored first so the tweens that bring the controls back can advance, and a pause
		// still waiting to stop time is cancelled.
		Time.timeScale = 1f;
		StopCoroutine("btnGameControlsPanel_Pause_Clicked");
		
		// Reverses the pause tweens: the buttons return to 0.95 and 0.05, the pause menu goes out
		// to y 4, and the controls come back in to y 0.
		iTween.MoveTo(moveRightButton_GUITex.gameObject, iTween.Hash("x", 0.95, "delay", 0.3f, "time", 1.0f, "easetype", iTween.EaseType.easeInBounce, "space", Space.Self));
		iTween.MoveTo(moveLeftButton_GUITex.gameObject, iTween.Hash("x", 0.05, "delay", 0.3f, "time", 1.0f, "easetype", iTween.EaseType.easeInBounce, "space", Space.Self));
		
		iTween.MoveTo(panelPauseMenu, iTween.Hash("y", 4, "delay", 0.2f, "time", 1.0f, "easetype", iTween.EaseType.easeInOutBack, "space", Space.Self));
		iTween.MoveTo(panelGameControls, iTween.Hash("y", 0, "delay", 0.7f, "time", 0.8f, "easetype", iTween.EaseType.easeOutBack, "space", Space.Self));
	}
	
	
	private IEnumerator btnPauseMenuPanel_Quit_Clicked ()
	{
		// Time must run again before the wait below, since WaitForSeconds uses scaled time and
		// would never end while paused; a pause still waiting to stop time is cancelled.
		Time.timeScale = 1f;
		StopCoroutine("btnGameControlsPanel_Pause_Clicked");
		
		// With the iPod option on, device music is paused and the title refresh stops before
		// leaving.
		if(panelPauseMenu_iPodCheckbox.isChecked){
			if(MediaPlayerBinding.isPlaying())
    			MediaPlayerBinding.pause();
    			
    		canDisplayCurrentMediaPlayerTrack = false;
		}
		
		iTween.MoveTo(panelPauseMenu, iTween.Hash("y", 4, "delay", 0.2f, "time", 1.0f, "easetype", iTween.EaseType.easeInOutBack, "space", Space.Self));
		
		// The fade runs for 1 s, but level 2 loads after only 0.8 s.
		iTween.CameraFadeAdd();
		iTween.CameraFadeTo(1.0f, 1f);
		
		yield return new WaitForSeconds(0.8f);
		
		Application.LoadLevel(2);
	}
	
	
	// iPod Touch / iPhone tracks
	private void btnPauseMenuPanel_OpenPlaylist_Clicked ()
	{
		MediaPlayerBinding.showMediaPicker();
	}


	private void btnPauseMenuPanel_Previous_Clicked ()
	{
		MediaPlayerBinding.skipToPreviousItem();
	}


	private void btnPauseMenuPanel_Next_Clicked ()
	{
		MediaPlayerBinding.skipToNextItem();
	}
	
	
	private void PauseMenuPanel_DisplayCurrentTrackTitle ()
	{
		// The title updates only while music plays; when playback is paused the label keeps the
		// last title, and a null track shows "none".
		if(MediaPlayerBinding.isPlaying()){
			MediaPlayerTrack currentTrack = MediaPlayerBinding.getCurrentTrack();
			if(currentTrack == null){
				lbl_songTitle.text = "none";
			}else{
				lbl_songTitle.text = currentTrack.title.ToString();
			}
		}
	}
	
	
	private void btnPauseMenuPanel_Checkbox_Clicked ()
	{
		// When ticked, the widgets are shown at scale 1, the game music is turned off, and device
		// music starts with repeat all and shuffle off if it is idle. When unticked, the widgets
		// shrink to 0.001 (still active for Find) and the game music comes back.
		if(panelPauseMenu_iPodCheckbox.isChecked){
			GameObject.Find ("_iPodStuff").transform.localScale = new Vector3(1f, 1f, 1f);
			bgAudio.enabled = false;
			
			
			if(!MediaPlayerBinding.isPlaying()){
				MediaPlayerBinding.play();
				MediaPlayerBinding.setRepeatAndShuffle(MusicRepeatMode.All, MusicShuffleMode.Off);
			}
			canDisplayCurrentMediaPlayerTrack = true;
			

		}else{
			GameObject.Find ("_iPodStuff").transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
			bgAudio.enabled = true;
			
			
			if(MediaPlayerBinding.isPlaying()){
				MediaPlayerBinding.pause();
			}
			canDisplayCurrentMediaPlayerTrack = false;
		}
	}
	
	

	private IEnumerator GameState_GameOver ()
	{
		// GameObject.Find returns at most one object, so only the first match of each name is
		// destroyed; the check keeps null away from Destroy.
		if(GameObject.Find ("_Vehicles_coming")){
			Destroy(GameObject.Find ("_Vehicles_coming"));
		}
		if(GameObject.Find ("_Vehicles_going")){
			Destroy(GameObject.Find ("_Vehicles_going"));
		}
		
		if(GameObject.Find ("_Collectibles(Clone)")){
			Destroy(GameObject.Find ("_Collectibles(Clone)"));
		}
		
		if(GameObject.Find ("pCylinder1")){
			Destroy(GameObject.Find ("pCylinder1"));
		}
		
		
		// Requires a PlacePrefabs component on this GameObject; without one this line throws.
		GetComponent<PlacePrefabs>().enabled = false;
		
		// Waiting until the end of the frame lets the Destroy calls above complete before the
		// collection and the skybox spawn.
		yield return new WaitForEndOfFrame();
		
		
		System.GC.Collect();
		Instantiate(GameOver_skybox, Camera.main.transform.position, Quaternion.identity);
		
		
		// SmoothFollow hands the camera to GOAnim for 23 s, after which GOAnim is turned off and
		// neither is re-enabled here.
		Camera.main.GetComponent<SmoothFollow>().enabled = false;
		Camera.main.GetComponent<GOAnim>().enabled = true;

		gameOverSound.Play();
		yield return new WaitForSeconds (23.0f);
		
		Camera.main.GetComponent<GOAnim>().enabled = false;
		
		System.GC.Collect();
	}
	
	
	private void Show_GameStatsScreen ()
	{
		_bountyEarned = BikeController.bountyEarned;
		lbl_bountyEarned.text = _bountyEarned.ToString()+"$";
		
		_distanceTotal = BikeController.distanceTotal;
		lbl_distanceTotal.text = _distanceTotal.ToString("f1")+"Km";
		
		
		// The cast applies before the multiply, so fractions of a km are dropped. Example: a
		// bounty of 1200 and 3.7 km gives 3 * 500 = 1500, so earnings are 2700.
		_distanceToBountyTotal = (int)_distanceTotal * 500;
		lbl_distanceToBountyTotal.text = _distanceToBountyTotal.ToString()+"$";
		
		
		_earnings = _bountyEarned + _distanceToBountyTotal;
		lbl_earnings.text = _earnings.ToString()+"$";
		
		
		
		
		// Saved immediately, so each call adds this run's earnings to the stored career balance
		// again.
		_totalBounty = _totalBounty + _earnings;
		lbl_totalBounty.text = _totalBounty.ToString()+"$";
		
		PlayerPrefs.SetInt("_kTotalBountyBalance", _totalBounty);
		
		
		
		
		// Only a strictly higher run replaces the best; the label shows the best either way.
		if(_earnings > _personalbestbounty){
			_personalbestbounty = _earnings;
			
			PlayerPrefs.SetInt("_kPersonalBestBounty", _personalbestbounty);
		}
		
		lbl_personalbestbounty.text = _personalbestbounty.ToString()+"$";
		
		
		// call Objective-C class and report the score to the Game Center backend
		if(PlayerPrefs.GetInt("_kUseMobileControls") == 1 && PlayerPrefs.GetInt("_kIsPlayerAndroid") == 0 && GameCenterBinding.isPlayerAuthenticated() == true){
			// report to the leaderboard backend server
			GameCenterBinding.reportScore(_personalbestbounty, "extremebiking_personal_best");
			
			GameCenterBinding.reportScore(_totalBounty, "extremebiking_career_total");
		}
		
		
		
		iTween.MoveTo(panelGameStats, iTween.Hash("y", 0, "delay", 0.7f, "time", 0.85f, "easetype", iTween.EaseType.easeOutBack, "space", Space.Self));
	}
	
	
	/// <summary>
	/// Clears only the label and the stored key; the in-memory _personalbestbounty is not changed
	/// here.
	/// </summary>
	private void btnGameStatsPanel_ResetPersonalBest_Clicked ()
	{
		lbl_personalbestbounty.text = "0$";
		PlayerPrefs.SetInt("_kPersonalBestBounty", 0);
	}
	
	
	private IEnumerator btnGameStatsPanel_Restart_Clicked ()
	{
		// Reloads the current scene by its build index.
		Application.LoadLevel(Application.loadedLevel);
		yield return new WaitForSeconds(1f);
	}


	private void btnGameStatsPanel_GameCenter_Clicked ()
	{
        // If Game Center is unavailable, nothing happens; a player who is not signed in is asked
        // to authenticate instead of seeing the board.
        if(GameCenterBinding.isGameCenterAvailable()){
            if(GameCenterBinding.isPlayerAuthenticated()){
				// display standard GameCenter leaderboard controller
				GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.AllTime);
				GameCenterBinding.retrieveFriends(true);
			}else{
                GameCenterBinding.authenticateLocalPlayer();
            }
        }
	}
	
	
	private IEnumerator btnGameStatsPanel_Quit_Clicked ()
	{
		// Slides the stats panel out, fades the camera over 1 s, and loads scene 2 after 0.8 s.
		iTween.MoveTo(panelGameStats, iTween.Hash("y", 4, "delay", 0.2f, "time", 1.0f, "easetype", iTween.EaseType.easeInOutBack, "space", Space.Self));
		
		iTween.CameraFadeAdd();
		iTween.CameraFadeTo(1.0f, 1f);
		
		yield return new WaitForSeconds(0.8f);
		
		Application.LoadLevel(2);
	}
}

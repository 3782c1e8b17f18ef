/*
 * Runs the main menu screens and keeps the option widgets and PlayerPrefs in step. Awake copies
 * saved settings into the sliders and checkboxes and hides controls the current platform doesn't
 * use. Start fades the camera in and slides the main panel into view. Update writes the widget
 * values back to PlayerPrefs and applies the volumes on every frame. The button handlers slide
 * panels with iTween between local x -10 (off to the left), 0 (shown) and 10 (off to the right).
 * The play paths store a control choice, fade to black and load level 3.
 */
using UnityEngine;
using System.Collections;

public class MainMenuGUIController : MonoBehaviour {
	public GameObject panelMain;
	public GameObject panelPlay;
	public GameObject panelOptions;
	public GameObject panelSelectRider;
	// Panel Options Components
	public UISlider panelOptions_SFXSlider;
	public UISlider panelOptions_MusicSlider;
	public UISlider panelOptions_MotionSlider;
	public UICheckbox panelOptions_AllSoundsCheckbox;
	public UICheckbox panelOptions_VibrationCheckbox;
	// Audio Sources
	private AudioSource bgAudio;
	private AudioSource bikeEngineSound;
	
	public GameObject panelSelectRider_RiderSeletion_Highlight;

	/// <summary>
	/// Saved values are loaded before the first Update runs SetDataToPlayerPrefs; in the other
	/// order, the widgets' scene defaults would overwrite the stored settings.
	/// </summary>
	void Awake () { 
		GetDataFromPlayerPrefs();
		if( PlayerPrefs.GetInt("_kUseMobileControls") == 0 ){
			// If it's Desktop
			GameObject.Find("_MobileOptions").transform.position = new Vector3(0, 1000, 0);
			GameObject.Find("Texture_GameCenter").transform.position = new Vector3(0, 1000, 0);
			// Vector3 is a struct, so the position is copied, lowered by 0.2 units and written
			// back; changing the copy alone would not move the object.
			Vector3 commonOptionsPos = GameObject.Find("_CommonOptions").transform.position;
			commonOptionsPos.y -= 0.2f;
			GameObject.Find("_CommonOptions").transform.position = commonOptionsPos;
		} else if (PlayerPrefs.GetInt("_kIsPlayerAndroid") == 1 ) {
			// If it's a Android
			GameObject.Find("Texture_GameCenter").transform.position = new Vector3(0, 1000, 0);
		} else {
			// If it's an iOS device.
			GameObject.Find("Button_Quit").transform.position = new Vector3(0, 1000, 0);
            // Sign-in is requested only when Game Center exists and the player is not already
            // signed in.
            if (GameCenterBinding.isGameCenterAvailable() && !GameCenterBinding.isPlayerAuthenticated())
                GameCenterBinding.authenticateLocalPlayer();
		}
		// Get Audio Source for controlling volume.
		bgAudio = GameObject.Find("_BGAudio").GetComponent<AudioSource>();
		bikeEngineSound = GameObject.Find("_BikeController").GetComponent<AudioSource>();
	}

	/// <summary>
	/// The camera fades in from black over 1 second. After 0.7 seconds, the main panel is told to
	/// slide to x 0 after a further 1-second delay, taking 2 seconds.
	/// </summary>
	IEnumerator Start () {
		iTween.CameraFadeAdd();
		iTween.CameraFadeFrom(1.0f, 1.0f);
		yield return new WaitForSeconds(0.7f);
		iTween.MoveTo( panelMain, iTween.Hash("x",0,"delay",1.0f,"time",2.0f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
		// Position the Highlight according to the Rider.
		if( PlayerPrefs.GetInt("_kRiderCharacter") == 1 ) panelSelectRider_RiderSeletion_Highlight.transform.position = new Vector3(9.50f, -0.3487286f, 1.700938f);
		else panelSelectRider_RiderSeletion_Highlight.transform.position = new Vector3(10.60033f, -0.3487286f, 1.700938f);
	}
	// Update is called once per frame
	void Update () {
		// Because this runs every frame, slider and checkbox changes take effect and are stored at
		// once, with no separate save step.
		SetDataToPlayerPrefs();
	}

	// Functions for get Stored values from PlayerPrefs
	void GetDataFromPlayerPrefs () {
		// PlayerPrefs.GetFloat returns 0 for a missing key, so an unset volume shows as an empty
		// slider.
		panelOptions_SFXSlider.sliderValue = PlayerPrefs.GetFloat("_kSfxVolume");
		panelOptions_MusicSlider.sliderValue = PlayerPrefs.GetFloat("_kMusicVolume");
		panelOptions_MotionSlider.sliderValue = PlayerPrefs.GetFloat("_kMotionSenstivity");
		
		// Any stored value other than 1, including 0 for a missing key, leaves the box unchecked.
		if( PlayerPrefs.GetInt("_kUseAllSounds") == 1) panelOptions_AllSoundsCheckbox.isChecked = true;
		else panelOptions_AllSoundsCheckbox.isChecked = false;
		if( PlayerPrefs.GetInt("_kUseDeviceVibration") == 1) panelOptions_VibrationCheckbox.isChecked = true;
		else panelOptions_VibrationCheckbox.isChecked = false;
	}
	// Functions for store newly set values to PlayerPrefs
	void SetDataToPlayerPrefs () {
		PlayerPrefs.SetFloat("_kSfxVolume", panelOptions_SFXSlider.sliderValue);
		// The SFX slider value is used directly as the engine sound's volume, and the music slider
		// value is used directly as the background audio's volume.
		bikeEngineSound.volume = panelOptions_SFXSlider.sliderValue;
		PlayerPrefs.SetFloat("_kMusicVolume", panelOptions_MusicSlider.sliderValue);
		bgAudio.volume = panelOptions_MusicSlider.sliderValue;
		PlayerPrefs.SetFloat("_kMotionSenstivity", panelOptions_MotionSlider.sliderValue);
		
		// AudioListener.volume mutes or restores all audio at once, on top of the separate
		// per-source volumes.
		if( panelOptions_AllSoundsCheckbox.isChecked ) { 
			PlayerPrefs.SetInt("_kUseAllSounds", 1); 
			AudioListener.volume = 1.0f;
		} else { 
			PlayerPrefs.SetInt("_kUseAllSounds", 0); 
			AudioListener.volume = 0f;
		}
		
		if( panelOptions_VibrationCheckbox.isChecked ) { PlayerPrefs.SetInt("_kUseDeviceVibration", 1); }
		else { PlayerPrefs.SetInt("_kUseDeviceVibration", 0); }
	}

	/// <summary>
	/// On mobile this only reveals the play panel, where the control type is chosen. On desktop it
	/// fades out and loads level 3 without writing _kControlOption.
	/// </summary>
	IEnumerator btnMainPanel_Play_Clicked() {
		if( PlayerPrefs.GetInt("_kUseMobileControls") == 1 ) { // If It's a mobile device.
			// In every panel transition, the outgoing panel takes 1.5 seconds and the incoming one
			// takes 2 seconds.
			iTween.MoveTo( panelMain, iTween.Hash("x",-10,"delay",0f,"time",1.5f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
			iTween.MoveTo( panelPlay, iTween.Hash("x",0, "delay",0f,"time",2.0f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
		} else {
			iTween.MoveTo( panelMain, iTween.Hash("x",-10,"delay",0f,"time",1.5f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
			iTween.CameraFadeAdd();
			iTween.CameraFadeTo(1.0f, 1.0f);
			// The level loads after 0.7 seconds, before the 1-second fade to black has finished.
			yield return new WaitForSeconds(0.7f);
			Application.LoadLevel(3);
		}
	}

	void btnMainPanel_Options_Clicked(){
		iTween.MoveTo( panelMain, iTween.Hash("x",-10,"delay",0f,"time",1.5f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
		iTween.MoveTo( panelOptions, iTween.Hash("x",0, "delay",0f,"time",2.0f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
	}

	void btnMainPanel_Quit_Clicked(){
		Application.Quit();
	}
	
	/// <summary>
	/// An already signed-in player gets the all-time leaderboard and a friends request; otherwise
	/// sign-in is started. Nothing happens when Game Center is unavailable.
	/// </summary>
	void btnMainPanel_GameCenter_Clicked(){
		if(GameCenterBinding.isGameCenterAvailable()){
			if(GameCenterBinding.isPlayerAuthenticated()){
		        GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.AllTime);
		        GameCenterBinding.retrieveFriends(true);
			} else {
				GameCenterBinding.authenticateLocalPlayer();
			}
		}
	}

	/// <summary>
	/// The control option (1 here, 2 for buttons) is saved before the fade, so it is already stored
	/// when level 3 loads.
	/// </summary>
	IEnumerator btnPlayPanel_Motion_Clicked () {
		iTween.MoveTo( panelPlay, iTween.Hash("x",-10,"delay",0f,"time",1.5f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
		PlayerPrefs.SetInt("_kControlOption", 1);
		iTween.CameraFadeAdd();
		iTween.CameraFadeTo(1.0f, 1.0f);
		yield return new WaitForSeconds(0.7f);
		Application.LoadLevel(3);
	}

	IEnumerator btnPlayPanel_Buttons_Clicked () {
		iTween.MoveTo( panelPlay, iTween.Hash("x",-10,"delay",0f,"time",1.5f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
		PlayerPrefs.SetInt("_kControlOption", 2);
		iTween.CameraFadeAdd();
		iTween.CameraFadeTo(1.0f, 1.0f);
		yield return new WaitForSeconds(0.7f);
		Application.LoadLevel(3);
	}

	/// <summary>
	/// The play panel is sent off to the right, to x 10, while the main panel returns to centre.
	/// </summary>
	void btnPlayPanel_Back_Clicked () {
		iTween.MoveTo( panelMain, iTween.Hash("x",0,"delay",0f,"time",2.0f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
		iTween.MoveTo( panelPlay, iTween.Hash("x",10, "delay",0f,"time",1.5f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
	}

	void btnOptionsPanel_Back_Clicked(){
		iTween.MoveTo( panelMain, iTween.Hash("x",0,"delay",0f,"time",2.0f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
		iTween.MoveTo( panelOptions, iTween.Hash("x",10, "delay",0f,"time",1.5f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
	}

	void btnOptionsPanel_SelectRider_Clicked(){
		iTween.MoveTo( panelOptions, iTween.Hash("x",-10,"delay",0f,"time",1.5f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
		iTween.MoveTo( panelSelectRider, iTween.Hash("x",0,"delay",0f,"time",2.0f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
	}

	void btnSelectRiderPanel_Back_Clicked(){
		iTween.MoveTo( panelOptions, iTween.Hash("x",0, "delay",0f,"time",2.0f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
		iTween.MoveTo( panelSelectRider, iTween.Hash("x",10, "delay",0f,"time",1.5f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
	}
	/// <summary>
	/// The highlight moves to local x -0.5 for rider 1 and to 0.6 for rider 2. The world positions
	/// that Start uses, 9.50 and 10.60033, keep roughly the same 1.1 gap between the two riders.
	/// </summary>
	void btnSelectRiderPanel_1_Mike_Clicked(){
		PlayerPrefs.SetInt("_kRiderCharacter", 1);
		iTween.MoveTo(panelSelectRider_RiderSeletion_Highlight, iTween.Hash("x",-0.50,"delay",0f,"time",0.50f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
	}
	
	void btnSelectRiderPanel_2_Alex_Clicked(){
		PlayerPrefs.SetInt("_kRiderCharacter", 2);
		iTween.MoveTo(panelSelectRider_RiderSeletion_Highlight, iTween.Hash("x",0.6,"delay",0f,"time",0.50f,"easetype", iTween.EaseType.easeOutExpo, "space", Space.Self));
	}
}

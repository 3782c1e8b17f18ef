using UnityEngine;

public class InitialPlayerPrefs : MonoBehaviour {
	public bool useiAD;
	// Use this for initialization
	void Start () {
		// Remember to set this in Main Menu GUI Controller Panel To Mobile.
		if( PlayerPrefs.GetInt("_kUseMobileControls") == 1){ // If it's a mobile device
			if( PlayerPrefs.GetInt("_kIsPlayerAndroid") == 0 ){ // if it's a iPhone Device
				if( useiAD ) PlayerPrefs.SetInt("_kuseiAD", 1); 
                else PlayerPrefs.SetInt("_kuseiAD", 0);
			} else { PlayerPrefs.SetInt("_kuseiAD", 0); }
		
		} else { PlayerPrefs.SetInt("_kuseiAD", 0); }
		
		// Defaults are written only when a key is missing, so stored choices survive later starts.
		if( !PlayerPrefs.HasKey("_kMotionSenstivity") ) PlayerPrefs.SetFloat("_kMotionSenstivity", 1.0f);
		if( !PlayerPrefs.HasKey("_kSfxVolume") ) PlayerPrefs.SetFloat("_kSfxVolume", 1.0f);
		if( !PlayerPrefs.HasKey("_kMusicVolume") ) PlayerPrefs.SetFloat("_kMusicVolume", 1.0f);
		if( !PlayerPrefs.HasKey("_kUseDeviceVibration") ) PlayerPrefs.SetInt("_kUseDeviceVibration", 1);
		if( !PlayerPrefs.HasKey("_kUseiPod") ) PlayerPrefs.SetInt("_kUseiPod", 1);
		if( !PlayerPrefs.HasKey("_kUseAllSounds") ) PlayerPrefs.SetInt("_kUseAllSounds", 1);
		if( !PlayerPrefs.HasKey("_kRiderCharacter") ) PlayerPrefs.SetInt("_kRiderCharacter", 1);


        // Reset to 0 on every start.
        PlayerPrefs.SetInt("_kiAdIsVisible", 0);
	}
}

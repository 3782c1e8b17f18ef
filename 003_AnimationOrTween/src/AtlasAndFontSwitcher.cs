/*
 * Sets which atlas and font the UI actually draws from, based on the exact screen width at load.
 * Awake loads a reference font and a reference atlas from Resources and points each one's
 * replacement at an SD, HD or third higher-resolution asset for widths 480, 960 and 1024.
 */
using UnityEngine;

public class AtlasAndFontSwitcher : MonoBehaviour {
	// Use this for initialization
	void Awake(){
		Set_Reference_Font();
		Set_Reference_Atlas();
	}

    void Set_Reference_Atlas(){
		UIAtlas _referenceAtlas = Resources.Load("_Reference_Atlas", typeof(UIAtlas)) as UIAtlas;
		
		// Only these three exact widths match; for example, an 800-pixel-wide screen falls through
		// every branch, and the reference keeps whatever replacement it already had.
		if(Screen.width == 480 ){
       		_referenceAtlas.replacement = Resources.Load("SD_Atlas-Ref", typeof(UIAtlas)) as UIAtlas;
			Debug.Log("SD-Atlas Referernced.");
		} else if(Screen.width == 960){
			_referenceAtlas.replacement = Resources.Load("HD_Atlas-Ref", typeof(UIAtlas)) as UIAtlas;
			Debug.Log("HD-Atlas Referernced.");
		} else if(Screen.width == 1024){
			_referenceAtlas.replacement = Resources.Load("HD_iPad3_Atlas-Ref", typeof(UIAtlas)) as UIAtlas;
			Debug.Log("iPad_HD-Atlas Referernced.");
		}
	}

    void Set_Reference_Font(){
		UIFont _referenceFont = Resources.Load("_Reference_Font", typeof(UIFont)) as UIFont;
		
		if(Screen.width == 480 ){
       		_referenceFont.replacement = Resources.Load("SD_Font-Ref", typeof(UIFont)) as UIFont;
			Debug.Log("SD-Font Referernced.");
		} else if(Screen.width == 960){
			_referenceFont.replacement = Resources.Load("HD_Font-Ref", typeof(UIFont)) as UIFont;
			Debug.Log("HD-Font Referernced.");
		} else if(Screen.width == 1024){
			_referenceFont.replacement = Resources.Load("HD_iPad3_Font-Ref", typeof(UIFont)) as UIFont;
			Debug.Log("iPad_HD-Font Referernced.");
		}
	}
}

/*
 * Runs a rider-on-bike run along the world z axis. Awake spawns the chosen rider model under
 * body_Transform and reads the control settings from PlayerPrefs. Start then plays one of four
 * random intro coroutines, which push the bike, set startRide and finally canSteer. Each frame
 * Update handles lean, tricks and reset input, distance, distance-based gear shifts and the speed
 * label. FixedUpdate reads steering from tilt, touch buttons or the keyboard, moves the bike
 * sideways inside the road bounds and forces forward velocity from GearsSpeed. Trigger hits on
 * layer 8 start the crash and reset sequence, and other layers add bounty; speed, steer,
 * bountyEarned and distanceTotal are static.
 */
using UnityEngine;
using System.Collections; 

using System; 

[Serializable]
public class BikeController  : MonoBehaviour
{	
	/// <summary>
	/// Receives every SendMessage from this class (panel animations, marker recycling, game over,
	/// stats screen), so it needs methods with exactly those names.
	/// </summary>
	public GameObject go_GameManager;

	/// <summary>
	/// These two wheels are read only for their rpm, which sets the engine sound pitch in
	/// FixedUpdate.
	/// </summary>
	public WheelCollider colliderFL; 
	public WheelCollider colliderRL; 
	
	Transform thisTransform; 
	Rigidbody thisRigidbody; 
	
	public float topSpeed = 150; 
	/// <summary>
	/// Copied from GearsSpeed each Update while not crashed; LeanLeftRight also uses it to scale
	/// how fast the body tilts.
	/// </summary>
	[System.NonSerialized] public static int speed; 
	
	public Transform CoG; 
	
	/// <summary>
	/// Rewritten by GetInput every physics step; keyboard and button input stay within -1..1, but
	/// tilt input is scaled by sensitivity after clamping and can go past 1.
	/// </summary>
	[System.NonSerialized] public static float steer;
	
	public GUIText debug_Speed; 
	public GUIText debug_Distance;
	public GUIText debug_bounty;
	
	private bool useMobileControls;
	
	/// <summary>
	/// Indexed with current_gear - 1, so it needs at least five entries for gears 1 to 5.
	/// </summary>
	public int[] GearsSpeed = new int[5];
	/// <summary>
	/// Ranges over 1..5 while riding and is set to 0 on a crash; the crashed and startRide checks
	/// keep the GearsSpeed lookups from running while it is 0.
	/// </summary>
	int current_gear = 1;
	
	/// <summary>
	/// Set by a gear change so that UpdateGear skips exactly one forward-velocity overwrite.
	/// </summary>
	bool canUpdateGear; 
	
	/// <summary>
	/// While false, UpdateGear leaves the rigidbody velocity alone; the intros set it, and a crash
	/// clears it.
	/// </summary>
	bool startRide;
	
	/// <summary>
	/// Set only at the end of an intro or a reset; it gates sideways movement, lean, gear changes
	/// and trick animations.
	/// </summary>
	bool canSteer;
	
	bool crashed;
	
	/// <summary>
	/// Tracks which reset path was chosen after a crash; both flags are cleared when a new crash
	/// starts.
	/// </summary>
	bool manual_reset_selected;
	bool auto_reset_selected;
	//-----------
	// Animation
	//-----------
	 
	public Transform body_Transform; 
	
	Animation bike_animations;
	
	Vector3 relativeVelocity;
	
	
	
	// button textures
	GUITexture moveLeftButton_GUITex;
	GUITexture moveRightButton_GUITex;

	int controlOption;
	Color col;
	/// <summary>
	/// Alpha values for the touch buttons: the pressed one is drawn opaque and the other faded.
	/// </summary>
	float transparent = 0.2f;
	float opaque = 1.0f;
	
	//touch button control variables
	float throttle_power = 0;
	float lerpAmt;
	/// <summary>
	/// Throttle ramp: lerpAmt rises by deltaTime / timeToMove each step, so throttle_power climbs
	/// from minVal to maxVal in about 0.15 s, e.g. 0.02 s steps add 0.133 each and reach 1 after 8
	/// steps.
	/// </summary>
	float timeToMove = 0.15f;
	float minVal = 0.1f;
	float maxVal = 1.0f;
	
	//tilt control variables
    public float iPhoneTILT;
    public float iPhoneTiltClamped;
    public float iPhoneTiltSmoothed;
    public float iPhoneTiltNormalised;
    public float iPhoneTiltSmoothing;
    public float TiltLimit = 1;
    /// <summary>
    /// Carried between calls by SmoothDamp as its running velocity.
    /// </summary>
    float TiltVelocity = 0.1f;
    float TiltLowerLimit = -1;
	
	/// <summary>
	/// Replaced from PlayerPrefs on every tilt-steering step, so this initial value is not used for
	/// steering.
	/// </summary>
	float motionSenstivity = 0.5f;
	
	

    public Transform resetterPlane;
    
    public GameObject char1_TallyGuy;
    public GameObject char2_FatGuy;
    private GameObject goPlayer;
    
    private float initialPosZ;
    /// <summary>
    /// Lateral limits on x used by FixedUpdate to keep the bike on the road.
    /// </summary>
    private float leftRoadBound = -8.6f;
    private float rightRoadBound = 8.6f;
    
    private float currentPosZ;
    public AudioSource Bag_sound;
    public AudioSource Coin_sound;
    
    [System.NonSerialized] public static int bountyEarned;
    
    [System.NonSerialized] public static float distanceTotal;
    
    
    public virtual void  Awake ()
    {
        // Transform and rigidbody are cached once, because Update and FixedUpdate use them every
        // frame.
        thisTransform = transform; 
        
        thisRigidbody = rigidbody; 
        // Keeps the body asleep until an intro coroutine's AddForce wakes it.
        thisRigidbody.Sleep();
        
        
        // Only a stored value of 1 picks the first character; any other value, including an unset
        // key read as 0, picks the second.
        if (PlayerPrefs.GetInt("_kRiderCharacter") == 1)
        	goPlayer = (GameObject)Instantiate(char1_TallyGuy);
        else
        	goPlayer = (GameObject)Instantiate(char2_FatGuy);
        
        goPlayer.transform.parent = body_Transform;
        // Fixed offset that seats the spawned rider on the bike body.
        goPlayer.transform.position = body_Transform.position + new Vector3(0.024f, -0.456f, -0.263f);
        
        
        // All CrossFade calls below play clips on the spawned rider's Animation component.
        bike_animations = goPlayer.animation;
        
        //find the gui texture for button controllers
        moveLeftButton_GUITex = (GUITexture)GameObject.Find("Button_moveLeft").GetComponent("GUITexture");
		moveRightButton_GUITex = (GUITexture)GameObject.Find("Button_moveRight").GetComponent("GUITexture");
		throttle_power = 0;
		timeToMove = 0.15f;
		lerpAmt = 0;
		minVal = 0.1f;
		maxVal = 1.0f;
		
		//control option: if 1 -> tilt, if 2 -> button
		if (PlayerPrefs.HasKey("_kControlOption"))
			controlOption = PlayerPrefs.GetInt("_kControlOption");
		else
			controlOption = 1;
		
		// Any value other than 1, including an unset key, selects keyboard steering.
		if (PlayerPrefs.GetInt("_kUseMobileControls") == 1)
			useMobileControls = true;
		else
			useMobileControls = false;
    }
    
    
    public virtual IEnumerator  Start ()
    {
    	int speed_int = 0;
    	// Waits one frame so the start position is read after all Awake calls and the first frame
    	// have run.
    	yield return null;
    	
    	initialPosZ = thisTransform.position.z;
    	
    	speed = (int)(float)speed_int;
    	
    	steer = 0;
    	
    	// The integer Range excludes its upper bound, giving 0 to 3, so each case has an intro and
    	// the default is a fallback.
    	int rand = UnityEngine.Random.Range(0,4);
    	switch (rand)
    	{
    		case 0:
    		StartCoroutine_Auto(Anim_0_Idle_Mount_Drive());
    		break;
    		case 1:
    		StartCoroutine_Auto(Anim_1_Idle_Mount_Start_Wheelee_Drive());
    		break;
    		case 2:
    		StartCoroutine_Auto(Anim_2_Idle_Mount_Wheelee_Drive());
    		break;
    		case 3:
    		StartCoroutine_Auto(Anim_3_Idle_Mount_360Drift_Wheelee_Drive_Act1());
    		break;
    		default:
    		StartCoroutine_Auto(Anim_0_Idle_Mount_Drive());
    		break;
    	}
    	
    	thisRigidbody.centerOfMass = new Vector3 (CoG.localPosition.x, CoG.localPosition.y, CoG.localPosition.z);
    	
    	// Run totals start at zero for each run.
    	bountyEarned = 0;
    	distanceTotal = 0;
    	
    	
    }
    
    
    public virtual void  Update (){
    	
    	LeanLeftRight();
    	
    	// The reset handlers run while crashed too: a touch or Return after a crash is what resets.
    	Reset_after_crash();
    	if (useMobileControls)
   			PlayRandomAnimation();
    	
		if (!crashed){
			
			// FixedUpdate sets the pitch to at least 1; here it is capped at 2 each frame.
			if  (audio.pitch > 2.0f)
				audio.pitch = 2.0f;
				
			
			//calculate distance travelled
			DistanceTravelled();
			
			Pre_Alert_for_GearUP();
			// Started every frame, but it only acts when distance has passed a threshold above the
			// current gear, and it raises the gear before its first yield, so later frames find
			// nothing to do.
			StartCoroutine_Auto(ShiftGearUP_for_SpeedUp());
			
			// Runs after the shift so the speed label already shows the new gear.
			CalculateSpeed(); 
	    	
	    	
		}
		
	}
    

	
	
	public virtual void  CalculateSpeed (){
		
	    speed = GearsSpeed[current_gear-1];
	    debug_Speed.text = ("Speed: " + speed.ToString() + " Kmph"); 
	}
	
	/// <summary>
	/// Distance is z travel since Start divided by 1000, shown in km, e.g. 2500 units forward gives
	/// 2.5.
	/// </summary>
	public virtual void  DistanceTravelled (){
	    currentPosZ = thisTransform.position.z; 
		
		distanceTotal = currentPosZ - initialPosZ;
		distanceTotal = distanceTotal/1000;
		
		debug_Distance.text = ("Dist: " + distanceTotal.ToString("f1") + " Km");
		
		//update resetter
		float newPosZ = currentPosZ - 15;
		Vector3 newPos = resetterPlane.position;
	    newPos.z = newPosZ;
	    resetterPlane.position = newPos;
		
	}
	
	/// <summary>
	/// Sends the gear-up dialog every frame while distance is inside a window just below the next
	/// threshold; the windows are 10 m wide before 0.5 and 2 km and 100 m wide before 5 and 10 km.
	/// </summary>
	public virtual void  Pre_Alert_for_GearUP (){
		 	
		if (distanceTotal >=9.9f && distanceTotal <= 10.0f && current_gear < 5)
		{
			go_GameManager.SendMessage("DisplayDialog_ShiftingGearUp");
		}
		
		if (distanceTotal >=4.9f && distanceTotal <= 5.0f && current_gear < 4)
		{
			go_GameManager.SendMessage("DisplayDialog_ShiftingGearUp");
		}
		
		if (distanceTotal >=1.99f && distanceTotal <= 2.0f && current_gear < 3)
		{
			go_GameManager.SendMessage("DisplayDialog_ShiftingGearUp");
		}
		
		if (distanceTotal >=0.49f && distanceTotal <= 0.5f && current_gear < 2)
		{
			go_GameManager.SendMessage("DisplayDialog_ShiftingGearUp");
		}
		
		
	}

	/// <summary>
	/// Raises the gear by distance: 0.5 km to 2, 2 km to 3, 5 km to 4, 10 km to 5. It never lowers
	/// the gear and can skip gears, e.g. at 6 km in gear 1 it jumps to 4.
	/// </summary>
	public virtual IEnumerator  ShiftGearUP_for_SpeedUp (){
		
		
		
		if (distanceTotal >= 10.0f)
		{
			if (current_gear < 5)
			{
				current_gear = 5;
				// The wheelie shows for 0.2 s as the shift feedback before returning to the drive
				// loop.
				bike_animations.CrossFade("whellie");
	    		yield return new WaitForSeconds(0.2f);
	    		bike_animations.CrossFade("drive-loop");
			}
		}
		else if (distanceTotal >= 5.0f)
		{
			if (current_gear < 4)
			{
				current_gear = 4;
				bike_animations.CrossFade("whellie");
	    		yield return new WaitForSeconds(0.2f);
	    		bike_animations.CrossFade("drive-loop");
			}
		}
		else if (distanceTotal >= 2.0f)
		{
			if (current_gear < 3)
			{
				current_gear = 3;
				bike_animations.CrossFade("whellie");
	    		yield return new WaitForSeconds(0.2f);
	    		bike_animations.CrossFade("drive-loop");
			}
		}
		else if (distanceTotal >= 0.5f)
		{
			if (current_gear < 2)
			{
				current_gear = 2;
				bike_animations.CrossFade("whellie");
	    		yield return new WaitForSeconds(0.2f);
	    		bike_animations.CrossFade("drive-loop");
			}
		}
		else if (distanceTotal >= 0)
		{
			if (current_gear < 1)
			{
				current_gear = 1;
				bike_animations.CrossFade("whellie");
	    		yield return new WaitForSeconds(0.2f);
	    		bike_animations.CrossFade("drive-loop");
			}
		}
		
	}

    
    public virtual void  FixedUpdate ()
    { 
		
        GetInput();
        
        //restrict road boundary
        if (thisTransform.position.x >= leftRoadBound && thisTransform.position.x <= rightRoadBound){
		
	        if(steer != 0 && canSteer) 
	            thisTransform.Translate(Vector3.right * Time.deltaTime * steer * current_gear*3, Space.World);
	    }
	    else
	    {
		    	
	    	if (thisTransform.position.x > rightRoadBound)
	    	{
	    		
	    		// Mathf.Sign returns 1 for 0, so past the right bound a zero or rightward steer is
	    		// zeroed and the position is left as is; only a leftward steer snaps x back to the
	    		// bound.
	    		if (Mathf.Sign(steer) == 1)
	    			steer = 0;
	    		else
		    	{
			    	float newPosX = rightRoadBound;
		            Vector3 newPos = thisTransform.position;
		            newPos.x = newPosX;
		            thisTransform.position = newPos;
		        }
	    	}
	    	else if (thisTransform.position.x < leftRoadBound)
	    	{
	    		// Past the left bound a leftward steer is zeroed; a zero or rightward steer snaps
	    		// x back to the bound.
	    		if (Mathf.Sign(steer) == -1)
	    			steer = 0;
	    		else
	    		{
		    		float newPosX2 = leftRoadBound;
		            Vector3 newPos2 = thisTransform.position;
		            newPos2.x = newPosX2;
		            thisTransform.position = newPos2;
		        }
	    	}
		 
		
		}
        

        // Runs after the sideways move; the velocity it sets replaces x and y as well, so sideways
        // motion comes only from Translate.
        UpdateGear (); 
        
        // Simulate engine sound by adjusting the pitch of the sound based on the wheels
        audio.pitch = Mathf.Abs((colliderFL.rpm + colliderRL.rpm)/2/(topSpeed*4))+1; 
	}

	
	/// <summary>
	/// After a gear-up this skips one step; otherwise, once the ride has started, velocity is
	/// forced straight forward, e.g. a gear speed of 110 gives 0.45454547 * 110 = 50 units/s.
	/// </summary>
	public virtual void  UpdateGear (){ 
		
		if(canUpdateGear) 
	        canUpdateGear = false;  
	    else if (startRide)
	   		thisRigidbody.velocity = Vector3.forward * (0.45454547f*GearsSpeed[current_gear-1]);
		  
		  
	}
	
	/// <summary>
	/// Raises the gear up to 5 with a short wheelie; canUpdateGear is set even when already in
	/// fifth.
	/// </summary>
	public virtual void  GearUp (){
		if(!canSteer) return;
		
	    if(current_gear < 5)
	    {
	    	current_gear += 1;
	    	bike_animations.CrossFade("whellie");
	    	StartCoroutine_Auto(OnStandaloneGUI());
	    	
	    }
	    canUpdateGear = true; 
	}
	
	/// <summary>
	/// Lowers the gear down to 1; there is no animation and no skipped velocity step.
	/// </summary>
	public virtual void  GearDown (){ 
		if(!canSteer) return;
		
	    if(current_gear > 1)
	        current_gear -= 1; 
	}
	
	/// <summary>
	/// Immediate-mode version of GearUp, GearDown and a quit button for keyboard play; the rect
	/// values are integer divisions, e.g. 55/11 = 5 and 350/10 = 35.
	/// </summary>
	public virtual void  OnGUI_MY (){ 
		if (!useMobileControls)
		{
			if (!canSteer)
				return;
				
		    if(GUI.Button(new Rect(55/11, 200/10, 350/10, 350/10), "+"))
		    {
		    	if(current_gear < 5)
			    {
			    	current_gear += 1; 
			    	bike_animations.CrossFade("whellie");
			    	StartCoroutine_Auto(OnStandaloneGUI());
			    }
			    canUpdateGear = true;
		    	
		    }
		    
		    
		    if(GUI.Button(new Rect(55/11, 700/10, 350/10, 350/10), "-"))
		        if(current_gear > 1)
		        	current_gear -= 1;
	        	
		    if(GUI.Button(new Rect(55/11, 1350/10, 500/10, 300/10), "Quit"))
		        Application.LoadLevel(2);
	
		}
	}
	
	/// <summary>
	/// Returns to the drive loop 0.2 s after a gear-up wheelie.
	/// </summary>
	public virtual IEnumerator  OnStandaloneGUI (){
		yield return new WaitForSeconds(0.2f);
		bike_animations.CrossFade("drive-loop");
	}
	
	
	public virtual void  GetInput (){ 
		// Get the input from the appropriate device
		if(useMobileControls)
		{
			if(controlOption == 1)
			{
				//steer off tilting
				iPhoneTILT = -Input.acceleration.y;
		        TiltLowerLimit = -TiltLimit;
		        
		        
		        iPhoneTiltClamped = Mathf.Clamp(iPhoneTILT,TiltLowerLimit,TiltLimit);
		         
		        iPhoneTiltSmoothed = Mathf.SmoothDamp (iPhoneTiltSmoothed, iPhoneTiltClamped, ref TiltVelocity, iPhoneTiltSmoothing);
		         
		        iPhoneTiltNormalised = iPhoneTiltSmoothed*(1/TiltLimit);
		        
		        
		        // Worked case: a smoothed tilt of 0.1 with TiltLimit 1 gives steer 0.5; stored
		        // sensitivity 0.5 times 1.7 gives 0.85, so steer is 0.425. An unset sensitivity
		        // key reads as 0 and zeroes steering.
		        steer = iPhoneTiltNormalised * 5;
		        steer = Mathf.Clamp(steer,-1f,1f);
		        
		        
		  		motionSenstivity = PlayerPrefs.GetFloat("_kMotionSenstivity");
		        motionSenstivity *= 1.7f;
		        
		  		steer *= motionSenstivity;
		  		
		  		// Dead zone: scaled tilt of 0.15 or less counts as no steering.
		  		if (Mathf.Abs(steer) <= 0.15f)
		  			steer = 0;
			}
    		else
    		{
    			getButtonInput();
    		}
		}
		else
		{
			//steer off arrowkeys
			steer = Input.GetAxis("Horizontal");
		}
	}
	
	/// <summary>
	/// Maps touches on the two on-screen buttons to a ramping steer value, negative for left.
	/// </summary>
	public virtual void  getButtonInput (){
	
		if(Input.touchCount > 0) 
		{
			
			Touch touch = new Touch();
			
			// The loop leaves the last active touch in touch, so only that touch is hit-tested.
			for (int i = 0; i < Input.touchCount; ++i) {
				touch = Input.GetTouch(i);
			}
			
			if(moveLeftButton_GUITex.HitTest(touch.position) || moveRightButton_GUITex.HitTest(touch.position))
			{
				//move left button is pressed
				if (moveLeftButton_GUITex.HitTest(touch.position) && throttle_power <= 1) {
				
					col = moveLeftButton_GUITex.color;
					col.a = opaque;
					moveLeftButton_GUITex.color = col;
					
					col = moveRightButton_GUITex.color;
					col.a = transparent;
					moveRightButton_GUITex.color = col;
				
					// lerpAmt can go a little past 1, but Mathf.Lerp clamps t, so the magnitude
					// stays at most maxVal.
					if(lerpAmt <= 1)
						lerpAmt += Time.deltaTime/timeToMove;
					
					throttle_power = Mathf.Lerp(minVal, maxVal, lerpAmt);
					throttle_power = -throttle_power;
				}
				// Both checks run, so a touch that hits both textures ends with the positive
				// right-hand value.
				if (moveRightButton_GUITex.HitTest(touch.position) && throttle_power <= 1) {
				   
				   	col = moveLeftButton_GUITex.color;
					col.a = transparent;
					moveLeftButton_GUITex.color = col;
					
					col = moveRightButton_GUITex.color;
					col.a = opaque;
					moveRightButton_GUITex.color = col;
					
					if(lerpAmt <= 1)
						lerpAmt += Time.deltaTime/timeToMove;
					
						
					throttle_power = Mathf.Lerp(minVal, maxVal, lerpAmt);
				}
			}
			else // touch is not detected on controller button
			{
				col = moveLeftButton_GUITex.color;
				col.a = transparent;
				moveLeftButton_GUITex.color = col;
				
				col = moveRightButton_GUITex.color;
				col.a = transparent;
				moveRightButton_GUITex.color = col;
				
				// Releasing or missing the buttons restarts the ramp from minVal on the next
				// press.
				throttle_power = 0;
				lerpAmt = 0;
			}
		}
		else
		{
			col = moveLeftButton_GUITex.color;
			col.a = transparent;
			moveLeftButton_GUITex.color = col;
			
			col = moveRightButton_GUITex.color;
			col.a = transparent;
			moveRightButton_GUITex.color = col;
			
			throttle_power = 0;
			lerpAmt = 0;
		}
	
		steer = throttle_power;
	}
	
	public virtual void  LeanLeftRight (){
		
		if(Mathf.Abs(steer) > 0.15f)
		{
			// Tilts only while the local rotation's z component is under 0.04, about 4.6 degrees
			// for a pure roll; the rate grows with speed and steer.
			if (Mathf.Abs(body_Transform.localRotation.z) < 0.04f && canSteer)
				body_Transform.Rotate(body_Transform.forward * Time.deltaTime * speed * (-steer));             
		}
	    else
	    {
	    	//make bike upright in balance
		    float newRot = Mathf.LerpAngle(body_Transform.eulerAngles.z, 0, Time.deltaTime* 50);
		    Vector3 eulerRot = body_Transform.eulerAngles;
		    eulerRot.z = newRot;
		    body_Transform.eulerAngles = eulerRot;  
		}
		
	}
	
	public virtual void  PlayRandomAnimation (){
		
		if (Input.touchCount > 0) 
		{
			// Only the first touch is read; taps that start on a steering button are ignored.
			Touch finger = Input.GetTouch(0);
			
			if(finger.phase == TouchPhase.Began) 
			{
				
				if(moveLeftButton_GUITex.HitTest(finger.position) || moveRightButton_GUITex.HitTest(finger.position))
					return;
				
				if (crashed)
				{
					// Stops the auto reset by name; that works because
					// Select_auto_reset_onGameOver is started with the string form of
					// StartCoroutine.
					if (auto_reset_selected)
						StopCoroutine("Select_auto_reset_onGameOver");
					StartCoroutine("Select_manual_reset");	
				}
				else if (canSteer)
				{	
			    	int rand = UnityEngine.Random.Range(0,2);
			    	switch (rand)
			    	{
			    		case 0:
			    			bike_animations.CrossFade("drive-act-1");
			    		break;
			    		case 1:
			    			bike_animations.CrossFade("drive-act-2");
			    		break;
			    	}
			    }
		    } 
		    else if(finger.phase == TouchPhase.Moved) 
		    {
		        // A drag of at least 20 pixels in one frame triggers a wheelie.
		        if(finger.deltaPosition.magnitude >= 20 && !crashed  && canSteer)
		        	bike_animations.CrossFade("whellie");
			}
	    
	    }
	}
	
	
	public virtual float  Convert_Miles_Per_Hour_To_Meters_Per_Second (float value)
	{
	    // One mile per hour is exactly 0.44704 m/s, e.g. 60 mph gives 26.82 m/s.
	    return  value * 0.44704f;
	}

	public virtual float  Convert_Meters_Per_Second_To_Miles_Per_Hour (float value)
	{
	    // Reciprocal of 0.44704, e.g. 10 m/s gives about 22.37 mph.
	    return value * 2.2369363f;
	}
	
	
	
	
	/// <summary>
	/// Intro of about 8.7 s; current_gear is 1 here, so the forward push is 600. Forward velocity
	/// is taken over 1 s later, when startRide is set, and steering unlocks last.
	/// </summary>
	public virtual IEnumerator  Anim_0_Idle_Mount_Drive (){
		
    	yield return new WaitForSeconds(1);
    	bike_animations.CrossFade("mount-bike");
    	yield return new WaitForSeconds(2);
    	bike_animations.CrossFade("start-engine");
    	yield return new WaitForSeconds(2);
    	bike_animations.CrossFade("drive-start");
    	thisRigidbody.AddForce(Vector3.forward * current_gear * 600, ForceMode.Acceleration);
    	
    	yield return new WaitForSeconds(1);
    	startRide = true;
    	go_GameManager.SendMessage("GameControlsPanel_Anim_Enter");
    	
    	
    	bike_animations.CrossFade("drive-loop");
    	yield return new WaitForSeconds(0.5f);
    	bike_animations.CrossFade("drive-act-1");
    	
    	yield return new WaitForSeconds(2.2f);
    	bike_animations.CrossFade("drive-loop");
    	
    	
    	canSteer = true;
    	
    }
    
    /// <summary>
    /// Same 8.7 s timing as the first intro, with a wheelie at the start and a push of 800.
    /// </summary>
    public virtual IEnumerator  Anim_1_Idle_Mount_Start_Wheelee_Drive (){
        
    	yield return new WaitForSeconds(1);
    	bike_animations.CrossFade("mount-bike");
    	yield return new WaitForSeconds(2);
    	bike_animations.CrossFade("start-engine");
    	yield return new WaitForSeconds(2);
    	bike_animations.CrossFade("drive-start");
    	bike_animations.CrossFade("whellie");
    	thisRigidbody.AddForce(Vector3.forward * current_gear * 800, ForceMode.Acceleration);
		
    	yield return new WaitForSeconds(1);
    	startRide = true;
    	go_GameManager.SendMessage("GameControlsPanel_Anim_Enter");
    	
    	
    	bike_animations.CrossFade("drive-loop");
    	yield return new WaitForSeconds(0.5f);
    	bike_animations.CrossFade("drive-act-1");
    	
    	yield return new WaitForSeconds(2.2f);
    	bike_animations.CrossFade("drive-loop");
    	
    	
    	canSteer = true;
    	
    }
    
    /// <summary>
    /// Intro of about 12.5 s; startRide is set before the drift, but the controls panel is sent
    /// only after it.
    /// </summary>
    public virtual IEnumerator  Anim_2_Idle_Mount_Wheelee_Drive (){
        
    	yield return new WaitForSeconds(1);
    	bike_animations.CrossFade("mount-bike");
    	yield return new WaitForSeconds(2);
    	bike_animations.CrossFade("start-engine");
    	yield return new WaitForSeconds(2);
    	
    	bike_animations.CrossFade("whellie");
    	yield return new WaitForSeconds(0.3f);
    	
    	thisRigidbody.AddForce(Vector3.forward * current_gear * 700, ForceMode.Acceleration);
		
    	yield return new WaitForSeconds(1);
    	startRide = true;
    	
    	
    	bike_animations.CrossFade("drive-loop");
    	yield return new WaitForSeconds(0.8f);
    	bike_animations.CrossFade("drift");
    	
    	yield return new WaitForSeconds(2.2f);
    	go_GameManager.SendMessage("GameControlsPanel_Anim_Enter");
    	
    	bike_animations.CrossFade("drive-loop");
    	yield return new WaitForSeconds(1);
    	bike_animations.CrossFade("drive-act-1");
    	
    	yield return new WaitForSeconds(2.2f);
    	bike_animations.CrossFade("drive-loop");
    	
    	
    	canSteer = true;
    	
    }
    
    /// <summary>
    /// Longest intro, about 13.8 s, including a 5.5 s drift before the push.
    /// </summary>
    public virtual IEnumerator  Anim_3_Idle_Mount_360Drift_Wheelee_Drive_Act1 (){
 		
    	yield return new WaitForSeconds(1);
    	bike_animations.CrossFade("mount-bike");
    	yield return new WaitForSeconds(1.5f);
    	bike_animations.CrossFade("start-engine");
    	yield return new WaitForSeconds(2);
    	
    	bike_animations.CrossFade("360-drift-cycle");
    	yield return new WaitForSeconds(5.5f);
    	
    	bike_animations.CrossFade("whellie");
    	yield return new WaitForSeconds(0.3f);
    	
    	thisRigidbody.AddForce(Vector3.forward * current_gear * 700, ForceMode.Acceleration);
		
    	yield return new WaitForSeconds(1.2f);
    	startRide = true;
    	go_GameManager.SendMessage("GameControlsPanel_Anim_Enter");
    	
    	bike_animations.CrossFade("drive-loop");
    	yield return new WaitForSeconds(0.8f);
    	bike_animations.CrossFade("drive-act-1");
    	
    	yield return new WaitForSeconds(1.5f);
    	bike_animations.CrossFade("drive-loop");
    	
    	
    	canSteer = true;
    	
    }
    
    
    
    private IEnumerator  OnTriggerEnter (Collider trig){
		if (!crashed)
		{
        	// Marker triggers tell the game manager which road prefab to move ahead.
        	if (trig.name == "Enter_Marker_2")
        		go_GameManager.SendMessage("Entered_Marker2_So_Move_Prefab1_ToNextLocation");
        	else if (trig.name == "Enter_Marker_1")
        		go_GameManager.SendMessage("Entered_Marker1_So_Move_Prefab2_ToNextLocation");
        	
        	
        	
        	// Layer 8 is the crash layer: the bike is stopped, made kinematic and locked from
        	// steering before the game-over messages are sent.
        	if (trig.gameObject.layer == 8)
        	{
		        	crashed = true;
		        	
		        	manual_reset_selected = false;
		        	auto_reset_selected = false;
		        	
		        	if (crashed)
		        	{
		        		go_GameManager.SendMessage("GameControlsPanel_Anim_ExitAfterCrash");
		        		
		        		thisRigidbody.velocity = Vector3.zero;
				    	thisRigidbody.angularVelocity = Vector3.zero;
				    	
				    	startRide = false;
				    	current_gear = 0;
				    	
				    	canSteer = false;
				    	
				    	bike_animations.CrossFade("crash");
				    	
				    	thisRigidbody.isKinematic = true;
		        		
		        		go_GameManager.SendMessage("GameState_GameOver");
		        		yield return new WaitForSeconds(3);
		        		
		        		go_GameManager.SendMessage("Show_GameStatsScreen");
		        		
		        		
		        		// A reset chosen within the 3 s before the stats screen prevents the auto
		        		// reset from starting.
		        		if (!manual_reset_selected)
		        			StartCoroutine("Select_auto_reset_onGameOver");
		        		
		        		// This coroutine is not stopped by a reset: 33 s after the crash it makes
		        		// the body kinematic and disables this component, which stops Update and
		        		// FixedUpdate.
		        		yield return new WaitForSeconds(30);
		        		
				        this.rigidbody.isKinematic = true;
				        
		        		this.enabled = false;
		        		yield break;
		        	}

        		
        	}  
        	
        	// A crash leaves through yield break, so a crash trigger never adds bounty.
        	Check_Bounty_Collectibles(trig);  	
        }
    }
    
    
    /// <summary>
    /// Layers 11, 12 and 13 add 50, 100 and 500, e.g. two layer-11 hits and one layer-13 hit make
    /// 600; any other layer adds nothing.
    /// </summary>
    public virtual void  Check_Bounty_Collectibles (Collider trig){
	    if (trig.gameObject.layer == 11)
	    {
	        Coin_sound.Play();
	        bountyEarned += 50;
	        debug_bounty.text = ("Bounty: $ " + bountyEarned.ToString()); 
	    }
	    else if (trig.gameObject.layer == 12)
	    {
	        Coin_sound.Play();
	        bountyEarned += 100;
	        debug_bounty.text = ("Bounty: $ " + bountyEarned.ToString()); 
	    }
	    else if (trig.gameObject.layer == 13)
	    {
	        Bag_sound.Play();
	        bountyEarned += 500;
	        debug_bounty.text = ("Bounty: $ " + bountyEarned.ToString()); 
	    }
	    
	    
    }
    
	public virtual void  Reset_after_crash (){
	    // Return works like a screen tap: after a crash it switches to the manual reset, otherwise
	    // it plays a random trick.
	    if(Input.GetKeyDown(KeyCode.Return))
	    {
	    
	    	if (crashed)
	    	{
	    		if (auto_reset_selected)
	    			StopCoroutine("Select_auto_reset_onGameOver");
	    		StartCoroutine("Select_manual_reset");	
	    	}
	    	else if (canSteer)
	    	{	
		    	int rand = UnityEngine.Random.Range(0,2);
		    	switch (rand)
		    	{
		    		case 0:
		    			bike_animations.CrossFade("drive-act-1");
		    		break;
		    		case 1:
		    			bike_animations.CrossFade("drive-act-2");
		    		break;
		    	}
		    }
	    }
	    
	    if(Input.GetKeyDown(KeyCode.Space) && !crashed && canSteer)
			bike_animations.CrossFade("whellie");
		
		// Falls back to the drive loop once no clip is playing.
		if (!bike_animations.isPlaying && !crashed && canSteer)
			bike_animations.CrossFade("drive-loop");
			
	}
	
	//select auto reset after time past
	public virtual IEnumerator  Select_auto_reset (){
		auto_reset_selected = true;
		bike_animations.CrossFade("drive-crash-standup");
		
	    yield return new WaitForSeconds(15);
		crashed = false;
		
		// next line is to get up and start the engine
    	bike_animations.CrossFade("start-engine");
    	
    	yield return new WaitForSeconds(2);
    	bike_animations.CrossFade("drive-start");
    	thisRigidbody.AddForce(Vector3.forward * current_gear * 600, ForceMode.Acceleration);

		

		thisRigidbody.isKinematic = false;
		
    	yield return new WaitForSeconds(1);
		current_gear = 1;
		
    	startRide = true;
    	
    	bike_animations.CrossFade("drive-loop");
    	
    	canSteer = true;
		
		go_GameManager.SendMessage("GameControlsPanel_Anim_EnterAfterCrashReset");
	}
	
	/// <summary>
	/// Like Select_auto_reset, but it never clears crashed, sets canSteer or sends the controls
	/// panel message.
	/// </summary>
	public virtual IEnumerator  Select_auto_reset_onGameOver (){
		auto_reset_selected = true;
		bike_animations.CrossFade("drive-crash-standup");
		
	    yield return new WaitForSeconds(15);
		
		// next line is to get up and start the engine
    	bike_animations.CrossFade("start-engine");
    	
    	yield return new WaitForSeconds(2);
    	bike_animations.CrossFade("drive-start");
    	thisRigidbody.AddForce(Vector3.forward * current_gear * 600, ForceMode.Acceleration);


		thisRigidbody.isKinematic = false;
		
    	yield return new WaitForSeconds(1);
		current_gear = 1;
		
    	startRide = true;
    	
    	bike_animations.CrossFade("drive-loop");
		
	}
	
	// select manual reset on touch or return key
	public virtual IEnumerator  Select_manual_reset (){
		// Setting this flag before the stats screen appears keeps the crash coroutine from
		// starting the auto reset.
		manual_reset_selected = true;
		
		//next line is to secure balance
		bike_animations.Play("idle-b");
		
		// next line is to get up and start the engine
    	bike_animations.CrossFade("start-engine");
    	// Physics is switched back on at once, but crashed stays set for 2.5 s, so Update does no
    	// riding logic until then.
    	thisRigidbody.AddForce(Vector3.forward * current_gear * 600, ForceMode.Acceleration);

		thisRigidbody.isKinematic = false;
    	yield return new WaitForSeconds(1.5f);
    	
    	
    	yield return new WaitForSeconds(1);
		
		crashed = false;
		
		// Set in the same frame as crashed is cleared, so Update never sees a running bike with
		// gear 0.
		current_gear = 1;
		
    	startRide = true;
    	
    	bike_animations.CrossFade("drive-loop");
    	
    	canSteer = true;
		
		go_GameManager.SendMessage("GameControlsPanel_Anim_EnterAfterCrashReset");
	}
	
	
	public virtual void Main(){}
}

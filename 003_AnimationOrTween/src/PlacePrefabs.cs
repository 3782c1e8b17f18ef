using UnityEngine; 

public class PlacePrefabs : MonoBehaviour
{
	public Transform BridgePrefab_1;
	public Transform BridgePrefab_2;
	public Transform collectibles_prefab;
	
	/// <summary>
	/// Z offset of the next collectible set; it grows by 426 per segment, as the road pieces do, so
	/// the set keeps its place on the road.
	/// </summary>
	private int _Zdistance;
	
	
	
	private void Start ()
	{
		// distance between where the prefabs should be placed
		_Zdistance = 430;
	}
	
	
	private void Entered_Marker2_So_Move_Prefab1_ToNextLocation ()
	{
		// Each piece jumps 426 beyond the other, so the two pieces leapfrog and the road never
		// ends.
		BridgePrefab_1.position = BridgePrefab_2.position + new Vector3(0, 0, 426);
		
		Place_Collectibles();
		
		_Zdistance = _Zdistance + 426;
	}
	
	
	private void Entered_Marker1_So_Move_Prefab2_ToNextLocation ()
	{
		BridgePrefab_2.position = BridgePrefab_1.position + new Vector3(0, 0, 426);
		
		Place_Collectibles();
		
		_Zdistance = _Zdistance + 426;
	}
	
	
	private void Place_Collectibles ()
	{
		// Only one set of collectibles exists at a time; the previous one is removed before a new
		// one is placed.
		if(GameObject.Find ("_Collectibles(Clone)")){
			Destroy(GameObject.Find ("_Collectibles(Clone)"));
		}
		
		
		Instantiate(collectibles_prefab, new Vector3(0.0f, -0.15f, 0.0f+_Zdistance), Quaternion.identity);
	}
}

/*
 * Pushes this object 400 units along Z each time a layer-9 collider enters its trigger.
 */
using UnityEngine; 

public class PlaceVehicles : MonoBehaviour
{
	private Transform _thisTransform;
	
	
	private void Awake ()
	{
		_thisTransform = transform;
	}
	
	
	private void OnTriggerEnter (Collider trig)
	{
		// 9 - Vehicles
		if(trig.gameObject.layer == 9){
			_thisTransform.position += new Vector3(0, 0, 400);
		}
	}
}

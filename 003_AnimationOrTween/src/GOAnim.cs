using UnityEngine;

public class GOAnim : MonoBehaviour {
	private Transform _thisTransform;
	public Transform	target; // For the point to look at
	public Transform	target_follow; // For the anim to look at
	// Use this for initialization
	void Start () {
		_thisTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Height is pinned to 18 every frame. The object then orbits target at 40 degrees per
		// second about world up and faces target_follow.
		_thisTransform.position = new Vector3( _thisTransform.position.x, 18, _thisTransform.position.z);
		_thisTransform.RotateAround( target.position, Vector3.up, Time.deltaTime*40);
		_thisTransform.Rotate( Vector3.forward * Time.deltaTime * 1, Space.Self);
		_thisTransform.LookAt(target_follow);
	}
}

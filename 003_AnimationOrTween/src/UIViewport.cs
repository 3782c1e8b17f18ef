/*
 * Makes this camera's viewport cover the screen rectangle between two world-space marker
 * transforms, as seen through a source camera. LateUpdate projects both markers to pixels,
 * converts them to a normalized rect, and scales the orthographic size by that rect's height.
 * Properties are assigned only when their values change.
 */
using UnityEngine;

[ RequireComponent( typeof ( Camera ) ) ]

[ ExecuteInEditMode ]

[ AddComponentMenu ( "NGUI/UI/Viewport Camera" ) ]
public class UIViewport : MonoBehaviour {
	public Camera		sourceCamera;
	public Transform	topLeft;
	public Transform	bottomRight;
	public float 		fullSize	= 1f;
	
	private Camera		mCam;
	
	void Start() {
        mCam = camera;
        
        if (sourceCamera == null)
            sourceCamera = Camera.main;
    }
	
	void LateUpdate() {
        if (topLeft != null && bottomRight != null) {
            Vector3	_topLeft		= sourceCamera.WorldToScreenPoint(topLeft.position),
                    _bottomRight	= sourceCamera.WorldToScreenPoint(bottomRight.position);
            
            // Example: on a 960x640 screen with topLeft at (96, 512) and bottomRight at (480,
            // 128), the rect is (0.1, 0.2, 0.4, 0.6), and fullSize 1 gives an orthographic size of
            // 0.6.
            Rect _rect = new Rect(
                _topLeft.x		/ Screen.width,
                _bottomRight.y	/ Screen.height,
                (_bottomRight.x - _topLeft.x)	/ Screen.width,
                (_topLeft.y - _bottomRight.y)	/ Screen.height
            );
            
            float _size = fullSize * _rect.height;
            
            if (_rect != mCam.rect)
                mCam.rect = _rect;
            
            if (mCam.orthographicSize != _size)
                mCam.orthographicSize = _size;
        }
    }
}

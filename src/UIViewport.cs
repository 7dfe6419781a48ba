/*
 * Each late update, fits this camera's viewport to the screen area between two world points as a
 * source camera sees them. It also scales the orthographic size by that area's height fraction.
 * The source camera falls back to the main camera.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Viewport Camera"), ExecuteInEditMode, RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	private Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 s = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 e = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Screen y grows upward, so e.y is the bottom; s=(100,500), e=(300,200) on 400x800
			// gives (0.25,0.25,0.5,0.375).
			Rect rect = new Rect(s.x / Screen.width, e.y / Screen.height, (e.x - s.x) / Screen.width, (s.y - e.y) / Screen.height);
			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}

// Stand-in for 2D Toolkit's camera: keeps its zoom and viewport settings; ScreenCamera is the Camera beside it.
using UnityEngine;

public class tk2dCameraSettings
{
	/// <summary>The viewport rectangle, in screen fractions.</summary>
	public Rect rect = new Rect(0f, 0f, 1f, 1f);
}

public class tk2dCamera : MonoBehaviour
{
	public float ZoomFactor = 1f;
	public tk2dCameraSettings CameraSettings = new tk2dCameraSettings();

	public Camera ScreenCamera
	{
		get { return GetComponent<Camera>(); }
	}
}

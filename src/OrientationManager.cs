/*
 * Turns every UI camera about z to match the device's physical orientation, touching the cameras
 * only when the angle changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class OrientationManager : MonoBehaviour
{
	public UIManager uiManager;
	Transform[] cameras;
	int currentAngle;
	int newAngle;
	DeviceOrientation currentOrientation;
 
	void Start ()
	{
		// The camera list is built once here, so cameras added to uiManager later are not turned.
		List<Transform> cams = new List<Transform>();
		foreach (EZCameraSettings c in uiManager.uiCameras)
		{
			cams.Add(c.camera.transform);
		}
		cameras = cams.ToArray();
	}
	
	void TurnCamerasToAngleIfNeeded (int angle)
	{
		if (currentAngle != angle)
		{
			currentAngle = angle;
			foreach (Transform cam in cameras)
			{
				cam.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
			}
		}
	}
	
	void Update ()
	{
		// Face-up, face-down and unknown orientations leave newAngle unchanged, so the cameras
		// keep their last rotation.
		if (Input.deviceOrientation == DeviceOrientation.Portrait)
		{
			newAngle = 0;
		}
		else if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
		{
			newAngle = 180;
		}
		else if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
		{
			newAngle = 270;
		}
		else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
		{
			newAngle = 90;
		}
		TurnCamerasToAngleIfNeeded(newAngle);
	}
}

// Stand-in for EZ GUI's UIManager: keeps the UI cameras and the camera that rays are cast from.
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];
	public Camera rayCamera;
}

[System.Serializable]
public class EZCameraSettings
{
	public Camera camera;
}

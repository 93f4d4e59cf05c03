/*
 * Moves this camera from the pose of cameraStart to the pose of cameraEnd over a timed window,
 * then hands rendering over to cameraEnd. BeginCameraTransition arms the move, LateUpdate drives
 * it every frame, and SetCamerasToDefaultValues puts the start pose, tags and enabled cameras back
 * so the move can be run again.
 */
using UnityEngine;

public class AnimatedCamera : MonoBehaviour {

	public static AnimatedCamera instance;
	
	public Transform cameraStart;
	public Transform cameraEnd;
	
	public float transitionTime;
	
	private bool shouldUpdateCameraPosition;
	
	float startTime = 9999f;
	
	void Awake () {
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		// The cameraStart camera is only a pose holder; turning it off leaves this camera alone to
		// render from the copied pose.
		cameraStart.camera.enabled = false;
		shouldUpdateCameraPosition = false;
		transform.position = cameraStart.position;
		transform.rotation = cameraStart.rotation;
		camera.fieldOfView = cameraStart.camera.fieldOfView;
	}
	
	void LateUpdate () {
		if (shouldUpdateCameraPosition) {
			// The window lasts twice transitionTime, but the blend factor is elapsed time
			// multiplied by transitionTime and clamped at 1. For example, with transitionTime 2
			// the factor reaches 1 after 0.5 s, and the window ends after 4 s.
			if (Time.time >= startTime && Time.time < startTime + 2f * transitionTime) {
				UpdateCameraTransition();
			} else if (Time.time >= startTime + 2f * transitionTime) {
				// The handover makes cameraEnd the tagged main camera and the UI ray camera, then
				// deactivates this object.
				cameraEnd.camera.enabled = true;
				cameraEnd.tag = "MainCamera";
				gameObject.tag = "Untagged";			
				GameObject.Find("UI Manager").GetComponent<UIManager>().rayCamera = cameraEnd.camera;
				gameObject.active = false;
				shouldUpdateCameraPosition = false;
			}
		}
	}
	
	public void SetCamerasToDefaultValues () {
		shouldUpdateCameraPosition = false;
		gameObject.active = true;
		gameObject.tag = "MainCamera";
		transform.position = cameraStart.position;
		transform.rotation = cameraStart.rotation;
		camera.fieldOfView = cameraStart.camera.fieldOfView;
		cameraEnd.tag = "Untagged";
		cameraEnd.camera.enabled = false;
	}
	
	public void BeginCameraTransition (float _startTime) {
		startTime = _startTime;
		shouldUpdateCameraPosition = true;
	}
	
	void UpdateCameraTransition (){
		// LookAt overwrites the rotation first, so the Lerp below blends from that facing toward
		// cameraEnd's rotation.
		transform.LookAt(cameraEnd.GetComponent<SimpleFollow>().target);
		transform.position = Vector3.Slerp(cameraStart.position, cameraEnd.position, (Time.time - startTime) * transitionTime);
		transform.rotation = Quaternion.Lerp(transform.rotation, cameraEnd.rotation, (Time.time - startTime) * transitionTime);
		camera.fieldOfView = Mathf.Lerp(cameraStart.camera.fieldOfView, cameraEnd.camera.fieldOfView, (Time.time - startTime) * transitionTime);
	}
}

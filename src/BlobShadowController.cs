/*
 * Each frame, keeps a shadow object a fixed height above its parent, facing straight down and
 * lined up with the parent's forward direction.
 */
using UnityEngine;

public class BlobShadowController : MonoBehaviour {
	public BlobShadowController(){
		
	}

	// Update is called once per frame
	void Update () {
		transform.position = transform.parent.position + Vector3.up*(71.75305f-63.50608f);
		transform.rotation = Quaternion.LookRotation(-Vector3.up,transform.parent.forward);		
	}
}

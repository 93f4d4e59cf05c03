/*
 * Projects a shadow onto the ground plane under the parent car, following only its yaw and
 * shrinking as the car rises.
 */
using UnityEngine;

public class CarShadow : MonoBehaviour {

	Quaternion tempRot;
	private float scale;

	void Update () 
	{
	    if(GameManager.instance.playerCarWasSet)
		{
			this.transform.position = new Vector3(this.transform.parent.transform.position.x, 0f, transform.parent.transform.position.z);
			tempRot.eulerAngles = new Vector3(0,this.transform.parent.rotation.eulerAngles.y,0);
		
		    this.transform.rotation = tempRot;
		
		    // A parent height y gives a scale of 1/(y+1)^0.1. At y=0 this is 1 and at y=1 about
		    // 0.93; below zero it is not less than 1, so the check leaves localScale unchanged.
		    scale = 1/Mathf.Pow(this.transform.parent.transform.position.y+1, 0.1f);
		
		    if(scale < 1){
		        // X is further divided by 1+|sin(roll)|, so a car on its side (roll 90°) casts a
		        // shadow half as wide.
		        this.transform.localScale = new Vector3(	scale/(Mathf.Abs(Mathf.Sin(Mathf.Deg2Rad*this.transform.parent.rotation.eulerAngles.z))+1) , 
		                                                    scale,
		                                                    scale);
		    }
		}
	}
}

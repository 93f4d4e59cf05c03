using UnityEngine;


public class EffectsRotation : MonoBehaviour {

	Quaternion tempRot;

	// Update is called once per frame
	void Update ()
    {
        if (GameManager.instance.playerCarWasSet)
        {
            // The world rotation is held at identity, so the effect doesn't turn with the car.
            tempRot.eulerAngles = Vector3.zero;
            transform.rotation = tempRot;
        }
	}
}

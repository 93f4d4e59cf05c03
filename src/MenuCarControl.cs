/*
 * Tints the menu car with the configured color, then turns it about its y axis by a fixed angle
 * every frame while carShouldSpin is set.
 */
using UnityEngine;

public class MenuCarControl : MonoBehaviour
{
	public GameObject	car;
	public MeshRenderer carMeshRenderer;	
	public bool	carShouldSpin = true;
	
	public Color color;
	public float	carSpinDurationInFrames;
	public float	carSpinDurationInSeconds;
	
	float		carCurrentAngle;
	float		carAngleStep;
	
	void Start ()
	{
		if (carMeshRenderer != null)
		{
			carMeshRenderer.material.color = color;
		}
		carCurrentAngle = car.transform.rotation.eulerAngles.y;
		// A frame count wins over seconds, and seconds assume 60 frames per second, e.g. 2 s gives
		// 360 / 120 = 3 degrees per frame. With neither set, the car turns 0.1 degree per frame.
		if (carSpinDurationInFrames != 0)
		{
			carAngleStep = 360f / carSpinDurationInFrames;
		}
		else if (carSpinDurationInSeconds != 0)
		{
			carAngleStep = 360f / (carSpinDurationInSeconds * 60);
		}
		else
		{
			carAngleStep = 0.1f;
		}
	}
	
	void SpinCar ()
	{
		carCurrentAngle += carAngleStep;
		if (car != null)
		{
			car.transform.rotation = Quaternion.Euler(car.transform.rotation.eulerAngles.x, carCurrentAngle, car.transform.rotation.eulerAngles.z);
		}
	}

	void Update ()
	{
		if (carShouldSpin) SpinCar();
	}
}

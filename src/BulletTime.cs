using UnityEngine;
using System.Collections;

public class BulletTime : MonoBehaviour {
	public static BulletTime Instance;
	
	private bool enableBulletTime;
	internal bool bulletTime;
	
	public float maxBulletTimeDuration;
	private float BulletTimeDuration{get;set;}

	private float AirTime { get; set; }
	
	internal  bool landed; 
	public float rate = 0.5f;
	
	private void Awake()
	{
		Instance = this;
	}
	
	private float originalTimeScale;
	private float originalFixedDeltaTime;
	
	// Use this for initialization
	void Start () {
		enableBulletTime = true;
		bulletTime = false;
		originalTimeScale = Time.timeScale;
		originalFixedDeltaTime = Time.fixedDeltaTime;
		AirTime = 0.0f;
		landed = false;
	}
	
	// Update is called once per frame
	private void Update () 
	{
		if(GameManager.instance.playerCarWasSet)
		{
			if(bulletTime) BulletTimeDuration += Time.deltaTime;
			
			// A car above y 0.3 counts as airborne.
			if(GameManager.instance.playerCarTransform.position.y > 0.3f)
			{
				if(enableBulletTime && !bulletTime)
				{
					// Time.fixedDeltaTime is scaled together with timeScale so that physics still
					// steps the same number of times per rendered frame.
					Time.timeScale = originalTimeScale*rate;
					Time.fixedDeltaTime = originalFixedDeltaTime*rate;
					bulletTime = true;
					MissionAndAchievementManager.Instance.UpdateBulletTimes();
				}
				
  				AirTime += Time.deltaTime;
			}
			else // if car is on ground
			{				
				// AirTime is reset only on the raycast landing path. A jump that ended slow motion
				// carries its air time into the next jump.
				if(AirTime > 0.0f) // if the car has been off the ground before which means it just landed
				{
					if(bulletTime) // if bullet time is on it makes it normal
					{
						DisableBulletTime();
					}
					else if(Physics.Raycast(GameManager.instance.playerCarTransform.position, -Vector3.up, 10f, ~(1 << 11))) // if it landed after it has been off the ground from a big jump record
					{
						landed = true;
						GameManager.instance.carScript.cameraScript.shakeAmplitude = 0.7f;
						StartCoroutine(DisableLanded());
						MissionAndAchievementManager.Instance.UpdateAirTime(AirTime);
						AirTime = 0.0f;
					}
				}
				enableBulletTime = true;
			}
			
			// Once the limit is reached, slow motion is locked out until the car touches the
			// ground.
			if(BulletTimeDuration >= maxBulletTimeDuration)
			{
				enableBulletTime = false;
				DisableBulletTime();
			}
		}		
	}
	
	IEnumerator DisableLanded()
	{
		// Timed in scaled seconds, so this lasts longer whenever slow motion is active.
		yield return new WaitForSeconds(1.25f);
		landed = false;
	}
	
	private void DisableBulletTime()
	{
		Time.timeScale = originalTimeScale;
		Time.fixedDeltaTime = originalFixedDeltaTime;
		bulletTime = false;
		BulletTimeDuration = 0;
	}
}

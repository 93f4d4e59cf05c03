/*
 * Base component for level obstacles. Awake caches child renderers and collision scripts so that
 * activateObject can reset them each time the object is reused. Start reads distance settings from
 * GameManager and schedules SmartUpdate every half second, starting after one second. SmartUpdate
 * returns the object to EditorObjectPool once it is far behind the player car or below y -2. When
 * the object comes within the activation distance ahead of the car, it enables physics, breaks it
 * apart, or starts driving.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
	
	#region variables
	
	internal Transform cameraTransform;
	internal GameManager gameManager;
	
	/// <summary>
	/// Set once the object has entered activation range; activateObject does not clear it.
	/// </summary>
	public bool wasActivated = false;
	/// <summary>
	/// Static obstacles skip activation, and activateObject can hide their renderers.
	/// </summary>
	public bool staticObstacle = false;
	public Transform mesh;
	
	public float cameraDistanceToSetObjectsInnactive;
	private float obstaclesActivationDistanceFromPlayerCar;
	
	///used for break up obstacles like the old house in country side
	public bool isBreakable = false;
	
	///used to certify that the breakable object was not hit (otherwise I would need an array of bool for each random piece, 
	///which is not desirable
	public bool wasHit;
	
	private MeshFilter[] filters;
	private Renderer[] renderers;
	private NitroCollision nitroCollision;
	private BuckCollision buckScript;
	private RoadCollision roadCollision;
	private OriginalMesh originalMesh;
	#endregion
	
	#region methods
	
	private void Awake(){
		renderers = gameObject.GetComponentsInChildren<Renderer>();
		filters = gameObject.GetComponentsInChildren<MeshFilter>();	
		roadCollision=gameObject.GetComponentInChildren<RoadCollision>();
		nitroCollision = gameObject.GetComponentInChildren<NitroCollision>();
		buckScript = gameObject.GetComponentInChildren<BuckCollision>();
	}	
		
	protected virtual void Start () {
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		cameraTransform = GameObject.Find ("Car Camera").transform;
		
		// Named large pieces get five times the normal removal distance; for example, a base of 30
		// gives 150.
		obstaclesActivationDistanceFromPlayerCar = gameManager.obstaclesActivationDistanceFromPlayerCar;
		
		///an exception for bridges as the collision mesh is bigger than the combined meshes
		if (gameObject.name.StartsWith("Bridge_golden") || gameObject.name.StartsWith("Bridge_side") 
			|| gameObject.name.StartsWith("Scenery_WaterMid") ||
			gameObject.name.StartsWith("roadblock_yellow"))
			cameraDistanceToSetObjectsInnactive = gameManager.cameraDistanceToSetObjectsInnactive * 5;
		else
			cameraDistanceToSetObjectsInnactive = gameManager.cameraDistanceToSetObjectsInnactive;
		
		// The half-second repeat checks distances less often than every frame.
		InvokeRepeating("SmartUpdate",1,0.5f);
	}
	
	private void SmartUpdate ()
	{	
		if(gameObject.active && GameManager.instance.playerCarWasSet)
		{
			// Removed once it is more than the removal distance behind the car; for example, with
			// the car at z 500 and a distance of 30, anything below z 470 is pooled. The level
			// creation scene never pools.
			if (transform.position.z < GameManager.instance.playerCarTransform.position.z - cameraDistanceToSetObjectsInnactive
				&& !gameManager.levelCreationScene)
			{     
				
				EditorObjectPool.PoolObject(gameObject);	
			
			}
			
			//considered to be bucks that were falling under the map
			if(transform.position.y <  -2 && !gameManager.levelCreationScene)
			{
				EditorObjectPool.PoolObject(gameObject);									
			}			
			
			//activate obstacles
			if (!staticObstacle && gameObject.active) {
				
				// Triggers once the object is within the activation distance ahead of the car;
				// wasActivated limits this to once while the flag stays set.
				if(transform.position.z < 
				   GameManager.instance.playerCarTransform.position.z+obstaclesActivationDistanceFromPlayerCar
					&& !wasActivated) {
					wasActivated = true;
					
					if (gameObject.rigidbody && gameObject.rigidbody.isKinematic)
						rigidbody.isKinematic = false;
					
					//split into several pieces
					if (isBreakable)
					{
						// Children are frozen until the first active child is seen in transform
						// order, then every later child is unfrozen. For example, children
						// [inactive, active, inactive] give counts 0, 1, 1: the first stays
						// kinematic, and the second and third are released.
						int counter=0;
				 		foreach(Transform child in transform)
						{
							if (child.gameObject.active)
								counter++;
							
							if ( counter>0 && child.rigidbody && child.rigidbody.isKinematic)
								child.rigidbody.isKinematic = false;						
						}
					}
					
					if(gameObject.CompareTag("NPCCAR"))	
					{	
						gameObject.GetComponent<SimpleAutomaticCar>().carStatus=CarStatus.Driving;
					}	
				
				}
			}
			
			if (!staticObstacle) {
				
				// Only bucks objects, once activated, are pooled when they are again beyond the
				// activation distance ahead of the car.
				if(transform.position.z > 
				   GameManager.instance.playerCarTransform.position.z
					+obstaclesActivationDistanceFromPlayerCar
					&& wasActivated
					&& !gameManager.levelCreationScene
					&& gameObject.name.StartsWith("bucks_bolt"))
				{
					EditorObjectPool.PoolObject(gameObject);
				}
			}
			
			
		}
		
		
	}
	
	/// <summary>
	/// Resets the per-use state of a reused object, including collected flags, collision flags and
	/// the NPC car's state, which goes back to Waiting until SmartUpdate sets it to Driving.
	/// </summary>
	public void activateObject(bool hideStatic) {
		if(gameObject.CompareTag("NPCCAR"))	
		{	
			gameObject.active = true;
			gameObject.GetComponent<SimpleAutomaticCar>().playerCarHasJustCollided=false;	
			gameObject.GetComponent<SimpleAutomaticCar>().carStatus=CarStatus.Waiting;
			gameObject.GetComponent<SimpleAutomaticCar>().wasCloseShaved=false;
		}
		
		wasHit=false;
		gameObject.SetActiveRecursively(true);
		

		//hide visible meshes
		if(staticObstacle)
		{
			// For static obstacles, hideStatic true disables the renderers while the object and
			// its colliders stay active.
			foreach (Renderer r in renderers) {
           	 	r.enabled = !hideStatic;
        	}
		}		
		
		if (nitroCollision!=null)
			nitroCollision.wasCollected=false;
		
		if(buckScript!=null)
		{
			if (buckScript.animPick!=null)
				buckScript.animPick.transform.localScale=Vector3.one;
	
			buckScript.wasCollected=false;
		}
				
		if (roadCollision!=null)
		{
			roadCollision.playerCarHasJustCollided=false;	
		}
		
  }
	
	#endregion

}

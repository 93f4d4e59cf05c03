/*
 * Shows or hides the car's plain and skinned meshes across all child objects; Start hides them
 * while no player car has been set.
 */
using UnityEngine;

public class CarMeshRenderer : MonoBehaviour 
{	
	// Use this for initialization
	void Start () 
	{
		if(!GameManager.instance.playerCarWasSet)
		{
			SetMeshRenderer(false);
		}
	}

	public void SetMeshRenderer(bool render)
	{
		if(gameObject.GetComponentsInChildren<MeshRenderer>() != null)
		{
			foreach(MeshRenderer m in gameObject.GetComponentsInChildren<MeshRenderer>())
			{
				// Explosion, fire and nitro renderers are left as they are.
				if(m.gameObject.name != "Explosion" && !m.gameObject.name.StartsWith("PlaneFire") && !m.gameObject.name.StartsWith("Nitro"))
				{
					m.enabled = render;
				}
			}
		}
		
		// Skinned meshes are a separate component type, so they get their own pass with the same
		// name filter.
		if(gameObject.GetComponentsInChildren<SkinnedMeshRenderer>() != null)
		{	
			foreach(SkinnedMeshRenderer m in gameObject.GetComponentsInChildren<SkinnedMeshRenderer>())
			{
				if(m.gameObject.name != "Explosion" && !m.gameObject.name.StartsWith("PlaneFire") && !m.gameObject.name.StartsWith("Nitro"))
				{
					m.enabled = render;
				}
			}
		}
	}
}

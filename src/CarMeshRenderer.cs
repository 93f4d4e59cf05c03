using UnityEngine;

public class CarMeshRenderer : MonoBehaviour 
{	
	// Use this for initialization
	void Start () 
	{
		// Cars start invisible until the player car is set.
		if(!GameManager.instance.playerCarWasSet)
		{
			SetMeshRenderer(false);
		}
	}

	public void SetMeshRenderer(bool render)
	{
		if(base.gameObject.GetComponentsInChildren<MeshRenderer>() != null)
		{
			foreach(MeshRenderer m in base.gameObject.GetComponentsInChildren<MeshRenderer>())
			{
				// The Nitro check tests this object's name, not the child's, so a root whose name
				// starts with "Nitro" leaves every renderer unchanged.
				if(m.gameObject.name != "Explosion" && !m.gameObject.name.StartsWith("PlaneFire") && !gameObject.name.StartsWith("Nitro"))
				{
					m.enabled = render;
				}
			}
		}
		
		if(base.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>() != null)
		{	
			foreach(SkinnedMeshRenderer m in base.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>())
			{
				if(m.gameObject.name != "Explosion" && !m.gameObject.name.StartsWith("PlaneFire") && !gameObject.name.StartsWith("Nitro"))
				{
					m.enabled = render;
				}
			}
		}
	}
}

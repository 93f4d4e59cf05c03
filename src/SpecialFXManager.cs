using UnityEngine;

public class SpecialFXManager : MonoBehaviour {

	//this script is now used as a manager for the special FX

	public GameObject[] effectsPrefabs;

	public static SpecialFXManager instance;
	
	void Awake()
	{
	    instance = this;
	}

	/// <summary>
	/// The index must be valid for effectsPrefabs. The effect spawns unrotated and is not destroyed
	/// here.
	/// </summary>
	public void CreateSpecialFXAtPoint(int index, Vector3 point)
	{
		Instantiate(effectsPrefabs[index], point, Quaternion.identity);
	}
}

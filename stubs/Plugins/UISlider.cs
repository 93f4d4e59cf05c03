// Stand-in for EZ GUI's UISlider: keeps its value (0-1).
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float defaultValue;
	public bool controlIsEnabled = true;

	public float Value
	{
		get { return defaultValue; }
		set { defaultValue = value; }
	}
}

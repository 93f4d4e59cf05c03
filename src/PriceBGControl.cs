/*
 * Points this object's button at the RouletteControl two levels up.
 */
using UnityEngine;

public class PriceBGControl : MonoBehaviour
{
	void Start ()
	{
		GetComponent<UIButton>().scriptWithMethodToInvoke = transform.parent.parent.GetComponent<RouletteControl>();
	}
}

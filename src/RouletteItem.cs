/*
 * Takes its index from its object name, which must parse as an integer, and forwards ItemButton
 * taps to the RouletteControl two levels up.
 */
using UnityEngine;

public class RouletteItem : MonoBehaviour
{
	internal int Index;

	void Start ()
	{
		Index = int.Parse(name);
		transform.FindChild("ItemButton").GetComponent<UIButton>().scriptWithMethodToInvoke = GetComponent<RouletteItem>();
	}

	void ClickedCar ()
	{
		transform.parent.parent.GetComponent<RouletteControl>().ClickedCar(Index);
	}
}

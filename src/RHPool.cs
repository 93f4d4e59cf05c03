/*
 * Pairs each prefab with a buffer count at the same index.
 */
using UnityEngine;

public class RHPool : MonoBehaviour {
	public GameObject[] objectPrefabs;
    public int[] amountToBuffer;
}

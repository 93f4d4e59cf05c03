// Stand-in for EZ GUI's UIPanel: a panel of a UIPanelManager, known by its index.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int index;
}

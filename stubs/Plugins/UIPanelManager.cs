// Stand-in for EZ GUI's UIPanelManager: its panels are the UIPanels on its children; bringing one in activates it and deactivates the current one at once.
using System.Collections.Generic;
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
	public enum MENU_DIRECTION
	{
		Forwards,
		Backwards
	}

	public UIPanel initialPanel;
	List<UIPanel> panelList;
	UIPanel curPanel;

	void Start()
	{
		if (panelList != null)
			return;
		panelList = new List<UIPanel>();
		foreach (Transform child in transform)
		{
			UIPanel p = child.GetComponent<UIPanel>();
			if (p != null)
				panelList.Add(p);
		}
		panelList.Sort((a, b) => a.index.CompareTo(b.index));
		curPanel = initialPanel;
	}

	// Each time it is enabled (the first time as at EZ GUI's start): every panel but the current one goes out.
	void OnEnable()
	{
		foreach (UIPanel p in panels)
			if (p != curPanel)
				p.gameObject.SetActiveRecursively(false);
	}

	public List<UIPanel> panels
	{
		get { Start(); return panelList; }
	}

	public UIPanel CurrentPanel
	{
		get { Start(); return curPanel; }
	}

	public void BringIn(int panelIndex, MENU_DIRECTION dir)
	{
		BringInImmediate(panelIndex);
	}

	public void BringIn(string panelName)
	{
		BringIn(panels.Find(p => p.name == panelName));
	}

	public void BringInImmediate(int panelIndex)
	{
		BringIn(panels.Find(p => p.index == panelIndex));
	}

	void BringIn(UIPanel panel)
	{
		if (panel == null)
			return;
		if (curPanel != null && curPanel != panel)
			curPanel.gameObject.SetActiveRecursively(false);
		curPanel = panel;
		panel.gameObject.SetActiveRecursively(true);
	}
}

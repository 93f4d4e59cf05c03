// Stand-in for EZ GUI's UIBtnChangePanel: the host's tap brings in the named panel, then invokes methodToInvoke.
using UnityEngine;

public class UIBtnChangePanel : MonoBehaviour
{
	public UIPanelManager panelManager;
	public string panel = "";
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public bool controlIsEnabled = true;

	// Stand-in only: the host's tap on this button.
	public void Tap()
	{
		if (!controlIsEnabled || !gameObject.active)
			return;
		panelManager.BringIn(panel);
		UIButton.InvokeMethod(scriptWithMethodToInvoke, methodToInvoke);
	}
}

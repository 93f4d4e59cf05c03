// Stand-in for EZ GUI's UIStateToggleBtn: keeps its state; the host's tap toggles it, then invokes methodToInvoke.
using UnityEngine;

public class UIStateToggleBtn : MonoBehaviour
{
	public string[] states = { "On", "Off" };
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public bool controlIsEnabled = true;
	int curStateIndex;

	public int StateNum
	{
		get { return curStateIndex; }
	}

	public string StateName
	{
		get { return states[curStateIndex]; }
	}

	public void ToggleState()
	{
		curStateIndex = (curStateIndex + 1) % states.Length;
	}

	public void SetToggleState(int s)
	{
		curStateIndex = s % states.Length;
	}

	// Stand-in only: the host's tap on this toggle.
	public void Tap()
	{
		if (!controlIsEnabled || !gameObject.active)
			return;
		ToggleState();
		UIButton.InvokeMethod(scriptWithMethodToInvoke, methodToInvoke);
	}
}

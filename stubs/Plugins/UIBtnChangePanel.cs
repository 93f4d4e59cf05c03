// Stand-in for EZ GUI's UIBtnChangePanel: a button whose tap brings in the named panel, then invokes methodToInvoke.

public class UIBtnChangePanel : UIButton
{
	public UIPanelManager panelManager;
	public string panel = "";

	public override void Tap()
	{
		if (controlIsEnabled && gameObject.active)
			panelManager.BringIn(panel);
		base.Tap();
	}
}

// Stand-in for EZ GUI's UIButton: keeps its state; the host's tap invokes methodToInvoke on scriptWithMethodToInvoke.
using System;
using System.Reflection;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public float width;
	public float height;
	public bool controlIsEnabled = true;
	public Color Color { get; set; }

	// Stand-in only: the host's tap on this button.
	public virtual void Tap()
	{
		if (controlIsEnabled && gameObject.active)
			InvokeMethod(scriptWithMethodToInvoke, methodToInvoke);
	}

	// Calls the script's parameterless method of that name, private ones too.
	internal static void InvokeMethod(MonoBehaviour script, string method)
	{
		if (script == null || string.IsNullOrEmpty(method))
			return;
		for (Type t = script.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null)
			{
				((Action)Delegate.CreateDelegate(typeof(Action), script, m))();
				return;
			}
		}
		Debug.Log(script.GetType().Name + " has no method " + method);
	}
}

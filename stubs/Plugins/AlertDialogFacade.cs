// Stand-in for the native alert dialog plug-in: keeps the one open dialog until the host answers it.
using UnityEngine;

public static class AlertDialogFacade
{
	// The answer each button sends: its value is the button's place (0, 1, 2).
	public enum Button
	{
		YES,
		NO,
		CANCEL
	}

	public class Dialog
	{
		public string title, message, target, method, payload;
		public string[] buttons;
	}

	// Stand-in only: the dialog on screen, or null.
	public static Dialog OpenDialog { get; private set; }

	public static void ShowAlertDialog(string title, string message, string target, string method, string button1, string button2, string button3, string payload)
	{
		ShowAlertDialog(title, message, target, method, button1, button2, button3, payload, false);
	}

	public static void ShowAlertDialog(string title, string message, string target, string method, string button1, string button2, string button3, string payload, bool cancelable)
	{
		Dialog d = new Dialog();
		d.title = title;
		d.message = message;
		d.target = target;
		d.method = method;
		d.payload = payload;
		d.buttons = new string[] { button1, button2, button3 };
		OpenDialog = d;
		Debug.Log("Dialog: " + title + " / " + message + " [" + string.Join(" | ", d.buttons) + "]");
	}

	// Stand-in only: the host presses button 0, 1 or 2 of the open dialog. The dialog closes, then the named
	// object gets the named message with "YES", "NO" or "CANCEL" (and "_" + the payload when there is one).
	public static void Answer(int buttonIndex)
	{
		Dialog d = OpenDialog;
		OpenDialog = null;
		string answer = ((Button)buttonIndex).ToString();
		if (!string.IsNullOrEmpty(d.payload))
			answer += "_" + d.payload;
		Debug.Log("Dialog answered: " + d.buttons[buttonIndex] + " -> " + d.target + "." + d.method + "(\"" + answer + "\")");
		GameObject target = GameObject.Find(d.target);
		if (target != null)
			target.SendMessage(d.method, answer);
	}
}

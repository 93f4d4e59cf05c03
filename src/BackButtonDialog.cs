/*
 * Handles the reply to a quit confirmation dialog: a message starting with "YES" quits the
 * application, and one starting with "NO" only logs.
 */
using UnityEngine;

public class BackButtonDialog : MonoBehaviour {

	void Start () {
	}
	
	void OnClick(string message)
	{
		if (message.StartsWith(Button.YES.ToString())) {
			Debug.Log("Hey, I clicked " + Button.YES.ToString());
			Application.Quit();
		} else if (message.StartsWith(Button.NO.ToString())) {
			Debug.Log("Look, I clicked " + Button.NO.ToString());
		}
	}
    
    private enum Button {
    	YES, NO
    }
}

using UnityEngine;

/// <summary>
/// Shows the player's lives on the HUD.
/// </summary>
public class LifeMeter : MonoBehaviour {
	
	public SpriteText lifeText;
	
	public void UpdateLifeBar (string lives) {
		lifeText.Text = lives;
	}
}

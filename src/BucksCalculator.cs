/*
 * Once a second, after a one-second delay, checks the game state while the object is active. Menu,
 * garage or game-over arms willStartPlaying, and the first check in any other state clears the
 * flag and zeroes startingBucks.
 */
using UnityEngine;

public class BucksCalculator : MonoBehaviour {
	private int startingBucks;
	private bool willStartPlaying = true;
	
	// Use this for initialization
	void Start () {
		InvokeRepeating("SmartUpdate", 1f, 1f);
	}
	
	private void SmartUpdate() {
		if(gameObject.active) {
			if(GameManager.instance.gameState == GameManager.GameState.Menu ||
			GameManager.instance.gameState == GameManager.GameState.Garage ||
			GameManager.instance.gameState == GameManager.GameState.GameOver) {
				willStartPlaying = true;
      } else {
        if(willStartPlaying) {
          willStartPlaying = false;
          startingBucks = 0;
        }
      }
		}
	}
}

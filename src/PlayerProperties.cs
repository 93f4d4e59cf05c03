using UnityEngine;

/// <summary>
/// A player car's own lives, nitro and turbo speed. UpdateValues hands them, with the player's
/// upgrades from InAppSetup, to Life, Nitro and the car's JControlledCar (on this GameObject).
/// </summary>
public class PlayerProperties : MonoBehaviour {
	
	public int startLives = GameProperties.defaultInitialLives;
	public int baseMaxLives = 3;
	// With the Life Increase upgrade (GameManager.ChooseCar shows it on the HUD).
	public int maxLives { get { return InAppSetup.Instance.SetupInitialLives(baseMaxLives); } }
	
	public float startNitro = 30f;
	public float maxNitro = 100f;
	public float eachNitro = 25f;
	public float nitroSpendRate = 0.5f;
	
	public float turboVelocity = 50f;
	
	/// <summary>
	/// Life keeps the base startLives, because every restart applies the upgrade to it again.
	/// </summary>
	public void UpdateValues () {
		Life.Instance.startLives = startLives;
		Life.Instance.maxLives = maxLives;
		Life.Instance.currentLives = InAppSetup.Instance.SetupInitialLives(startLives);
		
		Nitro.instance.maxNitro = InAppSetup.Instance.SetupMaxNitro(maxNitro);
		Nitro.instance.startNitro = startNitro;
		Nitro.instance.currentNitro = startNitro;
		Nitro.instance.eachNitro = eachNitro;
		Nitro.instance.nitroSpendRate = nitroSpendRate;
		
		GetComponent<JControlledCar>().turboVelocity = InAppSetup.Instance.SetupTurboVelocity(turboVelocity);
	}
}

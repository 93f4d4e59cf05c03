/*
 * Holds the nitro gauge as a singleton set in Awake. UpdateNitro drains the gauge by the spend
 * rate scaled by Time.timeScale and reports each use. Once the gauge is below one spend it is
 * zeroed, and depletion is reported only once until CollectedNitro refills it, capped at maxNitro.
 */
using UnityEngine;

public class Nitro : MonoBehaviour {
	public static Nitro instance;
	private bool depleted;
	
	public float currentNitro { get; set; }
	public float maxNitro { get; set; }
	public float eachNitro { get; set; }
	public float nitroSpendRate { get; set; }
	public float startNitro { get; set; }
	
	public void UpdateNitro()
	{
		if (instance.currentNitro >= instance.nitroSpendRate) {
      instance.currentNitro -= instance.nitroSpendRate * Time.timeScale;
			MissionAndAchievementManager.Instance.UpdateHasUsedNitro();
		} else {
			instance.currentNitro = 0.0f;
			if(!depleted) {
				depleted = true;
				MissionAndAchievementManager.Instance.UpdateNitrosDepleted();
			}
		}
	}
	
	public void CollectedNitro()
	{
		instance.currentNitro = Mathf.Min (instance.currentNitro + instance.eachNitro, instance.maxNitro);
		depleted = false;
	}
	
	void Awake() {
		instance = this;
	}
	
	
	/// <summary>
	/// Starting as depleted means an empty gauge at launch does not report a depletion before any
	/// nitro is collected.
	/// </summary>
	void Start() {
		depleted = true;
	}
}

/*
 * Shows the player car's visual effects: smoke, fire and explosion by remaining lives, nitro start
 * and sequence meshes with trail lights, a timed gas flash, and left and right close-shave
 * animations. Start registers the component with Life.Instance and caches renderers and animations
 * found under named children of the player car. Update refreshes nitro and close-shave visuals
 * each frame and keeps the explosion mesh above the car. It also asks CarSoundFX for the explosion
 * and nitro-fail sounds.
 */
using UnityEngine;
using System.Collections;

public class CarSpecialFX : MonoBehaviour
{
	
	/// <summary>
	/// Emits smoke with one or two lives left.
	/// </summary>
	ParticleEmitter emmiterSmoke;
	
	MeshRenderer fireMesh0;
	MeshRenderer fireMesh1;
	MeshRenderer fireMesh2;
	MeshRenderer explosionMesh;
	MeshRenderer nitroStartMesh1;
	MeshRenderer nitroStartMesh2;
	MeshRenderer nitroSeqMesh1;
	MeshRenderer nitroSeqMesh2;
	MeshRenderer gasEffect;
	TrailRenderer nitroLight1;
	TrailRenderer nitroLight2;

    Animation closeShaveRight;
    Animation closeShaveLeft;

	/// <summary>
	/// The explosion mesh is kept 4 units above the car's position every frame.
	/// </summary>
	Vector3 explosionOffset = new Vector3(0f, 4f, 0f);

    // Use this for initialization
    void Start()
    {
        // Registers before the child lookup, so it is registered even when lookup fails;
        // UpdateCarLifeFX then does nothing because of its null checks.
        Life.Instance.carFX = this;

		// Explosion is searched in the whole scene by GameObject.Find; the other names are
		// searched under the player car.
		if(GameManager.instance.playerCarTransform.Find("Smoke") != null &&
			GameObject.Find("Explosion") != null &&
			GameManager.instance.playerCarTransform.Find("Fire") != null &&
			GameManager.instance.playerCarTransform.Find("NitrousStart") != null &&
			GameManager.instance.playerCarTransform.Find("NitrousSeq") != null &&
			GameManager.instance.playerCarTransform.Find("GasEffect") != null &&
			GameManager.instance.playerCarTransform.Find("closeshaveLeft") != null &&
			GameManager.instance.playerCarTransform.Find("CarBody") != null)
		{
        	emmiterSmoke = GameManager.instance.playerCarTransform.Find("Smoke").GetComponent<ParticleEmitter>();

        	explosionMesh = GameObject.Find("Explosion").GetComponent<MeshRenderer>();

        	fireMesh0 = GameManager.instance.playerCarTransform.Find("Fire").Find("PlaneFire0").GetComponent<MeshRenderer>();
        	fireMesh1 = GameManager.instance.playerCarTransform.Find("Fire").Find("PlaneFire1").GetComponent<MeshRenderer>();
        	fireMesh2 = GameManager.instance.playerCarTransform.Find("Fire").Find("PlaneFire2").GetComponent<MeshRenderer>();

        	nitroStartMesh1 = GameManager.instance.playerCarTransform.Find("NitrousStart").Find("NitroStart1").GetComponent<MeshRenderer>();
        	nitroStartMesh2 = GameManager.instance.playerCarTransform.Find("NitrousStart").Find("NitroStart2").GetComponent<MeshRenderer>();

        	nitroSeqMesh1 = GameManager.instance.playerCarTransform.Find("NitrousSeq").Find("NitroSeq1").GetComponent<MeshRenderer>();
        	nitroSeqMesh2 = GameManager.instance.playerCarTransform.Find("NitrousSeq").Find("NitroSeq2").GetComponent<MeshRenderer>();

			nitroLight1 = GameManager.instance.playerCarTransform.Find("CarBody").Find("NitroLight1").GetComponent<TrailRenderer>();
			nitroLight2 = GameManager.instance.playerCarTransform.Find("CarBody").Find("NitroLight2").GetComponent<TrailRenderer>();

			gasEffect = GameManager.instance.playerCarTransform.Find("GasEffect").GetComponent<MeshRenderer>();

            closeShaveLeft = GameManager.instance.playerCarTransform.Find("closeshaveLeft").GetComponent<Animation>();

            // The right-side animation sits one level deeper, under closeShaveRightScale.
            closeShaveRight = GameManager.instance.playerCarTransform.Find("closeShaveRightScale").Find("closeshaveRight").GetComponent<Animation>();
		}
    }

    /// <summary>
    /// Only livesNow selects the effects. Zero lives shows the explosion and plays its sound, 1
    /// life shows smoke and fire, and 2 lives shows smoke only. Three lives, more, or a negative
    /// count turn everything off.
    /// </summary>
    public void UpdateCarLifeFX(int livesBefore, int livesNow)
    {
        if (emmiterSmoke != null && explosionMesh != null && fireMesh0 != null && fireMesh1 != null && fireMesh2 != null)
        {
            switch (livesNow)
            {
                case 0:
                    explosionMesh.enabled = true;
                    // ExplosionSoundFXPlay does not restart an explosion already playing, and the
                    // nitro-fail sound is stopped with it.
                    CarSoundFX.instance.ExplosionSoundFXPlay();
                    CarSoundFX.instance.NitroFailsSoundFXStop();
                    fireMesh0.enabled = false;
                    fireMesh1.enabled = false;
                    fireMesh2.enabled = false;
                    emmiterSmoke.emit = false;
                    break;
                case 1:
                    emmiterSmoke.emit = true;
                    fireMesh0.enabled = true;
                    fireMesh1.enabled = true;
                    fireMesh2.enabled = true;
                    explosionMesh.enabled = false;
                    break;
                case 2:
                    emmiterSmoke.emit = true;
                    fireMesh0.enabled = false;
                    fireMesh1.enabled = false;
                    fireMesh2.enabled = false;
                    explosionMesh.enabled = false;
                    break;
                case 3:
                    emmiterSmoke.emit = false;
                    explosionMesh.enabled = false;
                    fireMesh0.enabled = false;
                    fireMesh1.enabled = false;
                    fireMesh2.enabled = false;
                    break;
                default:
                    emmiterSmoke.emit = false;
                    fireMesh0.enabled = false;
                    fireMesh1.enabled = false;
                    fireMesh2.enabled = false;
                    explosionMesh.enabled = false;
                    break;
            }
        }
    }

	/// <summary>
	/// Sequence meshes and lights show while turbo is on, nitro remains and the start phase is
	/// over. Start meshes show during the start phase. The two checks differ on emmitNitroStart, so
	/// start and sequence effects never show together.
	/// </summary>
	public void UpdateCarNitroFX()
	{
		if(GameManager.instance.playerCarWasSet)
		{
			if (GameManager.instance.carScript.turbo && Nitro.instance.currentNitro > 0 && GameManager.instance.carScript.emmitNitroStart == false)
			{
				nitroSeqMesh1.enabled = true;
				nitroSeqMesh2.enabled = true;
				
				nitroLight1.enabled = true;
				nitroLight2.enabled = true;
			}
			else
			{
				nitroSeqMesh1.enabled = false;
				nitroSeqMesh2.enabled = false;
				
				nitroLight1.enabled = false;
				nitroLight2.enabled = false;
			}
			
			if (GameManager.instance.carScript.emmitNitroStart)
			{
				nitroStartMesh1.enabled = true;
				nitroStartMesh2.enabled = true;

				// Called every frame of the start phase; NitroFailsSoundFXPlay limits how often
				// the sound restarts.
				CarSoundFX.instance.NitroFailsSoundFXPlay();
			}
			else
			{
				nitroStartMesh1.enabled = false;
				nitroStartMesh2.enabled = false;
			}
		}
	}

	/// <summary>
	/// Calls can overlap. Example: calls at 0 s and 0.5 s turn the flash off at 0.9 s by the first
	/// coroutine, not at 1.4 s.
	/// </summary>
	public void PlayNitroFX()
	{
		if(gasEffect != null)
			StartCoroutine(NitroAnimation());
	}

	private IEnumerator NitroAnimation()
	{
		gasEffect.enabled = true;
		// WaitForSeconds uses scaled time, so slow motion lengthens the flash.
		yield return new WaitForSeconds(0.9f);
		gasEffect.enabled = false;
	}

    /// <summary>
    /// An NPC exactly level with the car in x counts as left.
    /// </summary>
    public void PlayCloseShave(float npcPosX)
    {
        // Without the expected children (see Start) there is no animation to play.
        if (closeShaveLeft == null || closeShaveRight == null)
            return;

        string side = "";

        if (npcPosX > GameManager.instance.playerCarTransform.position.x)
            side = "right";
        else
            side = "left";

        if (side == "left")
        {
            closeShaveLeft.Play();
        }
        else if (side == "right")
        {
            closeShaveRight.Play();
        }
    }

    /// <summary>
    /// Uses the same side rule as PlayCloseShave, so an NPC that changed sides since the start
    /// stops the other side's animation.
    /// </summary>
    public void StopCloseShave(float npcPosX)
    {
        string side = "";

        if (npcPosX > GameManager.instance.playerCarTransform.position.x)
            side = "right";
        else
            side = "left";

        if (side == "left")
        {
            closeShaveLeft.Stop();
        }
        else if (side == "right")
        {
            closeShaveRight.Stop();
        }
    }

    /// <summary>
    /// Runs only during Playing. The closeShave animations stop unless the bonus status is Active.
    /// Each renderer is visible only while its animation plays, so the effect hides itself when the
    /// animation ends.
    /// </summary>
    public void UpdateCloseShaves()
    {
        if (GameManager.instance.playerCarWasSet && GameManager.instance.gameState == GameManager.GameState.Playing)
        {
            if (GameManager.instance.carScript.closeShaveBonusStatus != CloseShaveBonusStatus.Active)
            {
                closeShaveLeft.Stop("closeShave");

                closeShaveRight.Stop("closeShave");
            }

            if (closeShaveLeft.isPlaying)
            {
                closeShaveLeft.renderer.enabled = true;
            }
            else
            {
                closeShaveLeft.renderer.enabled = false;
            }

            if (closeShaveRight.isPlaying)
            {
                closeShaveRight.renderer.enabled = true;
            }
            else
            {
                closeShaveRight.renderer.enabled = false;
            }
        }
    }

	void Update()
	{
		// Start leaves every field null when an expected child is missing; then there are no
		// effects to update.
		if(explosionMesh == null)
			return;

		UpdateCarNitroFX();

        UpdateCloseShaves();

		// Moves the explosion with the car even while its renderer is off, so it appears in place
		// when enabled.
		explosionMesh.gameObject.transform.position = GameManager.instance.playerCarTransform.position + explosionOffset;
	}
}

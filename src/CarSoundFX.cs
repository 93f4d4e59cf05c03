/*
 * Plays the player car's sound effects. Update runs the continuous effects once GameManager
 * reports the player car set: engine pitch, skid, slow motion, guard rail, landing and lowering
 * the music volume. One-shot sounds reach it from outside through SFXCollisionEnter,
 * SFXTriggerEnter and the internal and public play methods, using the static instance that Awake
 * sets. Collisions and triggers pick a sound from the collider type and from object or parent name
 * prefixes. Most effects pick a clip with an AudioClipsChooser and then play it on that chooser's
 * audio source.
 */
using UnityEngine;
using System.Collections;

public class CarSoundFX : MonoBehaviour
{
    public AudioSource bucksAudioSource;
    public AudioSource bucksAudioSource2;
    /// <summary>
    /// Each bucks pickup flips this between the two bucks sources, so a pickup plays on the source
    /// the previous pickup did not use.
    /// </summary>
    private AudioSource currentBuckSource;
    public AudioSource rampAudioSource;
	public AudioSource bulletTimeAudioSource;
    public AudioSource guardRailAudioSource;

    public AudioSource milesIntoCoinsCountingAudioSource;
    public AudioSource milesIntoCoinsTotalAudioSource;
    public AudioSource missionCompleteAudioSource;

    public AudioSource playGameAudioSource;
    public AudioSource buttonClickInAudioSource;
    public AudioSource buttonClickOutAudioSource;

    /// <summary>
    /// Stays null when the scene has no object named BG_Music; the music volume and pitch code is
    /// then skipped.
    /// </summary>
    private AudioSource BGAudioSource;

    public AudioClipsChooser engineAudioChooser;
    public AudioClipsChooser skidChooser;
    public AudioClipsChooser hitChooser;
    public AudioClipsChooser crashDeadChooser;
    public AudioClipsChooser explosionChooser;
    public AudioClipsChooser barrelChooser;
    public AudioClipsChooser nitroExplodeChooser;
    public AudioClipsChooser woodBreakChooser;
    public AudioClipsChooser conesChooser;
    public AudioClipsChooser carLandingChooser;
    public AudioClipsChooser truckHornChooser;
    public AudioClipsChooser closeShaveChooser;
    public AudioClipsChooser carSelectionChooser;
    public AudioClipsChooser nitroFailsChooser;

    public float killEngineSoundTimeout = 3;
    /// <summary>
    /// Pitch used at and above turboVelocity - 2; minPitch is the pitch the slow-to-cruise
    /// interpolation starts from at slowVelocity.
    /// </summary>
    public float maxPitch = 1.3f;
    public float minPitch = 0.7f;

    /// <summary>
    /// Captured in Start and restored whenever a skid starts, because the skid fade-out multiplies
    /// the volume down.
    /// </summary>
    float skidDefaultVolume;
    /// <summary>
    /// The music volume read in Start; globalVolumeUpdate lowers and restores relative to this
    /// level.
    /// </summary>
    float defaultBGVolume;

    /// <summary>
    /// Set by the most recent Awake; CarSpecialFX calls this class through it.
    /// </summary>
    public static CarSoundFX instance;

    void Awake()
    {
        // Set in Awake so it is ready before any Start or Update that uses it.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Read before any fade can have lowered it.
        skidDefaultVolume = skidChooser.audio.volume;

        // GameObject.Find returns null when no active object has this name.
        GameObject bgMusicObject = GameObject.Find("BG_Music");

        if(bgMusicObject != null)
        {
            BGAudioSource = bgMusicObject.audio;
        }

        // The first bucks pickup uses the first source.
        currentBuckSource = bucksAudioSource;

        if (BGAudioSource != null)
            defaultBGVolume = BGAudioSource.volume;
    }

    // Update is called once per frame
    void Update()
	{
        // Every per-frame effect reads GameManager.instance.playerCar or carScript, so nothing
        // runs until they are set.
        if (GameManager.instance.playerCarWasSet)
        {
            engineSoundFXUpdate();
            skidSoundFXUpdate();
            bulletTimeSoundFXUpdate();
            guardRailSoundFXUpdate();
            carLandingSoundFXUpdate();

            // Without a BG_Music object (see Start) there is no music to duck.
            if (BGAudioSource != null)
                globalVolumeUpdate();
        }
    }

    /// <summary>
    /// Lowers the music to 30% outside Playing and restores it in Playing. Each branch acts only at
    /// the level the other branch leaves, so a volume changed elsewhere is left alone. Example:
    /// with default 0.8, pausing sets 0.24 and resuming sets 0.8 again.
    /// </summary>
    void globalVolumeUpdate()
    {
        if (GameManager.instance.gameState != GameManager.GameState.Playing)
        {
            if (BGAudioSource.volume == defaultBGVolume)
                BGAudioSource.volume = 0.3f * defaultBGVolume;
        }
        else
        {
            if (Mathf.Approximately(0.3f * defaultBGVolume, BGAudioSource.volume) )
            {
                BGAudioSource.volume = defaultBGVolume;
            }
        }
    }

    internal void playGameSFX()
    {
        if (playGameAudioSource != null && playGameAudioSource.enabled && GameManager.instance.SFXEnabled)
            playGameAudioSource.Play();
    }

    /// <summary>
    /// PlayOneShot plays the chosen clip without cutting off one still playing from an earlier
    /// selection.
    /// </summary>
    internal void carSelectionSFXPlay()
    {
        if (carSelectionChooser != null && GameManager.instance.SFXEnabled && carSelectionChooser.audioSource.enabled)
        {
            carSelectionChooser.ChooseClip(true);
            carSelectionChooser.audioSource.PlayOneShot(carSelectionChooser.audioSource.clip);
        }
    }

    /// <summary>
    /// Maps car speed to engine pitch in three bands around slowVelocity, cruiseVelocity and
    /// turboVelocity, with a margin of 2 at each threshold. It plays or stops the engine loop
    /// depending on game state.
    /// </summary>
    void engineSoundFXUpdate()
    {
        if (GameManager.instance.SFXEnabled)
        {
            if (engineAudioChooser.audioSource != null && engineAudioChooser.enabled)
            {
                // Starts at 1 so the two interpolating branches add to or subtract from it.
                // Middle-band example: slow 10, cruise 20, minPitch 0.7 and speed 15 give 1 - (0.3
                // - 0.5*0.3) = 0.85.
                float pitch = 1;

                if (GameManager.instance.playerCar.rigidbody.velocity.magnitude > GameManager.instance.carScript.cruiseVelocity + 2)
                {
                    //pitching normal
                    if (GameManager.instance.playerCar.rigidbody.velocity.magnitude >
                        GameManager.instance.carScript.turboVelocity - 2)
                    {
                        // Above turboVelocity - 2 the pitch is pinned at maxPitch instead of being
                        // interpolated.
                        pitch = maxPitch;
                    }
                    else
                    {
                        // Rises from 1 toward maxPitch as speed goes from cruise toward turbo, so
                        // turboVelocity must exceed cruiseVelocity. Example: cruise 20, turbo 40,
                        // maxPitch 1.3 and speed 30 give 1 + 0.5*0.3 = 1.15.
                        pitch +=
                            ((GameManager.instance.playerCar.rigidbody.velocity.magnitude -
                              GameManager.instance.carScript.cruiseVelocity) /
                             (GameManager.instance.carScript.turboVelocity -
                              GameManager.instance.carScript.cruiseVelocity)) * (maxPitch - 1);
                    }
                }
                else if (GameManager.instance.playerCar.rigidbody.velocity.magnitude < GameManager.instance.carScript.slowVelocity + 2)
                {
                    //pitching slow
                    pitch = 0.7f;
                }
                else
                {
                    // Pitch rises linearly from minPitch at slow toward 1 at cruise.
                    pitch -=
                        (1 - minPitch) - ((GameManager.instance.playerCar.rigidbody.velocity.magnitude -
                           GameManager.instance.carScript.slowVelocity) /
                           (GameManager.instance.carScript.cruiseVelocity - GameManager.instance.carScript.slowVelocity) *
                           (1 - minPitch));
                }

                // Set every frame, even while stopped, so a restart begins at the pitch for the
                // current speed.
                engineAudioChooser.audioSource.pitch = pitch;

                // Stop rather than pause, so the engine loop starts again from the clip start when
                // play resumes.
                if (GameManager.instance.gameState == GameManager.GameState.Playing)
                {
                    if (!engineAudioChooser.audioSource.isPlaying)
                        engineAudioChooser.audioSource.Play();
                }
                else
                {
                    if (engineAudioChooser.audioSource.isPlaying)
                        engineAudioChooser.audioSource.Stop();
                }

            }
        }
        else
        {
            // Turning SFX off stops the engine at once, even when the chooser itself is disabled.
            if (engineAudioChooser.audioSource != null) engineAudioChooser.audioSource.Stop();
        }
    }

    /// <summary>
    /// Starts a skid when steering exceeds 0.5 in either direction, at least one driven wheel
    /// touches ground and the game is Playing. Otherwise a playing skid fades out frame by frame.
    /// </summary>
    void skidSoundFXUpdate()
    {
        if (GameManager.instance.SFXEnabled && skidChooser != null && skidChooser.enabled && skidChooser.audioSource.enabled)
        {
            if (Mathf.Abs(GameManager.instance.carScript.steer) > 0.5 && GameManager.instance.carScript.drivenWheelsGroundContacts >= 1 && GameManager.instance.gameState == GameManager.GameState.Playing)
            {
                if (!skidChooser.audioSource.isPlaying)
                {
                    // A previous fade left the volume lowered, so it is reset before the new clip
                    // plays.
                    skidChooser.audioSource.volume = skidDefaultVolume;
                    skidChooser.ChooseClip(true);
                    skidChooser.audioSource.Play();
                }
            }
            else
            {
                if (skidChooser.audioSource.isPlaying)
                {
                    // The fade is per frame, so its length depends on frame rate. From volume 1.0:
                    // 0.8^10 ≈ 0.107 and 0.8^11 ≈ 0.086, so the skid stops on the 11th faded
                    // frame.
                    skidChooser.audioSource.volume *= 0.8f;

                    if (skidChooser.audioSource.volume < 0.1f)
                        skidChooser.audioSource.Stop();
                }
            }
        }

    }

    /// <summary>
    /// Plays the slow-motion sound and mutes the engine while BulletTime is active. Pausing stops
    /// that sound; when slow motion ends the sound stops and the engine is unmuted. Separately,
    /// while music is enabled, it sets the music pitch to the slow-motion rate and back to 1.
    /// </summary>
    void bulletTimeSoundFXUpdate()
    {
        if (GameManager.instance.SFXEnabled && bulletTimeAudioSource && bulletTimeAudioSource.enabled)
		{
            if (BulletTime.Instance.bulletTime)
            {
                if (!bulletTimeAudioSource.isPlaying)
                {
                    if (GameManager.instance.gameState == GameManager.GameState.Playing)
                    {
                        bulletTimeAudioSource.Play();
                        // The engine is muted while slow motion lasts and unmuted below once it
                        // ends, even if a pause stopped the slow-motion sound meanwhile.
                        engineAudioChooser.audioSource.mute = true;
                    }
                }
                else
                    if (GameManager.instance.gameState == GameManager.GameState.Paused)
                        bulletTimeAudioSource.Stop();
            }
			else
            {
                if (bulletTimeAudioSource.isPlaying)
                {
                    	bulletTimeAudioSource.Stop();
                }
                engineAudioChooser.audioSource.mute = false;
            }
        }
        else
        {
            if (bulletTimeAudioSource != null) bulletTimeAudioSource.Stop();
        }


        // This music block does not depend on SFXEnabled, so the music still follows slow motion
        // when effects are off.
        if (GameManager.instance.MusicEnabled && bulletTimeAudioSource && BGAudioSource != null)
        {
            if (BulletTime.Instance.bulletTime)
            {
                // Only replaces the normal pitch of 1, so the rate is applied once per slow-motion
                // spell. Example: rate 0.5 plays the music at pitch 0.5.
                if (BGAudioSource.pitch == 1.0f)
                    BGAudioSource.pitch = BulletTime.Instance.rate;
            }
            else
            {
                // Restores 1 only if the pitch still equals the rate set above.
                if (BGAudioSource.pitch == BulletTime.Instance.rate)
                    BGAudioSource.pitch = 1.0f;
            }
        }
    }

    /// <summary>
    /// Plays the landing sound while BulletTime reports landed and stops it as soon as landed is
    /// false. A clip is picked only when the sound is not already playing.
    /// </summary>
    void carLandingSoundFXUpdate()
    {
        if (GameManager.instance.SFXEnabled && carLandingChooser.audioSource.enabled)
        {
            if (BulletTime.Instance.landed)
            {
                if (!carLandingChooser.audioSource.isPlaying)
                {
                    carLandingChooser.ChooseClip(carLandingChooser.random);
                    carLandingChooser.audioSource.Play();
                }
            }
            else
                if (carLandingChooser.audioSource.isPlaying)
                    carLandingChooser.audioSource.Stop();
        }
    }

    /// <summary>
    /// Play restarts the source, so each call starts the chosen clip from its beginning.
    /// </summary>
    public void closeShaveSoundFXPlay()
    {
        if (GameManager.instance.SFXEnabled && closeShaveChooser.audioSource.enabled)
        {
            closeShaveChooser.ChooseClip(closeShaveChooser.random);
            closeShaveChooser.audioSource.Play();

        }
    }

    public void closeShaveSoundFXStop()
    {
        if (GameManager.instance.SFXEnabled && closeShaveChooser.audioSource.enabled)
        {
            closeShaveChooser.audioSource.Stop();
        }
    }

    /// <summary>
    /// Plays the guard-rail sound while carScript reports a guard-rail collision and stops it when
    /// the collision ends.
    /// </summary>
    void guardRailSoundFXUpdate()
    {
        if (GameManager.instance.SFXEnabled && guardRailAudioSource.enabled)
        {
            if (GameManager.instance.carScript.guardRailCollision)
            {
                if (!guardRailAudioSource.isPlaying)
                    guardRailAudioSource.Play();

                // Checked after the Play above, so outside Playing the sound is stopped in the
                // same frame it would start.
                if (GameManager.instance.gameState != GameManager.GameState.Playing)
                {
                    if (guardRailAudioSource.isPlaying)
                        guardRailAudioSource.Stop();
                }
            }
            else
            {
                if (guardRailAudioSource.isPlaying)
                    guardRailAudioSource.Stop();
            }
        }

        
    }

    /// <summary>
    /// Volume scales with the squared impact speed over turboVelocity squared. Example: turbo 40
    /// and relative speed 20 give 400/1600 = 0.25; relative speeds at or above turbo give 1 or
    /// more.
    /// </summary>
    void hitSoundFXCollision(Collision thisCollision)
    {
        if (hitChooser && hitChooser.audioSource.enabled)
        {
            hitChooser.audioSource.volume =
                thisCollision.relativeVelocity.sqrMagnitude/
                (GameManager.instance.carScript.turboVelocity*GameManager.instance.carScript.turboVelocity);
            hitChooser.ChooseClip(hitChooser.random);
            hitChooser.audioSource.Play();
        }
    }

    void crashDeadSoundFXCollision(Collision thisCollision)
    {
        if (crashDeadChooser && crashDeadChooser.audioSource.enabled)
        {
            crashDeadChooser.ChooseClip(hitChooser.random);
            crashDeadChooser.audioSource.Play();
        }
    }

    void barrelSoundFXCollision(Collision thisCollision)
    {
        if (barrelChooser && barrelChooser.audioSource.enabled)
        {
            // Same volume scaling as the hit sound: impact speed squared over turboVelocity
            // squared.
            barrelChooser.audioSource.volume = thisCollision.relativeVelocity.sqrMagnitude / (GameManager.instance.carScript.turboVelocity * GameManager.instance.carScript.turboVelocity);
            barrelChooser.ChooseClip(hitChooser.random);
            barrelChooser.audioSource.Play();
        }
    }

    void rampSoundFXCollision(Collision thisCollision)
    {
        if (rampAudioSource && rampAudioSource.enabled)
            rampAudioSource.Play();
    }

    void woodSoundFXCollision()
    {
        if (woodBreakChooser && woodBreakChooser.audioSource.enabled)
        {
            woodBreakChooser.ChooseClip(hitChooser.random);
            woodBreakChooser.audioSource.Play();
        }
    }

    void nitroExplodeSoundFXCollision()
    {
        if (nitroExplodeChooser && nitroExplodeChooser.audioSource.enabled)
        {
            nitroExplodeChooser.ChooseClip(hitChooser.random);
            nitroExplodeChooser.audioSource.Play();
        }
    }

    /// <summary>
    /// The source is toggled even when the current one was missing or disabled, so the alternation
    /// keeps going.
    /// </summary>
    void bucksSoundFXCollision()
    {
        if (currentBuckSource && currentBuckSource.enabled)
        {
            currentBuckSource.Play();
        }

        ToggleBucksAudioSource();
    }

    /// <summary>
    /// If currentBuckSource matches neither bucks field, it is left unchanged.
    /// </summary>
    void ToggleBucksAudioSource()
    {
        if (currentBuckSource == bucksAudioSource)
        {
            currentBuckSource = bucksAudioSource2;
        }
        else if (currentBuckSource == bucksAudioSource2)
        {
            currentBuckSource = bucksAudioSource;
        }
    }

    void conesSoundFXCollision()
    {
        if (conesChooser && conesChooser.audioSource.enabled)
        {
            conesChooser.ChooseClip(hitChooser.random);
            conesChooser.audioSource.Play();
        }
    }

    /// <summary>
    /// A horn already playing is not restarted by repeated triggers. Moving the chooser to the
    /// player car first makes the horn come from the car's position.
    /// </summary>
    void truckHornSoundFXCollision()
    {
        if (truckHornChooser && truckHornChooser.audioSource.enabled && !truckHornChooser.audioSource.isPlaying)
        {
            truckHornChooser.transform.position = GameManager.instance.playerCarTransform.position;
            truckHornChooser.ChooseClip(truckHornChooser.random);
            truckHornChooser.audioSource.Play();
        }
    }

    /// <summary>
    /// An explosion still playing is not restarted.
    /// </summary>
    internal void ExplosionSoundFXPlay()
    {
        if (GameManager.instance.SFXEnabled && explosionChooser && !explosionChooser.audioSource.isPlaying && explosionChooser.audioSource.enabled)
        {
            explosionChooser.ChooseClip(hitChooser.random);
            explosionChooser.audioSource.Play();
        }
    }

    /// <summary>
    /// CarSpecialFX calls this every frame during the nitro start phase, so the condition limits
    /// restarts. Example: with a 2 s clip, calls at 0.5 s into playback do nothing; a call at 1.2 s
    /// restarts it.
    /// </summary>
    internal void NitroFailsSoundFXPlay()
    {
        if (GameManager.instance.SFXEnabled && nitroFailsChooser && nitroFailsChooser.audioSource.enabled)
        {
            if (!nitroFailsChooser.audioSource.isPlaying || nitroFailsChooser.audioSource.time > (nitroFailsChooser.audioSource.clip.length / 2))
            {
                nitroFailsChooser.ChooseClip(hitChooser.random);
                nitroFailsChooser.audioSource.Play();
            }
        }
    }

    internal void NitroFailsSoundFXStop()
    {
        if (GameManager.instance.SFXEnabled && nitroFailsChooser && nitroFailsChooser.audioSource.isPlaying)
        {
            nitroFailsChooser.audioSource.Stop();
        }
    }

    /// <summary>
    /// Chooses between the crash-dead and hit sounds from how much the car slowed. Example:
    /// initialVelocity 400 gives a threshold of 100, so a squared speed below 100 after the wait
    /// plays the crash-dead sound.
    /// </summary>
    IEnumerator CarHit(Collision thisCollision, float initialVelocity)
    {
        // WaitForSeconds resumes on a later frame at the earliest, so the speed check sees the car
        // after the impact has acted on it.
        yield return new WaitForSeconds(0.01f);
        if (GameManager.instance.playerCar.rigidbody.velocity.sqrMagnitude < initialVelocity / 4)
        {
            crashDeadSoundFXCollision(thisCollision);
        }
        else
        {
            hitSoundFXCollision(thisCollision);
        }
    }

    /// <summary>
    /// Handles a collision of the car. When the car's own collider in the first contact is a wheel,
    /// only a ramp parent plays a sound. Other contacts play hit or crash, plus a barrel sound for
    /// big cones. A collision with no contacts plays nothing.
    /// </summary>
    public void SFXCollisionEnter(Collision thisCollision, float initialVelocity)
    {
        // Guards the contacts[0] access below.
        if (thisCollision.contacts.Length > 0)
        {
            if (thisCollision.contacts[0].thisCollider is WheelCollider)
            {
                // The parent is checked for null before its name is read.
                if (GameManager.instance.SFXEnabled && thisCollision.gameObject.transform.parent != null &&
                    thisCollision.gameObject.transform.parent.name.StartsWith("Ramp"))
                {
                    rampSoundFXCollision(thisCollision);
                }
            }
            else
            {
                if (GameManager.instance.SFXEnabled)
                {
                    StartCoroutine(CarHit(thisCollision, initialVelocity));

                    // A big cone gets the barrel sound in addition to the delayed hit-or-crash
                    // sound.
                    if (thisCollision.gameObject.name.StartsWith("cone_big"))
                    {
                        barrelSoundFXCollision(thisCollision);
                    }
                }

            }
        }
    }

    /// <summary>
    /// Picks a trigger sound from the first matching prefix, in this order: Fence, a parent named
    /// gas, bucks, cone_small, roadblock_red, roadblock_yellow, Truck. The parent check comes
    /// before the object-name checks, so any object under a gas parent plays the nitro explosion.
    /// Unmatched names play nothing.
    /// </summary>
    public void SFXTriggerEnter(Collider thisCollider)
    {
        if (GameManager.instance.SFXEnabled)
        {
            if (thisCollider.gameObject.name.StartsWith("Fence"))
            {
                woodSoundFXCollision();
            }
            else
                if (thisCollider.gameObject.transform.parent != null &&
                    thisCollider.gameObject.transform.parent.name.StartsWith("gas"))
                {
                    nitroExplodeSoundFXCollision();
                }
                else
                    if (thisCollider.gameObject.name.StartsWith("bucks"))
                    {
                        bucksSoundFXCollision();
                    }
                    else
                        if (thisCollider.gameObject.name.StartsWith("cone_small"))
                        {
                            conesSoundFXCollision();
                        }
                        else
                            if (thisCollider.gameObject.name.StartsWith("roadblock_red"))
                            {
                                woodSoundFXCollision();
                            }
                            else if (thisCollider.gameObject.name.StartsWith("roadblock_yellow"))
                            {
                                woodSoundFXCollision();
                            }
                            else if (thisCollider.gameObject.name.StartsWith("Truck"))
                            {
                                truckHornSoundFXCollision();
                            }
        }
    }
}

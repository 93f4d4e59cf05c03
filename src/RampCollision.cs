/*
 * Plays a sound when an object named "Player Car" hits this ramp, with louder sounds for faster
 * impacts. A check that runs once per second stops this component's coroutines once the game is
 * over.
 */
using UnityEngine;
using System.Collections;

public class RampCollision : MonoBehaviour {

	AudioClipsChooser chooser;

	
	void Start ()
	{
        if (GetComponent<AudioClipsChooser>())
            chooser = GetComponent<AudioClipsChooser>();
        
        InvokeRepeating("SmartUpdate", 1, 1);
	}

    void SmartUpdate()
    {
        if (GameManager.instance.gameState == GameManager.GameState.GameOver)
        {
            StopAllCoroutines();
        }
    }

    
    void OnCollisionEnter(Collision thisCollision)
	{
        if (GameManager.instance.playerCarWasSet == true)
        {
            // The isPlaying check keeps a new hit from restarting a sound that is still playing.
            if (thisCollision.gameObject.name == "Player Car" && GameManager.instance.SFXEnabled && audio && !audio.isPlaying)
            {
                if (BulletTime.Instance.bulletTime && chooser)
                {
                    chooser.ChooseClip(chooser.random);
                }
                // An impact speed of 15 against a turboVelocity of 30 gives a volume of 0.5.
                audio.volume = thisCollision.relativeVelocity.magnitude / GameManager.instance.carScript.turboVelocity;
                audio.Play();
            }
    }
        
	}
    
    IEnumerator CheckForBulletTime()
    {
        yield return new WaitForSeconds(0.4f);
    }

}

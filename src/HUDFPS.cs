using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows a scaled frame rate averaged over each updateInterval, colours it by range, and records
/// each interval's value.
/// </summary>
public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	
	private float accum = 0; 
	private int frames = 0;
	private float timeleft;
	
	//ACOMPANHAMENTO DO FPS
	private static List<float> _framesPerSecondList;
	
	// Use this for initialization
	void Start()
	{
		// The static list is recreated on every Start, so the average only covers intervals since
		// the latest counter started.
		_framesPerSecondList = new List<float>();
		
		if( !guiText )
		{
			enabled = false;
			return;
		}
		
		timeleft = updateInterval; 
	}
	
	// Update is called once per frame
	void Update()
	{
		// Update
		timeleft -= Time.deltaTime;
		// Multiplying by timeScale shows the game-time rate. At timeScale 0.5 and 60 real frames
		// per second, it shows 30.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
		    // display two fractional digits (f2 format)
		    float fps = accum/frames;
		   guiText.text = System.String.Format("{0:F2} FPS",fps);
			
			_framesPerSecondList.Add(fps);
			
		    // Below 10 shows red, from 10 up to 30 shows yellow, and 30 or more shows green.
		    if(fps < 10)
		    	guiText.material.color = Color.red;
		    else if(fps < 30)
		    	guiText.material.color = Color.yellow;
		    else
		    	guiText.material.color = Color.green;
			    
		    timeleft = updateInterval;
		    accum = 0.0F;
		    frames = 0;
		}
	}
	
	
	public static float GetAverageFPS(){
			
		float fpsSum = 0;
		
		foreach(float fps in _framesPerSecondList) {
			fpsSum += fps;
		}
		
		return fpsSum / _framesPerSecondList.Count;
	}
}

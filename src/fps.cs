using UnityEngine;

[System.Serializable]
public class fps : MonoBehaviour {

	public float updateInterval = 0.5F;
	
	private float accum;   // FPS accumulated over the interval
	private int frames;    // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	public void Start() {
		if (!guiText) {
			print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;  
	}
	
	public void Update() {
		timeleft -= Time.deltaTime;
		// Sums the per-frame rate, scaled by timeScale. The shown value is the mean of those
		// rates, not frames divided by elapsed time.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// Updated every updateInterval seconds, 0.5 by default.
			guiText.text = ""+(accum/frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}

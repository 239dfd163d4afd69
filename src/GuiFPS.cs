using UnityEngine;

public class GuiFPS : MonoBehaviour {
	
	public int lowFPS;
	public float updateInterval = 0.5F;
	
	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	void Start()
	{
		if (!GetComponent<GUIText>())
		{
			Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;  
	}

	void Update()
	{
	    timeleft -= Time.deltaTime;
	    accum += Time.timeScale/Time.deltaTime;
	    ++frames;
	    
		// Interval ended - update GUI text and start new interval
	    if( timeleft <= 0.0 )
		{
	        // display two fractional digits (f2 format)
	        float fps = accum/frames;
		    string format = System.String.Format("{0:F2}", fps);
		    GetComponent<GUIText>().text = format;
		    
		    if (fps < 10)
		    	GetComponent<GUIText>().material.color = Color.red;
		    else if(fps < 30)
		    	GetComponent<GUIText>().material.color = Color.yellow;
		    else
		    	GetComponent<GUIText>().material.color = Color.green;
		    timeleft = updateInterval;
		    accum = 0.0F;
		    frames = 0;
	    }
	}
	
	void OnGUI()
	{
		if (Application.isEditor && lowFPS > 0) {
			for(int i = 0; i < lowFPS; ++i) {
				GUI.Button(new Rect(0.0f, 0.0f, 0.0f, 0.0f), "test");
			}
		}
	}
}

using UnityEngine;

public class ShowFPS : MonoBehaviour {
	public UILabel FPSLabel;
	private float accum = 0.0f; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private float fps;
	private string format;
	public float updateInterval = 0.5f; // How often should the number update

	private Color yellow = Color.yellow;
	private Color red = Color.red;
	private Color green = Color.green;


	void Start() {
		timeleft = updateInterval;
	}
	void Update() {
		// A paused frame has no deltaTime and is left out of the mean.
		if (Time.deltaTime == 0) return;
		timeleft -= Time.deltaTime;
		// Adds this frame's real rate: timeScale undoes the scaling of deltaTime.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		// Interval ended - update GUI text and start new interval
		if(timeleft <= 0.0) {
			// Mean of per-frame rates: three 0.02 s frames sum to 150, giving 50.
			fps = accum/frames;
			format = fps.ToString();

			this.FPSLabel.text = format;

			if(fps < 10){
				if(this.FPSLabel.color != red) this.FPSLabel.color = red;
			}else if(fps < 30){
				if(this.FPSLabel.color != yellow) this.FPSLabel.color = yellow;
			}else if(this.FPSLabel.color != green){
				this.FPSLabel.color = green;
			}
			
			// Overshoot past zero is dropped, not carried over.
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}

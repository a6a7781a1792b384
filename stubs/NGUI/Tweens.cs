// Stand-in for the NGUI UI kit's tweens: TweenPosition (local position) and TweenAlpha (a widget's or
// panel's alpha) reach their value over the duration, on unscaled time as NGUI's tweens do by default.
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	float elapsed;

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener {
		T tw = go.GetComponent<T>();
		if (tw == null) tw = go.AddComponent<T>();
		tw.duration = duration;
		tw.elapsed = 0f;
		tw.enabled = true;
		tw.Capture();
		return tw;
	}

	protected void Update() {
		elapsed += Time.unscaledDeltaTime;
		float f = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		Sample(f);
		if (f >= 1f) enabled = false;
	}

	protected abstract void Capture();
	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener {
	public Vector3 from, to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) {
		TweenPosition tw = Begin<TweenPosition>(go, duration);
		tw.to = pos;
		return tw;
	}

	protected override void Capture() { from = transform.localPosition; }
	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener {
	public float from, to;
	UIRect rect;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		TweenAlpha tw = Begin<TweenAlpha>(go, duration);
		tw.to = alpha;
		return tw;
	}

	protected override void Capture() {
		rect = GetComponent<UIRect>();
		from = rect.alpha;
	}
	protected override void Sample(float f) { rect.alpha = Mathf.Lerp(from, to, f); }
}

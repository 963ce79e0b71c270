// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha): each moves its value from
// `from` to `to` over `duration` seconds of real time after `delay`, then disables itself and calls
// callWhenFinished on eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay;
	public int tweenGroup;
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted;
	float mStartTime;
	float mFactor;

	/// <summary>Back to the start: the value shows `from` and the delay counts again.</summary>
	public void Reset()
	{
		mStarted = false;
		mFactor = 0f;
		Sample(0f);
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = now + delay;
			mFactor = 0f;
		}
		if (now < mStartTime) return;
		mFactor = duration > 0f ? Mathf.Clamp01((now - mStartTime) / duration) : 1f;
		Sample(mFactor);
		if (mFactor < 1f) return;
		enabled = false;
		mStarted = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this);
	}

	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

/// <summary>Fades the widget on this object, or else the panel.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float factor)
	{
		float alpha = Mathf.Lerp(from, to, factor);
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = alpha;
		else if (GetComponent<UIPanel>() != null) GetComponent<UIPanel>().alpha = alpha;
	}
}

// Stand-in for NGUI's controls: UICheckbox, UISlider, UIPopupList, UILocalize, UISpriteAnimation and
// UIButtonPlayAnimation.
using System.Collections.Generic;
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	/// <summary>Checkboxes under the same root act as radio buttons: one is checked at a time.</summary>
	public Transform radioButtonRoot;
	[SerializeField] bool startsChecked = true;
	bool mChecked;
	bool mInitialized;

	public bool isChecked
	{
		get { return mInitialized ? mChecked : startsChecked; }
		set
		{
			mInitialized = true;
			mChecked = value;
			if (!value || radioButtonRoot == null) return;
			foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
			{
				if (other != this && other.radioButtonRoot == radioButtonRoot) other.isChecked = false;
			}
		}
	}

	void OnClick()
	{
		if (!enabled) return;
		isChecked = radioButtonRoot != null || !isChecked;
	}
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float rawValue = 1f;

	public float sliderValue
	{
		get { return rawValue; }
		set { rawValue = Mathf.Clamp01(value); }
	}
}

/// <summary>
/// A drop-down list. Here a click on it moves the selection to the next item, wrapping round.
/// </summary>
public class UIPopupList : MonoBehaviour
{
	public delegate void OnSelectionChange(string item);

	public List<string> items = new List<string>();
	public OnSelectionChange onSelectionChange;
	[SerializeField] string mSelectedItem;

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			UILabel label = GetComponentInChildren<UILabel>();
			if (label != null) label.text = value;
			if (onSelectionChange != null) onSelectionChange(value);
		}
	}

	/// <summary>On its first frame the list reports its selection once more, to the handler set by then.</summary>
	void Start()
	{
		if (mSelectedItem != null && onSelectionChange != null) onSelectionChange(mSelectedItem);
	}

	void OnClick()
	{
		if (!enabled || items.Count == 0) return;
		selection = items[(items.IndexOf(mSelectedItem) + 1) % items.Count];
	}
}

/// <summary>
/// Shows the translation of its key on the label; no language file ships, so the key itself shows.
/// </summary>
public class UILocalize : MonoBehaviour
{
	public string key;

	public void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (string.IsNullOrEmpty(key)) key = label.text;
		label.text = key;
	}
}

/// <summary>
/// Plays the frames namePrefix1..namePrefixN on the sprite at framesPerSecond, in real time.
/// </summary>
public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public int frameCount = 1;
	public bool loop = true;

	bool mActive = true;
	int mIndex;
	float mElapsed;
	float mLastTime = -1f;

	public bool isPlaying { get { return mActive; } }

	public void Reset()
	{
		mActive = true;
		mIndex = 0;
		mElapsed = 0;
		mLastTime = Time.realtimeSinceStartup;
		ShowFrame();
	}

	void Start()
	{
		if (mLastTime < 0) Reset();
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		mElapsed += now - mLastTime;
		mLastTime = now;
		if (!mActive || framesPerSecond <= 0) return;
		float rate = 1f / framesPerSecond;
		while (mActive && mElapsed >= rate)
		{
			mElapsed -= rate;
			if (++mIndex >= frameCount)
			{
				mIndex = 0;
				mActive = loop;
			}
			if (mActive) ShowFrame();
		}
	}

	void ShowFrame()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null) sprite.spriteName = namePrefix + (mIndex + 1);
	}
}

/// <summary>
/// Plays a clip on the target animation when clicked; the clip's events then do the work.
/// </summary>
public class UIButtonPlayAnimation : MonoBehaviour
{
	public Animation target;
	public string clipName;

	void OnClick()
	{
		if (enabled && target != null) target.Play(clipName);
	}
}

// Stand-in for NGUI 3.x TypewriterEffect (with the project's StartTypeWriter): reveals the label's text a character at a time.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel mLabel;
	string mFullText = "";
	string mStartText;
	int mCurrentOffset;
	float mTime;
	float mNextChar;
	bool mReset = true;
	bool mActive;

	// Enabling starts over with the text the label holds at the next Update.
	void OnEnable()
	{
		mReset = true;
		mActive = true;
	}

	// The project's entry point: types this text on the label from the start (kept, whatever else writes the label meanwhile).
	public void StartTypeWriter(string text)
	{
		mStartText = text;
		GetComponent<UILabel>().text = text;
		mReset = true;
		mActive = true;
	}

	// Shows the whole text at once and runs onFinished.
	public void Finish()
	{
		if (!mActive)
		{
			return;
		}
		mActive = false;
		if (!mReset)
		{
			mCurrentOffset = mFullText.Length;
			mLabel.text = mFullText;
		}
		EventDelegate.Execute(onFinished);
	}

	// Runs on unscaled time, so that dialogues type while the game is paused (Time.timeScale 0).
	void Update()
	{
		if (!mActive)
		{
			return;
		}
		if (mReset)
		{
			mReset = false;
			mCurrentOffset = 0;
			mTime = 0f;
			mNextChar = 0f;
			mLabel = GetComponent<UILabel>();
			mFullText = mStartText ?? mLabel.text;
		}
		else
		{
			mTime += Time.unscaledDeltaTime;
		}

		while (mCurrentOffset < mFullText.Length && mNextChar <= mTime)
		{
			++mCurrentOffset;
			mNextChar += 1f / Mathf.Max(1, charsPerSecond);
		}

		if (mCurrentOffset < mFullText.Length)
		{
			mLabel.text = mFullText.Substring(0, mCurrentOffset);
		}
		else
		{
			mLabel.text = mFullText;
			mActive = false;
			EventDelegate.Execute(onFinished);
		}
	}
}

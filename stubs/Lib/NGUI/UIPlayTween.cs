// Stand-in for NGUI's UIPlayTween: there is no animation, so a played tween is at its end at once (its target
// shown when played forward, hidden when played back) and onFinished runs on the next frame, after the caller
// has added or removed its handlers, as when a real tween ends.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mFinishing;

	public void Play(bool forward)
	{
		(tweenTarget != null ? tweenTarget : gameObject).SetActive(forward);
		mFinishing = true;
	}

	void Update()
	{
		if (!mFinishing) return;
		mFinishing = false;
		EventDelegate.Execute(onFinished);
	}
}

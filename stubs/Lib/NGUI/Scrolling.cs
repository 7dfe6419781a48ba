// Stand-in for NGUI's UIGrid, UIScrollView, UIScrollBar and UISlider, headless: a grid lays its children out
// one under another in name order (at once, or on the next frame after repositionNow); nothing is scrolled,
// so a scroll view is always at its start; bars and sliders hold their value.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	const float cellHeight = 100f;

	public bool repositionNow { get; set; }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++) children.Add(transform.GetChild(i));
		children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < children.Count; i++) children[i].localPosition = new Vector3(0f, -i * cellHeight, 0f);
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }
}

public class UIScrollBar : MonoBehaviour
{
	public float value { get; set; }
}

public class UISlider : MonoBehaviour
{
	public float value { get; set; }
}

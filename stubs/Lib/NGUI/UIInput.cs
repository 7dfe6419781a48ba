// Stand-in for NGUI's UIInput: its value is shown by the label on its object (or below it), as typed text is.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	string mValue = "";

	public string value
	{
		get => mValue;
		set
		{
			mValue = value ?? "";
			UILabel label = gameObject.GetComponentInChildren<UILabel>();
			if (label != null) label.text = mValue;
		}
	}

	public bool isSelected { get; set; }
}

using UnityEngine;

[SerializeField]
public class PointEventData
{
	/// <summary>
	/// Starts at 0, so no event share applies until a value is assigned.
	/// </summary>
	public int eventPointRatio = 0;//이벤트 포인트 비율
}

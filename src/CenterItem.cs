/*
 * A list row that shows a region and a center name and, when its select button is clicked, reports
 * the index it was given back through the returnItemNumber delegate.
 */
using UnityEngine;

public class CenterItem : MonoBehaviour {
	[SerializeField]
	private UILabel uiLabelRegion;
	[SerializeField]
	private UILabel uiLabelCenterName;
	[SerializeField]
	private UIButton uiButtonSelect;

	/// <summary>
	/// Stays -1 until SetCenterItemData runs; a click before then logs and still reports -1.
	/// </summary>
	private int itemNumber = -1;
	
	void Start () {
		EventDelegate.Add(uiButtonSelect.onClick, OnClickButtonSelect);
	}

	[HideInInspector]
	public delegate void ReturnItemNumber(int i_number);
	public ReturnItemNumber returnItemNumber = null;

	public void SetCenterItemData(int i_number, string i_region, string i_centerName){
		itemNumber = i_number;
		uiLabelRegion.text = i_region;
		uiLabelCenterName.text = i_centerName;
	}

	public void OnClickButtonSelect(){
		if(itemNumber < 0){
			Debug.Log("ItemData Null?? : " + itemNumber);
		}
		returnItemNumber(itemNumber);
	}
}

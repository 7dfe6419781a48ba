/*
 * Drives one invitation prompt. It holds the invitation's connection details until the player
 * answers, then hands them to InvitationReceiverManager on OK or just closes on Cancel. Every
 * close path, including the timeout in Update, calls InvitationApprovePopupDestroy before
 * destroying the object, so the receiver's open-popup count stays in step.
 */
using UnityEngine;

public class InvitationApproveManager : MonoBehaviour {
	string connectIP = string.Empty;
	string connectPort = string.Empty;
	LeagueLevel connectLevel = LeagueLevel.None;
	string connectRoomCoed = string.Empty;
	string senderName = string.Empty;
	bool isObserver;
	
	float currentPopupViewTime;
	[SerializeField]
	float popupViewTime = 30f;

	void Start () {
	
	}

	void Update () {
		// Frame time accumulates here. With the default 30 seconds, the prompt closes itself as if
		// cancelled.
		currentPopupViewTime += Time.deltaTime;
		if(currentPopupViewTime >= popupViewTime){
			InvitationReceiverManager.instant.InvitationApprovePopupDestroy();
			NGUITools.Destroy(this.gameObject);
		}
	}

	public void InvitationDataSet(string i_connectIP, string i_connectPort, LeagueLevel i_connectLevel, string i_connectRoomCode, string i_senderName,bool observer){
		connectIP = i_connectIP;
		connectPort = i_connectPort;
		connectLevel = i_connectLevel;
		connectRoomCoed = i_connectRoomCode;
		senderName = i_senderName;
		isObserver = observer;
	}

	public void OnClickButtonOK(){
		InvitationReceiverManager.instant.InvitationOK(connectIP, connectPort, connectLevel, connectRoomCoed, senderName, isObserver);
		InvitationReceiverManager.instant.InvitationApprovePopupDestroy();
		NGUITools.Destroy(this.gameObject);
	}

	public void OnClickButtonCancel(){
		InvitationReceiverManager.instant.InvitationApprovePopupDestroy();
		NGUITools.Destroy(this.gameObject);
	}
}

/*
 * Receives game invitations and carries an accepted one through to entering the room.
 * InviationReceive shows an approval popup when the player is in an allowed state. InvitationOK
 * stores the details, shows a loading popup and disconnects from Photon. The public steps
 * ConnectInviationServer, ConnectInviationStage, RoomEnter and SuccessRoomEnter then connect to
 * the invited server, select the league stage, enter by room code and load the waiting room.
 * FailConnect or TicketZeroFailConnect swap the loading popup for a failure popup.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class listInviteUser{
	public string userID;
	public string roomCode;
	public string memberId;
	public string memberNm;
	public string invitePossibility;
	public string clientIP;
	public string serverIP;
	public string port;
}

public class InvitationReceiverManager : MonoBehaviour {
	private const string s_InvitationParent = "UI Root";
	private const string s_MessageLabelRoute = "Contents/Label_message";
	private const string s_OkBtnRoute = "Contents/Button_ok";
	private const string s_CancelBtnRoute = "Contents/Button_cancel";

	[SerializeField]
	GamePhoton gamePhoton;

	[SerializeField]
	GameObject goInviationPopup;
	[SerializeField]
	GameObject goInviationMove;
	[SerializeField]
	GameObject goInviationFail;
	[SerializeField]
	GameObject goInviationTicketZero;

	/// <summary>
	/// {0} is filled with the sender's name, and observerMessage is appended after it for observer
	/// invitations.
	/// </summary>
	string message = "{0}님이 게임에 초대하였습니다.\n초대를 수락하겠습니까? ";
	string observerMessage = "\n(관전 초대)";

	GameObject goLoading;
	GameObject goFailPopup;
	/// <summary>
	/// Set once an invitation is accepted, and cleared on room entry or on the failure popup's OK.
	/// While it is set, new invitations are ignored.
	/// </summary>
	bool _isInviation = false;
	bool isObserver;
	/// <summary>
	/// Number of open approval popups; the back key stays disabled until this returns to zero.
	/// </summary>
	int popupCount;
	string connectIP = string.Empty;
	string connectPort = string.Empty;
	LeagueLevel connectLevel = LeagueLevel.None;
	string connectRoomCoed = string.Empty;
	string senderName = string.Empty;

	public bool isInviation{
		get{
			return _isInviation;
		}
	}

	/// <summary>
	/// Single live instance, set in Awake and cleared in OnDestroy, through which the approval
	/// popups reach this manager.
	/// </summary>
	public static InvitationReceiverManager instant = null;

	void Awake(){
		instant = this;
	}

	void OnDestroy(){
		instant = null;
	}
	
	public void InviationReceive(string i_connectIP, string i_connectPort, LeagueLevel i_connectLevel, string i_connectRoomCode, string i_senderName, bool observer){
		Debug.Log(GameData.m_GameState);
		if(!_isInviation){
			// The popup appears only on the main screen or when the lobby step is None or Lobby;
			// otherwise the invitation is logged and dropped.
			if((GameData.m_GameState == GameState.GameMain) || (LOBData.mGameStep == LOBGameStep.None) || (LOBData.mGameStep == LOBGameStep.Lobby)){
				GameData.isUseBackKey = false;
				popupCount ++;
				GameObject inVal = InviationPopupSet(i_senderName, observer);
				inVal.transform.GetComponent<InvitationApproveManager>().InvitationDataSet(i_connectIP, i_connectPort, i_connectLevel, i_connectRoomCode, i_senderName, observer);
			}else{
				Debug.Log("Inviation impossible");
			}
		}
	}

	public void InvitationOK(string i_connectIP, string i_connectPort, LeagueLevel i_connectLevel, string i_connectRoomCode, string i_senderName, bool observer){
		// The details are copied here because the approval popup destroys itself right after
		// calling this method.
		InvitationDataSet(i_connectIP, i_connectPort, i_connectLevel, i_connectRoomCode, i_senderName, observer);
		_isInviation = true;
		goLoading = InviationLoadingSet();
		DisConnectServer();
	}

	public void InvitationApprovePopupDestroy(){
		popupCount --;
		if(popupCount == 0){
			GameData.isUseBackKey = true;
		}
	}

	void InvitationDataSet(string i_connectIP, string i_connectPort, LeagueLevel i_connectLevel, string i_connectRoomCode, string i_senderName, bool observer){
		connectIP = i_connectIP;
		connectPort = i_connectPort;
		connectLevel = i_connectLevel;
		connectRoomCoed = i_connectRoomCode;
		senderName = i_senderName;
		isObserver = observer;
	}

	GameObject InviationPopupSet(string i_senderName, bool i_observer){
		GameObject inVal = NGUITools.AddChild(GameObject.Find(s_InvitationParent), goInviationPopup);
		

		string str = string.Format(message, i_senderName);
		if(i_observer){
			str += observerMessage;
		}
		
		inVal.transform.FindChild(s_MessageLabelRoute).GetComponent<UILabel>().text = str;

		return inVal;
	}

	GameObject InviationFailPopupSet(){
		GameObject inVal = NGUITools.AddChild(GameObject.Find(s_InvitationParent), goInviationFail);
		
		EventDelegate.Add(inVal.transform.FindChild(s_OkBtnRoute).GetComponent<UIButton>().onClick, OnclickButtonFailOK);
		
		return inVal;
	}

	GameObject inviationTicketCountZeroPopupSet(){
		GameObject inVal = NGUITools.AddChild(GameObject.Find(s_InvitationParent), goInviationTicketZero);
		
		EventDelegate.Add(inVal.transform.FindChild(s_OkBtnRoute).GetComponent<UIButton>().onClick, OnclickButtonFailOK);
		
		return inVal;
	}
	
	GameObject InviationLoadingSet(){
		return NGUITools.AddChild(GameObject.Find(s_InvitationParent), goInviationMove);
	}

	void DisConnectServer(){
		LOBData.mServerState = ServerState.DisConnected;
		gamePhoton.Disconnect();
	}

	public void ConnectInviationServer(){
		LOBData.mServerState = ServerState.Connecting;
		gamePhoton.PhotonStart(connectIP + ":" + connectPort);
	}

	public void FailConnect(){
		NGUITools.Destroy(goLoading);
		goFailPopup = InviationFailPopupSet();
	}

	public void TicketZeroFailConnect(){
		NGUITools.Destroy(goLoading);
		goFailPopup = inviationTicketCountZeroPopupSet();
	}

	public void ConnectInviationStage(){
		GameData.m_GameState = GameState.Game;
		
		int leagueLevelVal = (int)connectLevel;
		
		Hashtable hash = new Hashtable();
		hash.Add("ID", GameData.mPlayerData.m_ID);
		hash.Add("Name", GameData.mPlayerData.m_Name);

		gamePhoton.StageSelect(hash, leagueLevelVal);
	}

	public void RoomEnter(){
		
		Hashtable roomCodeVal = new Hashtable();
		roomCodeVal.Add("RoomCode", connectRoomCoed);
		roomCodeVal.Add("Observer", isObserver);
		
		gamePhoton.RoomCodeUseRoomEnter(roomCodeVal);
	}

	public void SuccessRoomEnter(){
		_isInviation = false;
		LOBData.mGameStep = LOBGameStep.GameRoom;

		Application.LoadLevel(LevelNames.m_LOB_WattingRoom);
	}

	/// <summary>
	/// Shared OK handler for both failure popups. It clears the invitation flag, restores the back
	/// key, leaves the stage and returns to the main screen.
	/// </summary>
	void OnclickButtonFailOK(){
		GameData.isUseBackKey = true;
		_isInviation = false;

		NGUITools.Destroy(goFailPopup);
		gamePhoton.StageLeave();
		GameManager.instant.ReturnToMain();
	}
}

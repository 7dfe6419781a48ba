/*
 * One row of the scrolling invite list. It shows a user's name, ID and invite status, and keeps
 * two toggles, invite and observer, in step with the shared LOBData.listSendInvitation.
 * SetInvitationItemData fills the row and restores toggle state from that list. Each toggle's
 * change handler adds or removes the user's SendInvitationData entry, and the observer flag is set
 * by whichever toggle added it.
 */
using UnityEngine;

public class InvitationItem : InfiniteItemBehavior {
	[SerializeField]
	private UIToggle uiToggleInvite;
	[SerializeField]
	private UILabel uiLabelNickName;
	[SerializeField]
	private UILabel uiLabelMemberID;
	[SerializeField]
	private UILabel uiLabelInvitePossibility;
	[SerializeField]
	private UIToggle uiToggleObserver;

	private string userID;
	private string clientIP;
	private string serverIP;
	private string port;
	private bool isInvitePossibility;

	/// <summary>
	/// Added to the row index to form the toggle group number; for example, row 3 uses group 13.
	/// </summary>
	private int toggleGroupSafeNumber = 10;

	public override bool verifyVisibility()
	{
		// Visibility is judged by whether the nickname label lies inside the panel's visible area.
		return panel.IsVisible(uiLabelNickName);
	}

	public void SetNickName(string i_name){
		uiLabelNickName.text = i_name;
	}

	public void SetMemberID(string i_id){
		uiLabelMemberID.text = i_id;
		Debug.Log(uiLabelMemberID.text + " : " + i_id);
	}

	public void SetInvitePossibility(string i_invitePossibility){
		uiLabelInvitePossibility.text = i_invitePossibility;
	}

	public void SetToggleInvite(bool i_value){
		uiToggleInvite.value = i_value;
	}

	public void SetToggleObserver(bool i_value){
		uiToggleObserver.value = i_value;
	}

	public void SetInvitationItemData(listInviteUser i_data){
		userID = i_data.userID;
		clientIP = i_data.clientIP;
		serverIP = i_data.serverIP;
		// Only an exact match of this fixed status text enables invitations. Any other value makes
		// both toggle handlers force their toggle back off.
		isInvitePossibility = (i_data.invitePossibility == "가능") ? true : false;
		Debug.Log(i_data.invitePossibility + " : " + isInvitePossibility);
		port = i_data.port;
		
		SetNickName(i_data.memberNm);
		SetMemberID(i_data.memberId);
		SetInvitePossibility(i_data.invitePossibility);
		
		// Both toggles share one group number, so NGUI lets at most one of them be on, and
		// optionCanBeNone allows both to be off.
		uiToggleInvite.group = itemDataIndex + toggleGroupSafeNumber;
		uiToggleInvite.optionCanBeNone = true;
		uiToggleObserver.group = itemDataIndex + toggleGroupSafeNumber;
		uiToggleObserver.optionCanBeNone = true;
		
		EventDelegate.Add(uiToggleInvite.onChange, OnChangeValueToggleInvite);
		EventDelegate.Add(uiToggleObserver.onChange, OnChangeValueToggleObserver);

		
		// Restores the row from the shared list. An entry with mObserver true turns on only the
		// observer toggle; otherwise only the invite toggle is on.
		SendInvitationData inVal = LOBData.listSendInvitation.Find(delegate(SendInvitationData item) {
			return item.mID == userID;
		});

		if(inVal != null){
			SetToggleInvite(!inVal.mObserver);
			SetToggleObserver(inVal.mObserver);
		}else{
			SetToggleInvite(false);
			SetToggleObserver(false);
		}
	}

	public void OnChangeValueToggleInvite(){
		if(!isInvitePossibility){
			uiToggleInvite.value = false;
			return;
		}
		SendInvitationData inVal = LOBData.listSendInvitation.Find(delegate(SendInvitationData item) {
			return item.mID == userID;
		});

		if(inVal == null){
			if(UIToggle.current.value){
				// Caps the shared list at 10 entries. An eleventh selection is undone and the
				// waiting room object is asked to show its limit popup.
				if(LOBData.listSendInvitation.Count < 10){
					inVal = new SendInvitationData();
					inVal.mID = userID;
					inVal.mObserver = false;
					inVal.clientIP = clientIP;
					inVal.serverIP = serverIP;
					inVal.port = port;
					
					LOBData.listSendInvitation.Add(inVal);
				}else{
					uiToggleInvite.value = false;
					Debug.Log("MaxInviteUser");
					GameObject.Find(ObjectNames.m_WattingRoomObj).SendMessage("SetMaxInviteUserPopup");
				}
			}
		}else{
			// Turning a toggle off removes the user's entry outright rather than changing its
			// mObserver flag.
			if(!UIToggle.current.value){
				LOBData.listSendInvitation.Remove(inVal);
			}
		}
	}

	public void OnChangeValueToggleObserver(){
		// Mirrors OnChangeValueToggleInvite, except a newly added entry has mObserver set to true.
		if(!isInvitePossibility){
			uiToggleObserver.value = false;
			return;
		}
		SendInvitationData inVal = LOBData.listSendInvitation.Find(delegate(SendInvitationData item) {
			return item.mID == userID;
		});
		if(inVal == null){
			if(UIToggle.current.value){
				if(LOBData.listSendInvitation.Count < 10){
					inVal = new SendInvitationData();
					inVal.mID = userID;
					inVal.mObserver = true;
					inVal.clientIP = clientIP;
					inVal.serverIP = serverIP;
					inVal.port = port;
					
					LOBData.listSendInvitation.Add(inVal);
				}else{
					uiToggleObserver.value = false;
					Debug.Log("MaxInviteUser");
					GameObject.Find(ObjectNames.m_WattingRoomObj).SendMessage("SetMaxInviteUserPopup");
				}
			}
		}else{
			if(!UIToggle.current.value){
				LOBData.listSendInvitation.Remove(inVal);
			}
		}
	}
}

/*
 * Drives a popup for inviting users into the current room. Opening it requests the waiting user
 * list from GameManager, or builds random rows when isTest is set, and a Result callback turns
 * each record into a listInviteUser row, fills the list view and ends the loading state. A center
 * search fills a grid of CenterItem children whose row index comes back to SelectCenter, which
 * keeps the chosen agency number for the later ID search. The Done button packs the room's
 * connection details and every entry of LOBData.listSendInvitation into hashtables, hands them to
 * GamePhoton.InvitationUser, clears that shared list and hides the popup.
 */
using UnityEngine;
using System.Collections;
using QuameNex;

public class InvitationSenderManager : MonoBehaviour 
{
	GameManager mGameManager;
	
	GamePhoton mGamePhoton;

	/// <summary>
	/// Test function.
	/// </summary>
	[SerializeField]
	private bool isTest = false;

	/// <summary>
	/// Invitation Popup.
	/// </summary>
	[SerializeField]
	private GameObject goInvitationPopup;
	[SerializeField]
	private GameObject goWaiting;
	[SerializeField]
	private GameObject goSearch;
	[SerializeField]
	private InvitationListPopulator listWaiting;
	[SerializeField]
	private InvitationListPopulator listSearch;
	[SerializeField]
	private GameObject goMaxInviteUser;
	[SerializeField]
	private UIToggle uiToggleWaiting;
	[SerializeField]
	private UILabel uiLabelName;
	[SerializeField]
	private UILabel uiLabelCenterButtonName;
	[SerializeField]
	private GameObject goCenterSearch;
	[SerializeField]
	private UILabel uiLabelCenterName;
	[SerializeField]
	private GameObject goCenterSearchParent;
	[SerializeField]
	private GameObject[] goCenterItem;
	[SerializeField]
	private GameObject goSearchInputAlert;

	/// <summary>
	/// Row buffers given to the two list views; each refill clears and reuses the same ArrayList
	/// rather than making a new one.
	/// </summary>
	private ArrayList arrayWaitingInviteUser = new ArrayList();
	private ArrayList arraySearchInviteUser = new ArrayList();

	/// <summary>
	/// Agency number sent with the ID search; it is set to the player's own area when the search
	/// tab opens and replaced by SelectCenter when a center is picked.
	/// </summary>
	private int selectAgencyNo;

	/// <summary>
	/// Keyed by the row's position in the last center result (0, 1, 2...), not by agency number, so
	/// the index a CenterItem reports can be looked up directly.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, AgencyhData> dicCenterData = new System.Collections.Generic.Dictionary<int, AgencyhData>();

	/// <summary>
	/// Placeholder texts; the handlers treat a label that still shows one of these as if nothing
	/// was typed.
	/// </summary>
	private string strCenterSearch = "센터명으로 검색해주세요.";
	private string strIDSearch = "아이디로 검색해주세요.";

	#region LOB
	/// <summary>
	/// Unity functions.
	/// </summary>
	void Start()
	{
		// Both lookups happen in Start, so a button handler that runs before Start would find
		// mGameManager and mGamePhoton unset.
		mGameManager = ComponentUtility.Find<GameManager>(ObjectNames.m_DataManager);
		mGamePhoton = GameObject.Find(ObjectNames.m_PhotonNetwork).GetComponent<GamePhoton>();
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update() {

	}
	
	/// <summary>
	/// Sets the invitation user data.
	/// </summary>
	private void SetInvitationUserData()
	{
		// With isTest set no request is made; otherwise the rows arrive later through
		// ResultInvitationUserList, which also ends the loading state started here.
		if(isTest)
		{
			SetWaitingListView();

			TestWaitingDataSet();
		}
		else
		{
			mGameManager.StartLoading();
			// The waiting list is requested with agency "-1" and an empty word, while the search
			// tab passes the selected agency and the typed ID.
			mGameManager.RequestInvitationUserList(ResultInvitationUserList,"-1", string.Empty);
		}
	}
	
	/// <summary>
	/// Sets the search invitation user data.
	/// </summary>
	/// <param name="i_agencyNo">Agency no.</param>
	/// <param name="i_searchWord">Search word.</param>
	private void SetSearchInvitationUserData(string i_agencyNo, string i_searchWord)
	{
		if(isTest)
		{
			SetSearchListView();

			TestSearchDataSet();
		}
		else
		{
			mGameManager.StartLoading ();
			// Same request as the waiting list, but its answer goes to
			// ResultInvitationSearchUserList so it fills the search view instead.
			mGameManager.RequestInvitationUserList(ResultInvitationSearchUserList,i_agencyNo, i_searchWord);
		}
	}
	
	#endregion LOB

	#region IF UI
	/// <summary>
	/// Invitation Popup.
	/// </summary>
	/// <param name="i_value">If set to <c>true</c> value.</param>
	private void SetActiveInvitationPopup(bool i_value)
	{
		NGUITools.SetActive(goInvitationPopup,i_value);
	}
	
	/// ------------ Waiting List ------------- ///
	/// <summary>
	/// Sets the active waiting list.
	/// </summary>
	public void SetWaitingListView()
	{
		NGUITools.SetActive(goWaiting,true);
		NGUITools.SetActive(goSearch,false);
	}
	/// ----------------End ------------------ ///
	
	/// ------------ Search List ------------- ///
	/// <summary>
	/// Sets the active search list.
	/// </summary>
	public void SetSearchListView()
	{
		NGUITools.SetActive(goWaiting,false);
		NGUITools.SetActive(goSearch,true);
	}
	/// ----------------End ------------------ ///
	
	/// <summary>
	/// Resets the invite list.
	/// </summary>
	public void ResetInviteList()
	{
		// LOBData.listSendInvitation is shared state holding the users picked for invitation;
		// OnClickButtonDone reads it, so clearing it drops every pending pick.
		LOBData.listSendInvitation.Clear();
	}

	/// <summary>
	/// Shows the max invite user popup.
	/// </summary>
	private void SetMaxInviteUserPopup()
	{
		NGUITools.SetActive(goMaxInviteUser,true);
	}

	private void TestWaitingDataSet()
	{
		arrayWaitingInviteUser.Clear();

		// Builds 500 fake rows; Random.Range(0,10) yields 0 to 9, so values 5 to 9 make about half
		// of them invitable.
		for (int i = 0; i < 500; i++) 
		{
			listInviteUser lInviteUser = new listInviteUser();

			lInviteUser.userID = "ID" + i;
			lInviteUser.memberNm = "Name" + i;
			lInviteUser.invitePossibility = UnityEngine.Random.Range(0,10) >= 5 ? "가능" : "불가능";
			
			arrayWaitingInviteUser.Add(lInviteUser);
		}

		listWaiting.InitTableView(arrayWaitingInviteUser, null, 0);
	}

	private void TestSearchDataSet()
	{
		arraySearchInviteUser.Clear();
		
		for(int i = 0; i < 200; i++) 
		{
			listInviteUser lInviteUser = new listInviteUser();

			lInviteUser.userID = "SID" + i;
			lInviteUser.memberNm = "SName" + i;
			lInviteUser.invitePossibility = UnityEngine.Random.Range(0,10) >= 5 ? "가능" : "불가능";
			
			arraySearchInviteUser.Add(lInviteUser);
		}
		
		listSearch.InitTableView(arraySearchInviteUser, null, 0);
	}

	/// <summary>
	/// Keys 0 to 49 equal the row positions, which lets OnClickButtonCenterSearch copy the entries
	/// by index into an array.
	/// </summary>
	private void TestCenterDataSet()
	{
		dicCenterData.Clear();
		
		for(int i = 0; i < 50; i++)
		{
			AgencyhData data = new AgencyhData();
			data.agencyNo = i;
			data.agencyName = "Agency" + i;
			data.sido = "Sido" + i;
			dicCenterData.Add(i, data);
		}
	}
	/// <summary>
	/// Results the invitation user list.
	/// </summary>
	/// <param name="i_data">Data.</param>
	private void ResultInvitationUserList(InvitationUserListData[] i_data)
	{
		arrayWaitingInviteUser.Clear ();

		for (int i = 0; i < i_data.Length; i++) 
		{
			listInviteUser lInviteUser = new listInviteUser();
			
			lInviteUser.userID = i_data[i].memberNo;
			lInviteUser.memberId = i_data[i].memberId;
			lInviteUser.memberNm = i_data[i].memberNm;
			// Only an exact "Y" picks the first display string; any other value, null included,
			// picks the second.
			lInviteUser.invitePossibility = i_data[i].inviteYn == "Y" ? "가능" : "불가능";
			lInviteUser.clientIP = i_data[i].clientIp;
			lInviteUser.serverIP = i_data[i].serverIp;
			lInviteUser.port = i_data[i].port;

			arrayWaitingInviteUser.Add(lInviteUser);
		}
		
		listWaiting.InitTableView(arrayWaitingInviteUser, null, 0);
		
		mGameManager.EndLoading();
		// The back key stays off while the list is shown; OnclickButtonClose and OnClickButtonDone
		// switch it back on.
		GameData.isUseBackKey = false;
	}
	
	/// <summary>
	/// Results the invitation  search user list.
	/// </summary>
	/// <param name="i_data">Data.</param>
	private void ResultInvitationSearchUserList(InvitationUserListData[] i_data)
	{
		arraySearchInviteUser.Clear ();

		for (int i = 0; i < i_data.Length; i++) 
		{
			listInviteUser lInviteUser = new listInviteUser();
			
			lInviteUser.userID = i_data[i].memberNo;
			lInviteUser.memberId = i_data[i].memberId;
			lInviteUser.memberNm = i_data[i].memberNm;
			lInviteUser.invitePossibility = i_data[i].inviteYn == "Y" ? "가능" : "불가능";
			lInviteUser.clientIP = i_data[i].clientIp;
			lInviteUser.serverIP = i_data[i].serverIp;
			lInviteUser.port = i_data[i].port;
			
			arraySearchInviteUser.Add(lInviteUser);
		}
		
		listSearch.InitTableView(arraySearchInviteUser, null, 0);
		mGameManager.EndLoading();
		GameData.isUseBackKey = false;
	}
	
	/// <summary>
	/// Clears the invitation search user list.
	/// </summary>
	private void ClearInvitationSearchUserList()
	{
		// Skips the view refresh when the search list is already empty.
		if(arraySearchInviteUser.Count == 0)
			return;
		else
		{
			arraySearchInviteUser.Clear();
			listSearch.InitTableView(arraySearchInviteUser, null, 0);
		}
	}
	
	/// <summary>
	/// Results the center search list.
	/// </summary>
	/// <param name="i_data">Data.</param>
	private void ResultCenterSearchList(AgencyhData[] i_data)
	{
		// Old items and their data are dropped first so row indexes restart at 0 and match the new
		// children.
		GameObjectUtility.DestroyAllChildren(goCenterSearchParent);

		dicCenterData.Clear();

		for(int i = 0; i < i_data.Length; i++)
		{
			AgencyhData data = new AgencyhData();
			data.agencyNo = i_data[i].agencyNo;
			data.agencyName = i_data[i].agencyName;
			data.sido = i_data[i].sido;
			dicCenterData.Add(i, data);

			// Prefabs alternate by row parity, so row 3 uses goCenterItem[1], and the child gets a
			// zero-padded name such as "003".
			GameObject _obj = NGUITools.AddChild(goCenterSearchParent, goCenterItem[i%2]);
			_obj.transform.name = i.ToString("000");
			_obj.transform.GetComponent<CenterItem>().SetCenterItemData(i, i_data[i].sido, i_data[i].agencyName);
			// Clicking an item reports its row index to SelectCenter.
			_obj.transform.GetComponent<CenterItem>().returnItemNumber = SelectCenter;
		}
		
		// After the children change, the grid is laid out again and the parent scroll view is
		// moved back to its start.
		goCenterSearchParent.GetComponent<UIGrid>().repositionNow = true;
		goCenterSearchParent.transform.parent.GetComponent<UIScrollView>().ResetPosition();

		mGameManager.EndLoading();
	}
	
	/// <summary>
	/// Selects the center.
	/// </summary>
	private void SelectCenter(int i_number)
	{
		// i_number is a row index into dicCenterData; it must be looked up before
		// CloseCenterSearch clears the dictionary.
		uiLabelCenterButtonName.text = dicCenterData[i_number].agencyName;
		selectAgencyNo = dicCenterData[i_number].agencyNo;

		CloseCenterSearch();
	}

	/// <summary>
	/// Closes the center search.
	/// </summary>
	private void CloseCenterSearch()
	{
		// Restoring the placeholder makes OnClickButtonCenterSearch refuse to search until new
		// text is entered.
		uiLabelCenterName.text = strCenterSearch;

		dicCenterData.Clear();
		GameObjectUtility.DestroyAllChildren(goCenterSearchParent);

		NGUITools.SetActive(goCenterSearch,false);
	}

	#endregion IF UI
	#region On Click Button
	//플레이어 리스트 초대버튼
	public void OnClickButtonInvitation()
	{
		uiToggleWaiting.value = true;
		SetActiveInvitationPopup(true);

		SetInvitationUserData();
	}

	//초대 리스트 닫기
	public void OnclickButtonClose()
	{
		ResetInviteList();

		GameData.isUseBackKey = true;
	}
	
	//초대 리스트 입장 (확인)
	public void OnClickButtonDone()
	{
		Debug.Log("Send list : " + LOBData.listSendInvitation.Count + " : " + LOBData.mConnectRoom.mRoomCode);

		//초대할 방 정보
		System.Collections.Hashtable hashRoomInfo = new System.Collections.Hashtable();
		hashRoomInfo.Add("IP", LOBData.connectServerIP);
		hashRoomInfo.Add("Port", LOBData.connectServerPort);
		hashRoomInfo.Add("RoomCode", LOBData.mConnectRoom.mRoomCode);
		
		//초대할 유저 리스트
		System.Collections.Generic.Dictionary<int, System.Collections.Hashtable> rdicUserInfo = new System.Collections.Generic.Dictionary<int, System.Collections.Hashtable>();
		// Each picked user gets its own hashtable, stored under its list position 0 to n-1.
		for (int i = 0; i < LOBData.listSendInvitation.Count; i++) 
		{
			System.Collections.Hashtable hash = new System.Collections.Hashtable();
			
			hash.Add("UserID", LOBData.listSendInvitation[i].mID);
			hash.Add("Observer", LOBData.listSendInvitation[i].mObserver);
			hash.Add("ClientIP", LOBData.listSendInvitation[i].clientIP);
			hash.Add("ServerIP", LOBData.listSendInvitation[i].serverIP);
			hash.Add("PortIP", LOBData.listSendInvitation[i].port);

			rdicUserInfo.Add(i, hash);
		}

		mGamePhoton.InvitationUser(hashRoomInfo, rdicUserInfo);

		// The shared pick list is emptied only after the hashtables are built, so the next popup
		// starts with no picks.
		ResetInviteList();
		GameData.isUseBackKey = true;

		SetActiveInvitationPopup(false);
	}
	
	//유저리스트 센터 검색 열기
	public void OnClickButtonCenterSearchPopup()
	{
		NGUITools.SetActive(goCenterSearch,true);
	}
	//센터리스트 센터 검색 버튼
	public void OnClickButtonCenterSearch()
	{
		// Shows the input alert when the center name is empty or still the placeholder.
		if(string.IsNullOrEmpty(uiLabelCenterName.text) || uiLabelCenterName.text == strCenterSearch)
		{
			NGUITools.SetActive(goSearchInputAlert,true);
			return;
		}
		else
		{
			if(isTest)
			{
				TestCenterDataSet();

				// The fake data is copied into an array so it goes through the same
				// ResultCenterSearchList path as a server answer.
				AgencyhData[] centerData = new AgencyhData[dicCenterData.Count];
				for (int i = 0; i < centerData.Length; i++) 
				{
					centerData[i] = new AgencyhData();
					centerData[i].agencyNo = dicCenterData[i].agencyNo;
					centerData[i].agencyName = dicCenterData[i].agencyName;
					centerData[i].sido = dicCenterData[i].sido;
				}

				ResultCenterSearchList(centerData);
			}
			else
			{
				string _serchName = uiLabelCenterName.text == strCenterSearch ? string.Empty : uiLabelCenterName.text;
				mGameManager.StartLoading();
				mGameManager.RequestSearchCenter(ResultCenterSearchList, _serchName);
			}
		}
	}
	
	//유저리스트 유저 검색 버튼
	public void OnClickButtonNameSearch()
	{
		Debug.Log("Search Name :" + uiLabelName.text + " : Center Name : " + uiLabelCenterButtonName.text);
		// Searches only when an ID was typed (not the placeholder) and a center name is shown;
		// otherwise the alert is shown.
		if( !string.IsNullOrEmpty(uiLabelName.text) && uiLabelName.text != strIDSearch &&
		    !string.IsNullOrEmpty(uiLabelCenterButtonName.text) )
		{
			SetSearchInvitationUserData(selectAgencyNo.ToString(), uiLabelName.text);
		}
		else 
		{
			NGUITools.SetActive(goSearchInputAlert,true);
		}
	}
	
	//유저리스트 센터검색 창 닫기
	public void OnClickButtonCenterSearchClose()
	{
		CloseCenterSearch();
	}
	
	//유저리스트 초대 목록
	public void OnToggleWaitionList()
	{
		// Acts only when this toggle turns on; switching tabs discards any users already picked
		// before the list reloads.
		if(UIToggle.current.value)
		{
			//초대 리스트 지우기
			LOBData.listSendInvitation.Clear();

			SetInvitationUserData();
		}
	}
	
	//유저 검색창
	public void OnToggleSearchList()
	{
		if(UIToggle.current.value)
		{
			//초대 리스트 지우기
			LOBData.listSendInvitation.Clear();

			uiLabelName.text = strIDSearch;
			uiLabelCenterButtonName.text = GameData.mPlayerData.m_Area;
			// The search tab defaults to the player's own area; int.Parse throws if m_AreaNo is
			// not a plain integer.
			selectAgencyNo = int.Parse(GameData.mPlayerData.m_AreaNo);
			ClearInvitationSearchUserList();
		}
	}
	#endregion On Click Button
}
